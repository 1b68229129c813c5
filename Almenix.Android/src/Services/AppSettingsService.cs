/*
 * Opens the system app-details settings screen for this app's package.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using AndroidUri = Android.Net.Uri;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.AppSettingsService))]

namespace Almenix.Android.Services
{
    public class AppSettingsService : IAppSettingsService
    {
        #region Methods

        public void OpenAppSettings()
        {
            var intent = new Intent(Settings.ActionApplicationDetailsSettings);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            string packageName = Application.Context.PackageName;
            // Builds a "package:<name>" URI, which selects the app whose details page is shown.
            var uri = AndroidUri.FromParts("package", packageName, null);
            intent.SetData(uri);
            Application.Context.StartActivity(intent);
        }

        #endregion
    }
}
