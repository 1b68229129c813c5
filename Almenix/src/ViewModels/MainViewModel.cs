/*
 * Holds the main page's bars and handles every item tap. SelectItem switches on ItemType: tab-like
 * types become SelectedItem and mark only that tab as selected. The other types act at once:
 * dialing, sharing, launching URLs or social apps, toggling the tab bar or theme, or pushing an
 * ActionSheetPage whose choices come back into SelectItem. MainPage watches SelectedItem to swap
 * its content.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Almenix.Configuration;
using Almenix.Foundation;
using Almenix.Models;
using Almenix.Services;
using Almenix.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Almenix.ViewModels
{
    public class MainViewModel : ViewModel
    {
        #region Private Fields

        bool _isNavigationBarVisible;
        bool _isTabBarVisible = true;
        ItemViewModel _selectedItem;

        #endregion

        #region Constructors

        public MainViewModel()
        {
            // Item buttons bind here. SelectItem needs a non-null item, since it reads ItemType
            // first.
            SelectItemCommand = new Command<ItemViewModel>(SelectItem);
        }

        #endregion

        #region Properties

        public ObservableCollection<ItemViewModel> NavigationBarLeftItems { get; } = new ObservableCollection<ItemViewModel>();
        public ObservableCollection<ItemViewModel> NavigationBarRightItems { get; } = new ObservableCollection<ItemViewModel>();
        public ObservableCollection<ItemViewModel> TabBarItems { get; } = new ObservableCollection<ItemViewModel>();

        public ICommand SelectItemCommand { get; }

        public bool IsNavigationBarVisible
        {
            get => _isNavigationBarVisible;
            set => SetProperty(ref _isNavigationBarVisible, value);
        }

        public bool IsTabBarVisible
        {
            get => _isTabBarVisible;
            set => SetProperty(ref _isTabBarVisible, value);
        }

        /// <summary>
        /// The Home, SocialMedia or Link item whose content the main page shows.
        /// </summary>
        public ItemViewModel SelectedItem
        {
            get => _selectedItem;
            private set => SetProperty(ref _selectedItem, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Because this is async void, callers do not wait for sharing, launching or navigation to
        /// finish, and exceptions from those awaits are not returned to them.
        /// </summary>
        public async void SelectItem(ItemViewModel item)
        {
            switch (item.ItemType)
            {
                case ItemType.Home:
                case ItemType.SocialMedia:
                case ItemType.Link:
                    // Marks only the chosen tab. The tab == item check compares references, so an
                    // item outside TabBarItems leaves every tab unselected while still becoming
                    // SelectedItem.
                    foreach (var tab in TabBarItems)
                        tab.IsSelected = tab == item;
                    SelectedItem = item;
                    break;
                case ItemType.Call:
                    PhoneDialer.Open(Constant.PhoneNumber);
                    break;
                case ItemType.Share:
                    // iOS shares the App Store link; every other platform shares the Google Play
                    // link.
                    var storeUrl = Device.RuntimePlatform == Device.iOS ? Constant.AppStoreUrl : Constant.GooglePlayUrl;
                    await Share.RequestAsync(new ShareTextRequest { Text = Constant.ShareText, Uri = storeUrl });
                    break;
                case ItemType.RoutePlanner:
                    // DestinationQueryString is appended as given, so it must already be
                    // URL-encoded.
                    await Launcher.OpenAsync("https://www.google.com/maps/dir/?api=1&destination=" + Constant.DestinationQueryString);
                    break;
                case ItemType.Facebook:
                case ItemType.App:
                    await Launcher.OpenAsync(item.Url);
                    break;
                case ItemType.Instagram:
                case ItemType.Twitter:
                case ItemType.LinkedIn:
                case ItemType.Xing:
                    if (!TryOpenSocialApp(item))
                        await Launcher.OpenAsync(item.Url);
                    break;
                case ItemType.Visibility:
                    // The item reads as disabled exactly while the tab bar is hidden. On the first
                    // tap, the bar is hidden and the item is disabled.
                    IsTabBarVisible = !IsTabBarVisible;
                    item.IsDisabled = !IsTabBarVisible;
                    break;
                case ItemType.Theme:
                    // Selected means dark: the toggle's new state picks UserAppTheme.
                    item.IsSelected = !item.IsSelected;
                    Application.Current.UserAppTheme = item.IsSelected ? OSAppTheme.Dark : OSAppTheme.Light;
                    break;
                case ItemType.Expanding:
                    // The sheet gets this view model so that a choice can run SelectItem again,
                    // and it gets the tapped item as its binding context.
                    await Application.Current.MainPage.Navigation.PushAsync(new ActionSheetPage(this) { BindingContext = item });
                    break;
            }
        }

        bool TryOpenSocialApp(ItemViewModel item)
        {
            var socialService = DependencyService.Get<ISocialService>();
            switch (item.ItemType)
            {
                case ItemType.Instagram:
                    return socialService.TryOpenInstagram(item.Username);
                case ItemType.Twitter:
                    return socialService.TryOpenTwitter(item.Username);
                case ItemType.LinkedIn:
                    return socialService.TryOpenLinkedin(item.Username);
                // Any type other than the three above goes to Xing. SelectItem calls this only for
                // Instagram, Twitter, LinkedIn and Xing.
                default:
                    return socialService.TryOpenXing(item.Username);
            }
        }

        #endregion
    }
}
