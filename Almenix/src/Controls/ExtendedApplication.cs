/*
 * Start counting and notification opening both work through Application state. The counter lives
 * in Preferences under NumberOfStartsKey, and notifications reach the MainViewModel bound to the
 * NavigationPage's root page.
 */
using System.Linq;
using Almenix.Services;
using Almenix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Almenix.Controls
{
    /// <summary>
    /// The app's base class: counts the starts for the rating prompt and selects the item that a
    /// tapped notification names.
    /// </summary>
    public class ExtendedApplication : Application
    {
        #region Constant Fields

        public const string NumberOfStartsKey = "NumberOfStarts";

        #endregion

        #region Overridden Methods

        protected override void OnStart()
        {
            base.OnStart();

            // On the first start, 0 + 1 stores 1. The total is saved before the rating service is
            // told it.
            var numberOfStarts = Preferences.Get(NumberOfStartsKey, 0) + 1;
            Preferences.Set(NumberOfStartsKey, numberOfStarts);
            DependencyService.Get<IRatingAppService>()?.Rate(numberOfStarts);
        }

        #endregion

        #region Methods

        public void OpenNotification(string notificationKey)
        {
            if (!((MainPage as NavigationPage)?.RootPage.BindingContext is MainViewModel mainViewModel))
                return;

            // Only tab bar items are searched, so a key that matches none of them selects nothing.
            var item = mainViewModel.TabBarItems.FirstOrDefault(i => i.NotificationKey == notificationKey);
            if (item != null)
                mainViewModel.SelectItem(item);
        }

        #endregion
    }
}
