/*
 * Shows the rating popup only on calls whose count is a multiple of Constant.RatingAppInterval.
 */
using Rg.Plugins.Popup.Services;
using Almenix.Android.ViewModels.Services.RatingApp;
using Almenix.Configuration;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.RatingApp.RatingAppService))]

namespace Almenix.Android.Services.RatingApp
{
    public class RatingAppService : IRatingAppService
    {
        #region Methods

        public async void Rate(int numberOfStarts)
        {
            // With an interval of 5, counts 5 and 10 show the popup and 7 does not; a count of 0
            // also passes.
            if (numberOfStarts % Constant.RatingAppInterval != 0)
                return;

            var viewModel = new RatingAppPopupViewModel();
            var popup = new RatingAppPopup
            {
                BindingContext = viewModel
            };

            // Rate is async void, so callers return before the popup has been pushed.
            await PopupNavigation.Instance.PushAsync(popup);
        }

        #endregion
    }
}
