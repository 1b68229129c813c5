/*
 * Backs the rating popup with its question text and two commands: Yes sends the user to this app's
 * store listing, with a web store fallback, and No dismisses the popup.
 */
using System.Windows.Input;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup.Services;
using Almenix.Configuration;
using Almenix.Foundation;
using Almenix.Resources;
using Xamarin.Forms;

namespace Almenix.Android.ViewModels.Services.RatingApp
{
    public class RatingAppPopupViewModel : ViewModel
    {
        #region Properties

        public ICommand YesCommand { get; }
        public ICommand NoCommand { get; }
        public string DoYouLikeText { get; }

        #endregion

        #region Constructors

        public RatingAppPopupViewModel()
        {
            YesCommand = new Command(ExecuteYes);
            NoCommand = new Command(ExecuteNo);

            // The format string receives the app's full name to build the question shown in the
            // popup.
            DoYouLikeText = string.Format(AppResources.RatingAppPopupViewModelDoYouLikeFormat, Constant.AppFullName);
        }

        /// <summary>
        /// Opens the store page only when the Play Store package is installed; if it is missing the
        /// tap silently does nothing.
        /// </summary>
        void ExecuteYes(object parameter)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            string myAppUrl = "market://details?id=" + activity?.PackageName;

            try
            {
                // The returned info is discarded; the call only checks that the Play Store package
                // is installed, and throws NameNotFoundException when it is not.
                activity.PackageManager.GetPackageInfo("com.android.vending", PackageInfoFlags.Activities);
                Intent intent = new Intent(Intent.ActionView, Uri.Parse(myAppUrl));
                activity.StartActivity(intent);
            }
            catch (PackageManager.NameNotFoundException)
            {
            }
            catch (ActivityNotFoundException)
            {
                // Reached when the Play Store is installed but no activity accepts the market URI,
                // so the web store URL is opened instead.
                Intent intent = new Intent(Intent.ActionView, Uri.Parse(Constant.GooglePlayUrl));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                activity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Pops the top of the popup stack, which is this popup while it is displayed.
        /// </summary>
        async void ExecuteNo(object parameter)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        #endregion
    }
}
