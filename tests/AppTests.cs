/*
 * Tests that drive the app through its screen as a user would. Each starts a fresh phone through
 * TestPhone.Start, with optional set-up that runs before the launch, and taps labels that
 * TestPhone finds. It checks the labels read back from the screen, the top page or the requests in
 * Phone.Log. Tappables gives each label with a code in angle brackets and "(selected)" where it
 * applies, so a selection or glyph change shows as a changed string.
 */
using System.Linq;
using Almenix.Views;
using StandIn;
using SyleRix.Example;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SyleRix.Tests
{
    public class AppTests
    {
        [Fact]
        public void StartShowsNavigationBarAndTabsWithHomeSelected()
        {
            TestPhone.Start();

            // The expected list follows screen order: four bar items, the help button, then five
            // tabs, with Home selected.
            Assert.Equal(new[]
            {
                "Visibility <E974>", "Theme <E925>", "Routenplaner <E93B>", "App teilen <E958>",
                "Galsadex hilft!",
                "Home <E92F> (selected)", "Social Media <E95A>", "Link <E905>", "Link <E935>", "Expanding <E932>",
            }, TestPhone.Tappables);
        }

        [Fact]
        public void DeviceThemeAppliesAndRemovesTheDarkColours()
        {
            TestPhone.Start(() => Phone.Theme = AppTheme.Dark);
            // The tab bar is taken as the last child of the top page's StackLayout content; a
            // changed layout makes these casts throw.
            var tabBar = (StackLayout)((StackLayout)((ContentPage)Screen.TopPage).Content).Children.Last();
            Assert.Equal(Color.FromHex("#F9F9F9"), tabBar.BackgroundColor);

            Phone.Theme = AppTheme.Light;
            // The light theme is only expected to take effect after the activity pauses and
            // resumes.
            AndroidHost.Pause();
            AndroidHost.Resume();

            Assert.Equal(Color.FromHex("#FFFFFF"), tabBar.BackgroundColor);
        }

        [Fact]
        public void TappedTabIsSelectedAndShowsGlyphOn()
        {
            TestPhone.Start();
            TestPhone.Tap("Social Media");

            // Selecting a tab changes its code (E95A to E95B), and the deselected Home tab changes
            // from E92F to E92E.
            Assert.Contains("Social Media <E95B> (selected)", TestPhone.Tappables);
            Assert.Contains("Home <E92E>", TestPhone.Tappables);
        }

        [Fact]
        public void IntentLinkGoesToArAppOrLoadsItsFallback()
        {
            const string url = "intent://ar.example/s#Intent;scheme=https;package=com.google.ar.core;S.browser_fallback_url=https%3A%2F%2Ff.example;end";
            TestPhone.Start();
            // Two tabs are labelled "Link"; index 0 taps the first.
            TestPhone.Tap("Link", 0);
            var webView = (WebView)Screen.TopPage.FindByName<ContentView>("ContentArea").Content;
            Assert.Equal("https://zendezo.example/apple-ar-tm/", ((UrlWebViewSource)webView.Source).Url);

            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url);
            webView.SendNavigating(navigating);
            // Without the package installed, the navigation is cancelled and the web view loads
            // the fallback URL instead.
            Assert.True(navigating.Cancel);
            Assert.Equal("https://f.example", ((UrlWebViewSource)webView.Source).Url);

            Phone.InstalledPackages.Add("com.google.ar.core");
            webView.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url));
            // With the package installed, a single VIEW intent is expected, carrying the https
            // scheme, the package and the decoded fallback extra, so the first navigation logged
            // nothing.
            Assert.Equal("start android.intent.action.VIEW https://ar.example/s com.google.ar.core browser_fallback_url=https://f.example", Assert.Single(Phone.Log));
        }

        [Fact]
        public void SocialItemOpensItsAppWhenInstalledElseItsUrl()
        {
            TestPhone.Start(() => Phone.InstalledPackages.Add("com.instagram.android"));
            TestPhone.Tap("Social Media");
            TestPhone.Tap("Instagram");
            TestPhone.Tap("XING");
            TestPhone.Tap("Facebook");

            // Only the first app is installed, so only it is started by package; the other two
            // fall back to opening their URLs.
            Assert.Equal(new[]
            {
                "start android.intent.action.VIEW http://instagram.com/_u/galsadexgmbh com.instagram.android",
                "open https://www.xing.com/companies/galsadexgmbh",
                "open https://m.facebook.com/Galsadex",
            }, Phone.Log);
        }

        [Theory]
        [InlineData("Expanding>Telefon", "dial +49 30 1234567")]
        [InlineData("App teilen", "share Galsadex von Galsadex GmbH https://play.google.com/store/apps/details?id=org.ixvobex.galsadex")]
        [InlineData("Routenplaner", "open https://www.google.com/maps/dir/?api=1&destination=Musterstraße+1,+12345+Musterstadt,+Germany")]
        [InlineData("Expanding>QF Apps>Fitwerker", "open https://play.google.com/store/apps/details?id=org.ixvobex.bgf&hl=de")]
        public void ItemAsksThePhone(string taps, string request)
        {
            TestPhone.Start();
            // A '>' in the InlineData separates labels that are tapped in order, e.g.
            // "Expanding>Telefon" taps Expanding, then Telefon.
            foreach (var label in taps.Split('>'))
                TestPhone.Tap(label);

            Assert.Equal(request, Assert.Single(Phone.Log));
            // Each item must make exactly one request and leave MainPage on top.
            Assert.IsType<MainPage>(Screen.TopPage);
        }

        [Fact]
        public void VisibilityHidesAndShowsTheTabBar()
        {
            TestPhone.Start();
            TestPhone.Tap("Visibility");
            Assert.Contains("Visibility <E972>", TestPhone.Tappables);
            // The first tap changes the item's code to E972 and hides the tab bar, whose last tab
            // is checked here; the second tap restores both.
            Assert.DoesNotContain("Expanding <E932>", TestPhone.Tappables);

            TestPhone.Tap("Visibility");
            Assert.Contains("Visibility <E974>", TestPhone.Tappables);
            Assert.Contains("Expanding <E932>", TestPhone.Tappables);
        }

        [Fact]
        public void ThemeSwitchesTheAppThemeAndBackground()
        {
            TestPhone.Start();
            TestPhone.Tap("Theme");
            Assert.Contains("Theme <E926> (selected)", TestPhone.Tappables);
            // The first tap selects Theme with a black page background; the second sets the user
            // theme to Light with a white background.
            Assert.Equal(Color.Black, Screen.TopPage.BackgroundColor);

            TestPhone.Tap("Theme");
            Assert.Equal(OSAppTheme.Light, Application.Current.UserAppTheme);
            Assert.Equal(Color.White, Screen.TopPage.BackgroundColor);
        }

        [Fact]
        public void ShotAndSendMailsThePhotosAndWarnsUntilDoNotShow()
        {
            TestPhone.Start();
            TestPhone.Tap("Galsadex hilft!");
            TestPhone.Tap("Unterstützung anfordern!");
            TestPhone.Tap("Foto hinzufügen");

            // The first Senden shows the encryption warning; after OK, the second Senden shows it
            // again, and "Hinweis nicht mehr anzeigen" stops it, so the third Senden shows no
            // alert.
            TestPhone.Tap("Senden");
            Assert.Equal("Verschlüsselter Emailversand", TestPhone.Texts[0]);
            TestPhone.Tap("OK");
            TestPhone.Tap("Senden");
            TestPhone.Tap("Hinweis nicht mehr anzeigen");
            TestPhone.Tap("Senden");

            Assert.Null(AndroidHost.Alert);
            var mail = Phone.Log.Where(l => l.StartsWith("email")).ToList();
            // Each of the three Senden taps is expected to send a mail, whether or not the warning
            // appeared.
            Assert.Equal(3, mail.Count);
            // The first mail carries an empty body and two IMG_ attachments, though "Foto
            // hinzufügen" was tapped once.
            Assert.Matches(@"^email to info@galsadex.example: Unterstützungsanfrage: : IMG_\S+\.jpg,IMG_\S+\.jpg$", mail[0]);
        }

        [Fact]
        public void CancelledPhotoStaysOnShotAndSendPage()
        {
            TestPhone.Start(() => Phone.CameraCancelled = true);
            TestPhone.Tap("Galsadex hilft!");
            TestPhone.Tap("Unterstützung anfordern!");

            Assert.IsType<ShotAndSendPage>(Screen.TopPage);
            // With the camera cancelled, CapturePhotoAsync returns null and logs nothing, so the
            // log stays empty and the page does not change.
            Assert.Empty(Phone.Log);
        }
    }
}
