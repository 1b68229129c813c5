using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Almenix.Android;
using Almenix.Android.Renderers;
using Almenix.CustomControls;
using Almenix.Models;
using Almenix.Models.Map;
using Almenix.Services;
using Almenix.Views;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Nfc;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;
using StandIn;
using SyleRix.Droid;
using SyleRix.Example;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AColor = Android.Graphics.Color;

namespace SyleRix.Tests
{
    public class AndroidTests
    {
        /// <summary>
        /// Builds the platform renderer for a Forms element with the host's current context and
        /// casts it to the renderer type the test expects, so a different renderer type fails the
        /// cast instead of the later assertions.
        /// </summary>
        static T Render<T>(VisualElement element) => (T)Platform.CreateRendererWithContext(element, AndroidHost.Current);

        [Fact]
        public void RatingPopupOpensOnTheFifthStart()
        {
            TestPhone.Start(() => Xamarin.Essentials.Preferences.Set("NumberOfStarts", 3));
            // Start has already launched MainActivity once with the stored count, and that launch
            // shows no popup; the second launch below is the one expected to show it.
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            // The package is added before the second launch, and the "Ja" tap is then expected to
            // log a VIEW intent with a market URI.
            Phone.InstalledPackages.Add("com.android.vending");
            AndroidHost.Launch<MainActivity>();
            Assert.Equal("Gefällt Ihnen Galsadex? Dann bewerten Sie uns!", TestPhone.Texts[0]);
            TestPhone.Tap("Ja");
            Assert.Equal("start android.intent.action.VIEW market://details?id=org.ixvobex.galsadex", Phone.Log.Last());
            // Tap throws when no tappable label matches, so this also shows that "Ja" leaves the
            // popup's "Nein" on screen; after it, MainPage is the top page again.
            TestPhone.Tap("Nein");
            Assert.IsType<MainPage>(Screen.TopPage);
        }

        [Fact]
        public void PushTokenIsKeptAndATappedMessageSelectsItsItem()
        {
            TestPhone.Start(() => Phone.SdkLevel = 28);
            var service = new MyFirebaseMessagingService();
            // The new token is expected under two keys: one in secure storage and one in
            // preferences.
            service.OnNewToken("token1");
            Assert.Equal("token1", Phone.SecureStorage["FCM_TOKEN_KEY"]);
            Assert.Equal("token1", Phone.Preferences["RegisteredRemoteNotificationToken"]);

            TestPhone.Tap("Social Media");
            // The second message carries a broken JSON body and no notificationKey, yet it is
            // still expected to notify, with an empty title and body ("notify : ").
            service.OnMessageReceived(new RemoteMessage(new Dictionary<string, string> { ["notification"] = "{\"title\":\"Neu\",\"body\":\"Hallo\"}", ["notificationKey"] = "shotAndSend" }));
            service.OnMessageReceived(new RemoteMessage(new Dictionary<string, string> { ["notification"] = "{" }));
            // The whole log is compared, so the earlier tap and the token update must have logged
            // nothing.
            Assert.Equal(new[] { "notify Neu: Hallo", "notify : " }, Phone.Log);
            Assert.Equal(Resource.Mipmap.icon, AndroidHost.Notifications[0].SmallIcon);

            // Social Media was selected before; sending the first notification's content intent is
            // expected to leave Home selected.
            AndroidHost.Notifications[0].ContentIntent.Send();
            Assert.Contains("Home <E92F> (selected)", TestPhone.Tappables);
        }

        [Fact]
        public void NfcTagFromForegroundDispatchReachesTheService()
        {
            var activity = TestPhone.Start();
            var nfc = DependencyService.Get<INfcService>();
            byte[] identifier = null;
            nfc.TagDiscovered += (sender, e) => identifier = e.Value.Identifier;
            nfc.StartListening();
            // The intent, sent to the running activity after StartListening, carries the tag
            // identifier as ExtraId; the handler above copies e.Value.Identifier so the bytes can
            // be compared.
            activity.StartActivity(new Intent(activity, typeof(MainActivity)) { Action = NfcAdapter.ActionTagDiscovered }.PutExtra(NfcAdapter.ExtraId, new byte[] { 4, 2 }));

            Assert.True(nfc.IsAvailable);
            Assert.StartsWith("nfc dispatch android.nfc.action.TAG_DISCOVERED to", Phone.Log[0]);
            Assert.Equal(new byte[] { 4, 2 }, identifier);
        }

        [Fact]
        public async Task CropResultCompletesTheTask()
        {
            TestPhone.Start();
            var cropper = DependencyService.Get<IImageCropperService>();
            // The call logs a crop request and returns a task that stays pending until
            // FinishWithResult delivers the activity result.
            var cropped = cropper.CropImageAsync(CropShapeType.Oval, 1, 1, "/tmp/a.jpg");
            Assert.StartsWith("start com.theartofdev.edmodo.cropper.CROP file:///tmp/a.jpg shape=Oval", Phone.Log[0]);
            AndroidHost.FinishWithResult(Result.Ok, new Intent().SetData(Android.Net.Uri.Parse("file:///tmp/b.jpg")));
            Assert.Equal("/tmp/b.jpg", await cropped);

            var cancelled = cropper.CropImageAsync(CropShapeType.Rectangle, 0, 0, "/tmp/a.jpg");
            // A cancelled result with no intent is expected to complete the task with null rather
            // than fail.
            AndroidHost.FinishWithResult(Result.Canceled, null);
            Assert.Null(await cancelled);
        }

