/*
 * Builds the app's whole interface once, in the constructor. It first sets static values on
 * Constant, then creates item view models for home, links, calling, sharing, route planning,
 * visibility, theme and nested groups, and copies them into the main view model's left bar, right
 * bar and tab bar collections. It then selects the home item and shows the main page bound to that
 * view model. Each time the app starts or resumes, UpdateTheme reads the system theme and either
 * overrides a fixed set of colour keys in the application resources or removes those overrides
 * again.
 */
using System.Collections.Generic;
using Almenix.ViewModels;
using Almenix.Models;
using Almenix.Configuration;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Almenix.Controls;


namespace SyleRix
{
    public partial class App : ExtendedApplication
    {
        /// <summary>
        /// Everything the main page shows is assembled here, before MainPage is assigned at the
        /// end, so the page is bound to a fully populated view model from the start.
        /// </summary>
        public App()
        {
            // Loads the XAML half of this partial class; the constants, view models and page below
            // are all set up after it.
            InitializeComponent();
            // The Constant values are static, so they hold for the whole process and are set
            // before any item view model or page is created.
            Constant.AppFullName = "Galsadex";
            Constant.IsNotificationSupported = true;
            Constant.PhoneNumber = "+49 30 1234567";
            Constant.GooglePlayUrl = "https://play.google.com/store/apps/details?id=org.ixvobex.galsadex";
            Constant.AppStoreUrl = "https://apps.apple.com/us/app/galsadex/id1496742662";
            Constant.GooglePlayId = "org.ixvobex.galsadex";
            Constant.AppStoreId = "1496742662";
            Constant.DestinationQueryString = "Musterstraße+1,+12345+Musterstadt,+Germany";
            Constant.ShareText = "Galsadex von Galsadex GmbH";

            // Three collections are filled on this object: NavigationBarLeftItems,
            // NavigationBarRightItems and TabBarItems, each in the order its list below gives.
            MainViewModel mainVM = new MainViewModel();

            // Home
            var homeVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Home,
                GlyphOff = "\uE92E",
                GlyphOn = "\uE92F",
                IsToggleable = true,
                IsHome = true,
                NotificationKey = "shotAndSend",
                MarginLeft = 8,
                MarginTop = 0,
                MarginRight = 8,
                MarginBottom = 0,
                ShotAndSendName = "Galsadex hilft!",
                ShotAndSendGlyph = "\uE939",
                ShotAndSendMotivationText = "Wie ersc\u0068ließt man Märkte digital?Aktuell auch Ihre Herausforderung?Sie brauchen Unterstützung in denBereichen Website, Online-Shop,App, Online-Marketing u. a.? Dannwenden Sie sich gerne an uns. MachenSie Fotos und teilen uns mit, um wases geht. Wir sind gerne für Sie da!",
                ShotAndSendRequest = "Unterstützung anfordern!",
                ShotAndSendEmailAddress = "info@galsadex.example",
                ShotAndSendEmailTitle = "Unterstützungsanfrage",
                ShotAndSendEncryptionWarningTitle = "Verschlüsselter Emailversand",
                ShotAndSendEncryptionWarningText = "Inwiefern deine Emails in der Folge verschlüsselt versendet werden, bestimmst ausschließlich du selbst über deine Systemeinstellungen (deiner Mail App). Oder Du registrierst Dich für unsere Online-Beratung und verschickst Deine Emails von dort. Im Rahmen der Online-Beratung erfolgt der Versand automatisch verschlüsselt.",
                ShotAndSendEncryptionWarningDoNotShow = "Hinweis nicht mehr anzeigen",
                ShotAndSendEncryptionWarningOk = "OK",
                ShotAndSendDestinationLatitude = 53.1553293,
                ShotAndSendDestinationLongitude = 8.1666035,
                ShotAndSendUseRemoteRecipients = false,
            });

