/*
 * Android entry activity. It starts Xamarin Forms with an App and then passes every intent it gets
 * to HandleIntent. The launch intent arrives through OnCreate, and later ones through OnNewIntent,
 * because SingleTop reuses the running activity. HandleIntent sends NFC tags discovered by
 * foreground dispatch to the shared NfcService and notification keys to the app. The crop
 * activity's result is passed on through an ImageCropperMessenger.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Android.OS;
using Almenix.Android.Services;
using Almenix.Android.Services.ImageCropper;
using Almenix.Controls;
using Almenix.Models.Nfc;
using Almenix.Services;
using Com.Theartofdev.Edmodo.Cropper;
using Plugin.CurrentActivity;
using Xamarin.Forms;

namespace SyleRix.Droid
{
    [Activity(MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        #region Overridden Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Registers this activity with Plugin.CurrentActivity, so plugin code that needs the
            // current activity can reach it.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
            // This runs after LoadApplication because OpenNotification casts Application.Current,
            // which exists only once the App has been created.
            HandleIntent(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            HandleIntent(intent);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The crop activity's result completes ImageCropperService.CropImageAsync, with null
            // when the crop was cancelled.
            if (requestCode == CropImage.CropImageActivityRequestCode)
                new ImageCropperMessenger().SendCropped(resultCode == Result.Ok ? CropImage.GetActivityResult(data).Uri.Path : null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// A tag from NFC foreground dispatch goes to NfcService; the notificationKey of a tapped
        /// notification selects its item in the app.
        /// </summary>
        void HandleIntent(Intent intent)
        {
            // Only the tag's identifier bytes are passed on. If the registered INfcService is not
            // the Android NfcService, or none is registered, the as-cast gives null and the tag is
            // dropped.
            if (intent.Action == NfcAdapter.ActionTagDiscovered)
                (DependencyService.Get<INfcService>() as NfcService)?.OnTagDiscovered(new TagInfo(intent.GetByteArrayExtra(NfcAdapter.ExtraId)));

            // This is checked for every intent. A launcher or NFC intent without the extra gives
            // null, and nothing is opened.
            var notificationKey = intent.GetStringExtra("notificationKey");
            if (notificationKey != null)
                ((ExtendedApplication)Xamarin.Forms.Application.Current).OpenNotification(notificationKey);
        }

        #endregion
    }
}