        [Fact]
        public void ServicesAnswerFromThePhone()
        {
            TestPhone.Start();
            DependencyService.Get<IAppSettingsService>().OpenAppSettings();
            Assert.Equal("start android.settings.APPLICATION_DETAILS_SETTINGS package:org.ixvobex.galsadex", Phone.Log[0]);
            // No package was added to InstalledPackages here, so the app's own package is expected
            // to count as openable while an unknown one does not.
            Assert.True(DependencyService.Get<ISocialService>().TryOpenApp("org.ixvobex.galsadex"));
            Assert.False(DependencyService.Get<ISocialService>().TryOpenApp("com.example.none"));
        }

        [Fact]
        public void EditorGetsABorderInItsColour()
        {
            TestPhone.Start();
            var border = (GradientDrawable)Render<CustomEditorRenderer>(new CustomEditor { BorderColor = Color.Red }).Control.Background;
            // BorderColor Red is expected as an Android stroke colour of (255, 0, 0), 2 pixels
            // wide, with a corner radius of 10.
            Assert.Equal((new AColor(255, 0, 0), 2, 10f), (border.StrokeColor, border.StrokeWidth, border.CornerRadius));
        }

        [Fact]
        public void SearchPlateIsTransparent()
        {
            TestPhone.Start();
            // Children[0] is the view the SearchView stub adds with Resources.SearchPlateId, whose
            // background the renderer is expected to make transparent.
            var plate = Render<CustomSearchBarRenderer>(new CustomSearchBar()).Control.Children[0];
            Assert.Equal(AColor.Transparent, ((ColorDrawable)plate.Background).Color);
        }

        [Fact]
        public void MapShowsPinIconsInfoWindowsAndOpensTheUrl()
        {
            TestPhone.Start(() => Phone.Theme = Xamarin.Essentials.AppTheme.Dark);
            var map = new CustomMap();
            foreach (var pin in new[]
            {
                new CustomPin { Label = "Sperre", Position = new Position(1, 2), PinIconType = PinIconType.BarrierIcon, Scale = 2 },
                new CustomPin { Label = "Park", Position = new Position(3, 4), PinIconType = PinIconType.FontIcon, PinGlyph = "\uE90C", Url = "https://park.example/",
                    Remark = "Offen", LocationCategory = new LocationCategory { Name = "Grün", Color1 = "#102030", Color2 = "#405060" } },
                new CustomPin { Label = "Ort", Position = new Position(5, 6) },
            })
            {
                map.Pins.Add(pin);
                // Each pin goes into both Pins and CustomPins, and the markers are read by index
                // in this order: barrier icon, font icon, no icon type.
                map.CustomPins.Add(pin);
            }
            var googleMap = Render<CustomMapRenderer>(map).Control.Map;
            var markers = googleMap.Markers;

            Assert.Equal((48, 48), (markers[0].Icon.Bitmap.Width, markers[0].Icon.Bitmap.Height));
            // The font icon is drawn from a TextView whose text colour is the category's Color2
            // (#405060), not Color1.
            Assert.Equal((int)new AColor(0x40, 0x50, 0x60), ((TextView)markers[1].Icon.Bitmap.DrawnFrom).CurrentTextColor);
            Assert.Null(markers[2].Icon);
            var window = (ViewGroup)googleMap.ShowInfoWindow(markers[1]);
            // The info window's texts are label, position with six decimals ("3.000000,
            // 4.000000"), remark, category name and glyph.
            Assert.Equal("Park|3.000000, 4.000000|Offen|Grün|\uE90C", string.Join("|", window.Children.Select(v => ((TextView)v).Text)));
            // For the pin with no remark, URL or category, every child after the label and the
            // position is expected to be Gone.
            Assert.All(((ViewGroup)googleMap.ShowInfoWindow(markers[2])).Children.Skip(2), v => Assert.Equal(ViewStates.Gone, v.Visibility));

            googleMap.LongClickInfoWindow(markers[1]);
            Assert.Equal("start android.intent.action.VIEW https://park.example/", Assert.Single(Phone.Log));
        }

        [Fact]
        public void NewWindowLinkOpensOutsideTheApp()
        {
            TestPhone.Start();
            var webView = Render<CustomHybridWebViewRenderer>(new Xamarin.Forms.WebView()).Control;
            // Both links are followed as new-window links; only the https one is expected to reach
            // the phone, while the unknown scheme logs nothing.
            webView.FollowLink("unknown:x", true);
            webView.FollowLink("https://x.example/", true);
            Assert.Equal("start android.intent.action.VIEW https://x.example/", Assert.Single(Phone.Log));
        }

        [Fact]
        public void EffectTurnsAllCapsOff()
        {
            TestPhone.Start();
            var button = new Xamarin.Forms.Button { Effects = { Effect.Resolve("Almenix.NoUppercaseEffect") } };
            // The Button stub starts with IsAllCaps true, so false here shows that the resolved
            // effect reached the native button.
            Assert.False(Render<ButtonRenderer>(button).Control.IsAllCaps);
        }
    }
}
