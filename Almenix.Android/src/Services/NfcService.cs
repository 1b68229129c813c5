/*
 * Wraps the device NFC adapter for shared code and reports whether NFC can be used. While
 * listening, it routes tag discoveries to the current activity, and it raises TagDiscovered when
 * OnTagDiscovered is called with a tag. StartListening and StopListening each act on whichever
 * activity is current at the moment of the call.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Almenix.Foundation;
using Almenix.Models.Nfc;
using Almenix.Services;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.NfcService))]

namespace Almenix.Android.Services
{
    public class NfcService : INfcService
    {
        #region Private Fields

        /// <summary>
        /// Null when the device has no NFC hardware; the adapter is fetched once, in the
        /// constructor.
        /// </summary>
        readonly NfcAdapter _nfcAdapter;
        bool _isListening;

        #endregion

        #region Public Events

        public event EventHandler<EventArgs<ITagInfo>> TagDiscovered;

        #endregion

        #region Properties

        public bool IsAvailable
        {
            get
            {
                // Without the NFC permission, the service reports NFC as unavailable even if an
                // adapter exists.
                if (Application.Context.CheckCallingOrSelfPermission(global::Android.Manifest.Permission.Nfc) != Permission.Granted)
                    return false;

                return _nfcAdapter != null;
            }
        }

        /// <summary>
        /// Computed once at construction, so turning NFC on or off later is not reflected.
        /// </summary>
        public bool IsEnabled { get; private set; }

        public string AlertMessage { get; set; }

        #endregion

        #region Constructors

        public NfcService()
        {
            _nfcAdapter = NfcAdapter.GetDefaultAdapter(Application.Context);
            // The && short-circuits, so _nfcAdapter.IsEnabled is only read once IsAvailable has
            // confirmed that the adapter is not null.
            IsEnabled = IsAvailable && _nfcAdapter.IsEnabled;
        }

        #endregion

        #region Methods

        public void StartListening()
        {
            if (_nfcAdapter == null)
                return;

            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var type = activity.GetType();
            // The pending intent reopens the same activity class with SingleTop, so a discovered
            // tag is delivered to the running instance instead of starting a new one.
            var intent = new Intent(activity, type).AddFlags(ActivityFlags.SingleTop);
            var pendingIntent = PendingIntent.GetActivity(activity, 0, intent, 0);
            // The single filter matches tag-discovered intents in the default category, and no
            // tech lists are passed.
            var filter = new IntentFilter(NfcAdapter.ActionTagDiscovered);
            filter.AddCategory(Intent.CategoryDefault);
            var filters = new[] { filter };
            _nfcAdapter.EnableForegroundDispatch(activity, pendingIntent, filters, null);
            _isListening = true;
        }

        public void StopListening()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            if (_nfcAdapter != null)
                _nfcAdapter.DisableForegroundDispatch(activity);

            _isListening = false;
        }

        internal void OnTagDiscovered(ITagInfo tagInfo)
        {
            // With no subscribers, nothing happens.
            TagDiscovered?.Invoke(this, new EventArgs<ITagInfo>(tagInfo));
        }

        #endregion
    }
}
