/*
 * Opens social profiles in their native apps, or launches any installed app by package name, and
 * reports success as a bool. Each profile method builds a web URL for the profile and restricts a
 * view intent to the app's package. When the app is missing, no browser opens; the caller gets
 * false instead and can fall back.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Plugin.CurrentActivity;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.SocialService))]

namespace Almenix.Android.Services
{
    public class SocialService : ISocialService
    {
        #region Methods

        public bool TryOpenInstagram(string instagramUsername)
        {
            return OpenApp("com.instagram.android", "http://instagram.com/_u/" + instagramUsername);
        }

        public bool TryOpenTwitter(string twitterUsername)
        {
            return OpenApp("com.twitter.android", "http://twitter.com/" + twitterUsername);
        }

        public bool TryOpenYouTube(string username)
        {
            return OpenApp("com.google.android.youtube", "https://www.youtube.com/channel/" + username);
        }

        public bool TryOpenLinkedin(string linkedinUsername)
        {
            return OpenApp("com.linkedin.android", "http://www.linkedin.com/company/" + linkedinUsername);
        }

        public bool TryOpenXing(string xingUsername)
        {
            return OpenApp("com.xing.android", "https://www.xing.com/via/companies/" + xingUsername);
        }

        public bool TryOpenApp(string packageName)
        {
            return OpenApp(packageName);
        }

        /// <summary>
        /// Only ActivityNotFoundException becomes false; it is raised when the package is absent or
        /// cannot handle the URI. Other exceptions reach the caller.
        /// </summary>
        bool OpenApp(string packageName, string uriString)
        {
            var uri = Uri.Parse(uriString);
            var intent = new Intent(Intent.ActionView, uri);
            intent.SetPackage(packageName);

            try
            {
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Launches the app's main entry through the package manager. Any exception while looking
        /// it up or starting it yields false.
        /// </summary>
        bool OpenApp(string packageName)
        {
            try
            {
                var launchIntent = Application.Context.PackageManager.GetLaunchIntentForPackage(packageName);
                CrossCurrentActivity.Current.Activity.StartActivity(launchIntent);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
