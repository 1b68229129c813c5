using System.Linq;
using StandIn;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SyleRix.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsNavigationBarAndTabsWithHomeSelected()
        {
            TestPhone.Start();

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
            var tabBar = (StackLayout)((StackLayout)((ContentPage)SyleRix.Example.Screen.TopPage).Content).Children.Last();
            Assert.Equal(Color.FromHex("#F9F9F9"), tabBar.BackgroundColor);

            Phone.Theme = AppTheme.Light;
            AndroidHost.Pause();
            AndroidHost.Resume();

            Assert.Equal(Color.FromHex("#FFFFFF"), Application.Current.Resources["BottomBarColor"]);
            Assert.Equal(Color.FromHex("#FFFFFF"), tabBar.BackgroundColor);
        }
    }
}