            // Homepage
            var homepageVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Link,
                Url = "https://www.galsadex.example/",
                GlyphOff = "\uE935",
                GlyphOn = "\uE936",
                IsToggleable = true,
            });

            // Call
            var callVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Call,
                Name = "Telefon",
                GlyphOff = "\uE947",
            });

            // Share app
            var shareVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Share,
                Name = "App teilen",
                GlyphOff = "\uE958",
            });

            // Route planner
            var routePlannerVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.RoutePlanner,
                Name = "Routenplaner",
                GlyphOff = "\uE93B",
            });

            // Visibility
            var visibilityItemVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Visibility,
                GlyphOff = "\uE974",
                GlyphDisabledOff = "\uE972",
            });

            // Theme
            var themeItemVM = new ItemViewModel(new Item
            {
                ItemType = ItemType.Theme,
                GlyphOff = "\uE925",
                GlyphOn = "\uE926",
                IsToggleable = true,
            });

            // The left bar holds only the visibility item.
            List<ItemViewModel> left = new List<ItemViewModel>()
            {
               visibilityItemVM,
            };
            // Items are added one at a time in list order, so the list order is the order the bar
            // receives them.
            foreach(var i in left)
            {
                // Only Add is called on NavigationBarLeftItems here; nothing is cleared first.
                mainVM.NavigationBarLeftItems.Add(i);
            }

            // The route planner view model listed here is also placed inside the expanding tab's
            // children further down, so the same entry is reachable from both the right bar and
            // that tab.
            List<ItemViewModel> right = new List<ItemViewModel>()
            {
                themeItemVM,
                routePlannerVM,
                shareVM
            };
            // As with the left bar, the list order becomes the order in NavigationBarRightItems.
            foreach(var i in right)
            {
                // The share entry added here is a different view model from the second share entry
                // created inside the expanding tab.
                mainVM.NavigationBarRightItems.Add(i);
            }

            // Tabs
            List<ItemViewModel> tabs = new List<ItemViewModel>()
			{
				homeVM,

				// Social media
				new ItemViewModel(new Item
				{
					ItemType = ItemType.SocialMedia,
					Name = "Social Media",
					GlyphOff = "\uE95A",
					GlyphOn = "\uE95B",
					IsToggleable = true,
				}) {
					// An Items initializer without new calls Add on the collection the view model
					// already holds, so these five children are appended to it rather than
					// replacing it.
					Items =
					{
						new ItemViewModel(new Item
						{
							ItemType = ItemType.Facebook,
							Name = "Facebook",
							Url = "https://m.facebook.com/Galsadex",
							Username = "Galsadex",
							GlyphOff = "\uE922",
						}),
                        new ItemViewModel(new Item())
						{
                            ItemType = ItemType.Twitter,
							Name = "Twitter",
							Url = "https://mobile.twitter.com/Galsadex_",
							Username = "Galsadex_",
							GlyphOff = "\uE963",
						},
						new ItemViewModel(new Item
						{
							ItemType = ItemType.Instagram,
							Name = "Instagram",
							Url = "https://www.instagram.com/galsadexgmbh/",
							Username = "galsadexgmbh",
							GlyphOff = "\uE934",
						}),
						new ItemViewModel(new Item
						{
							ItemType = ItemType.LinkedIn,
							Name = "LinkedIn",
							Url = "https://de.linkedin.com/company/galsadex-gmbh",
							Username = "galsadex-gmbh",
							GlyphOff = "\uE93A",
						}),
						new ItemViewModel(new Item
						{
							ItemType = ItemType.Xing,
							Name = "XING",
							Url = "https://www.xing.com/companies/galsadexgmbh",
							Username = "galsadexgmbh",
							GlyphOff = "\uE964",
						}),
					},
				},

                // AR
                new ItemViewModel(new Item())
                {
                    ItemType = ItemType.Link,
                    Url = "https://zendezo.example/apple-ar-tm/",
                    GlyphOff = "\uE905",
				},

                // Homepage
                homepageVM,

				(new ItemViewModel(new Item
				{
					ItemType = ItemType.Expanding,
					GlyphOff = "\uE932",
				}) {
                    // This group mixes existing view models (route planner, call) with new ones,
                    // including a nested expanding group, giving a tree two levels deep under this
                    // tab.
                    Items =
                    {
                        routePlannerVM,
                        callVM,
                        (new ItemViewModel(new Item
                        {
                            ItemType = ItemType.Expanding,
                            Name = "QF Apps",
                            GlyphOff = "\uE90C",
                        }) {
                            // Each child below picks its store link from Device.RuntimePlatform:
                            // the App Store link when the platform string equals the iOS name,
                            // otherwise the Play Store link. The choice is made once, here, when
                            // the app object is built.
                            Items =
                            {
                                new ItemViewModel(new Item
                                {
                                    ItemType = ItemType.App,
                                    Name = "Energie Start",
                                    Url = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Essentials.DevicePlatform.iOS.ToString() ?
                                        "https://apps.apple.com/de/app/energie-start/id0000000001" : "https://play.google.com/store/apps/details?id=com.example.energiestart&hl=de",
                                    GlyphOff = "\uE90C",
                                }),
                                new ItemViewModel(new Item
                                {
                                    ItemType = ItemType.App,
                                    Name = "Sendepause",
                                    Url = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Essentials.DevicePlatform.iOS.ToString() ?
                                        "https://apps.apple.com/de/app/sendepause/id0000000002" : "https://play.google.com/store/apps/details?id=com.example.sendepause&hl=de",
                                    GlyphOff = "\uE90C",
                                }),
                                new ItemViewModel(new Item
                                {
                                    ItemType = ItemType.App,
                                    Name = "Fitwerker",
                                    Url = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Essentials.DevicePlatform.iOS.ToString() ?
                                        "https://apps.apple.com/de/app/fitwerker/id1373702463" : "https://play.google.com/store/apps/details?id=org.ixvobex.bgf&hl=de",
                                    GlyphOff = "\uE90C",
                                }),
                                new ItemViewModel(new Item
                                {
                                    ItemType = ItemType.App,
                                    Name = "VocabiCar",
                                    Url = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Essentials.DevicePlatform.iOS.ToString() ?
                                        "https://apps.apple.com/de/app/vocabicar/id1451932887" : "https://play.google.com/store/apps/details?id=com.example.vocabicar&hl=de",
                                    GlyphOff = "\uE90C",
                                }),
                                new ItemViewModel(new Item
                                {
                                    ItemType = ItemType.App,
                                    Name = "Voxel Clicker",
                                    Url = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Essentials.DevicePlatform.iOS.ToString() ?
                                        "https://apps.apple.com/de/app/voxel-clicker-idle-rpg/id1145432651" : "https://play.google.com/store/apps/details?id=org.ixvobex.voxelclickeridlerpg&hl=de",
                                    GlyphOff = "\uE90C",
                                }),
                            }
                        }),
                        // Privacy
                        new ItemViewModel(new Item
                        {
                            ItemType = ItemType.Link,
                            Name = "Datenschutz",
                            Url = "https://www.galsadex.example/datenschutzerklaerung/",
                            GlyphOff = "\uE91C",
                        }),
                        new ItemViewModel(new Item
                        {
                            ItemType = ItemType.Share,
                            Name = "App teilen",
                            GlyphOff = "\uE958",
                        }),
                    }
                }),
            };
            // The list order becomes the tab order: home, social media, the AR link, the homepage
            // link, then the expanding group.
            foreach(var i in tabs)
            {
                // Adding goes straight into TabBarItems, which SelectItem below is then called
                // against.
                mainVM.TabBarItems.Add(i);
            }

            // The navigation bar is switched on before the page is created, so the page is first
            // shown with it.
            mainVM.IsNavigationBarVisible = true;
            // homeVM is already in TabBarItems by this point, so the selection refers to an item
            // the tab bar holds.
            mainVM.SelectItem(homeVM);
            // Wrapping the main page in a NavigationPage gives it a navigation stack that other
            // pages can be pushed onto; its BindingContext is the view model filled above.
            MainPage = new Xamarin.Forms.NavigationPage(new Almenix.Views.MainPage { BindingContext = mainVM });
        }

        /// <summary>
        /// The theme is applied at start because resources from the XAML do not follow the system
        /// theme on their own.
        /// </summary>
        protected override void OnStart()
        {
            // The base call runs first, and the theme colours are adjusted after it.
            base.OnStart();

            // On start the theme is read once; later changes are only picked up in OnResume, since
            // no theme-change event is handled here.
            UpdateTheme();
        }

        /// <summary>
        /// Sleeping changes nothing here; the theme is read again when the app resumes.
        /// </summary>
        protected override void OnSleep()
        {
            base.OnSleep();
        }

        /// <summary>
        /// A theme switch made while the app was in the background is applied here on return.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // Calling UpdateTheme twice in a row with the same theme leaves the same result: the
            // dark branch overwrites the same keys, and the light branch removes keys already
            // removed.
            UpdateTheme();
        }

        /// <summary>
        /// The resource keys are toggled between two states. In dark mode the keys are set on the
        /// application's own dictionary, where a lookup finds them before any merged dictionary.
        /// Otherwise the keys are removed, and lookups fall through to the merged dictionaries
        /// again.
        /// </summary>
        void UpdateTheme()
        {
            // RequestedTheme may be Dark, Light or Unspecified; only Dark takes the first branch,
            // so Unspecified is handled like Light.
            if (Xamarin.Essentials.AppInfo.RequestedTheme == AppTheme.Dark)
            {
                // The nineteen keys set in this branch are the same nineteen removed in the other;
                // a key added to one list and not the other would keep its dark value after a
                // switch back.
                Resources["BottomBarColor"] = Xamarin.Forms.Color.FromHex("#F9F9F9");
                Resources["ImageButtonColor"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["DemarcationLineColor"] = Xamarin.Forms.Color.FromHex("#D8D8D8");
                Resources["ActionSheetButtonColor"] = Xamarin.Forms.Color.FromHex("#F8F8F8");
                Resources["ActionSheetButtonColorPressed"] = Xamarin.Forms.Color.FromHex("#D9D9D9");
                Resources["ActionSheetBackButtonColor"] = Xamarin.Forms.Color.FromHex("#FFFFFF");
                Resources["ActionSheetBackButtonTextColor"] = Xamarin.Forms.Color.FromHex("#177BF2");
                Resources["ShotAndSendPageCloseIconColor"] = Xamarin.Forms.Color.FromHex("#000000");
                // Each assignment replaces any value already stored under that key, so repeated
                // calls do not add duplicates.
                Resources["ShotAndSendPageBackgroundColor"] = Xamarin.Forms.Color.FromHex("#8E8E93");
                Resources["ShotAndSendPageTitleColor"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["ShotAndSendPageDescription"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["ShotAndSendPageButtonTextColor"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["ShotAndSendPageButtonBackgroundColor"] = Xamarin.Forms.Color.FromHex("#F9F9F9");
                Resources["ShotAndSendPageIconColor"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["SendPhotosPageBackIconColor"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["SendPhotosPageBackgroundColor"] = Xamarin.Forms.Color.FromHex("#FFFFFF");
                Resources["SendPhotosPageTitle"] = Xamarin.Forms.Color.FromHex("#000000");
                Resources["SendPhotosPagePhotoFrameBorderColor"] = Xamarin.Forms.Color.FromHex("#AFAFAF");
                // After this branch the own dictionary holds all nineteen keys, and the merged
                // dictionaries are left untouched.
                Resources["SendPhotosPagePhotoFrameBackgroundColor"] = Xamarin.Forms.Color.FromHex("#FFFFFF");
            }
            else
            {
                // Remove does nothing for a key that is not present, which is the case on a first
                // start in light mode, when nothing was set before.
                Resources.Remove("BottomBarColor");
                Resources.Remove("ImageButtonColor");
                Resources.Remove("DemarcationLineColor");
                Resources.Remove("ActionSheetButtonColor");
                Resources.Remove("ActionSheetButtonColorPressed");
                Resources.Remove("ActionSheetBackButtonColor");
                Resources.Remove("ActionSheetBackButtonTextColor");
                Resources.Remove("ShotAndSendPageCloseIconColor");
                Resources.Remove("ShotAndSendPageBackgroundColor");
                // The key names must match those set in the dark branch exactly, since a misspelt
                // name here would leave that override in place.
                Resources.Remove("ShotAndSendPageTitleColor");
                Resources.Remove("ShotAndSendPageDescription");
                Resources.Remove("ShotAndSendPageButtonTextColor");
                Resources.Remove("ShotAndSendPageButtonBackgroundColor");
                Resources.Remove("ShotAndSendPageIconColor");
                Resources.Remove("SendPhotosPageBackIconColor");
                Resources.Remove("SendPhotosPageBackgroundColor");
                Resources.Remove("SendPhotosPageTitle");
                Resources.Remove("SendPhotosPagePhotoFrameBorderColor");
                // Once all nineteen overrides are gone, lookups for these keys can reach the
                // merged dictionaries again.
                Resources.Remove("SendPhotosPagePhotoFrameBackgroundColor");

                // Removing a key does not reach the elements that look it up with DynamicResource,
                // so the merged light colours are added again, which hands them their values.
                foreach (var lightColours in new List<Xamarin.Forms.ResourceDictionary>(Resources.MergedDictionaries))
                {
                    // The loop walks a copy of MergedDictionaries, because removing from and
                    // adding to the live collection while enumerating it would throw. With no
                    // merged dictionaries the loop does nothing.
                    Resources.MergedDictionaries.Remove(lightColours);
                    // Each dictionary is moved to the end in turn, so the original order is kept:
                    // with [A, B], moving A gives [B, A], then moving B gives [A, B]. Keeping the
                    // order matters when two merged dictionaries define the same key.
                    Resources.MergedDictionaries.Add(lightColours);
                }
            }
        }
    }
}
