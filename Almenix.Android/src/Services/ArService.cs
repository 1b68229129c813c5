/*
 * Launches an intent: URI, and when starting it fails, hands the URI's browser fallback URL back
 * to the caller.
 */
using Android.Content;
using Plugin.CurrentActivity;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.ArService))]

namespace Almenix.Android.Services
{
    public class ArService : IArService
    {
        #region Methods

        public void TryOpenArUrl(string url, out string fallbackUrl)
        {
            // A malformed url throws here, outside the try, and reaches the caller.
            var intent = Intent.ParseUri(url, IntentUriType.Scheme);
            // fallbackUrl stays null when the launch succeeds.
            fallbackUrl = null;

            try
            {
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (System.Exception)
            {
                fallbackUrl = intent.GetStringExtra("browser_fallback_url");
            }
        }

        #endregion
    }
}
