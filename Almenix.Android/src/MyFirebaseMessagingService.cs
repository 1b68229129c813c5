/*
 * Receives Firebase Cloud Messaging events and turns each incoming data message into a local
 * notification the user can tap. OnNewToken stores a refreshed token in secure storage and hands
 * it to the shared remote-notification service. OnMessageReceived parses title and body from a
 * JSON "notification" entry in the data payload. ShowNotification then builds an intent to the
 * app's main activity, copies the data pairs into it and posts it on the fixed channel. The
 * activity type and the small icon are found by reflection over a loaded app assembly, through
 * FindTypeWithName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Firebase.Messaging;
using Newtonsoft.Json;
using Almenix.Configuration;
using Almenix.Services.RemoteNotifications;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Almenix.Android
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        #region Constant Fields

        const string TAG = "SyleRixFirebaseMsgService";
        // Id of the channel that every notification built here is posted to.
        public const string ChannelId = "sylerix_notification_channel";
        // Key under which the latest token is kept in SecureStorage.
        public const string FCM_TOKEN_KEY = "FCM_TOKEN_KEY";

        #endregion

        #region Overridden Methods

        // This is async void, so Firebase does not wait for storing and registration to finish.
        public override async void OnNewToken(string token)
        {
            // When notifications are unsupported, the token is neither stored nor registered.
            if (!Constant.IsNotificationSupported)
                return;

            // The token is saved before registration, so it is kept even if registration fails.
            await SecureStorage.SetAsync(FCM_TOKEN_KEY, token);
            Log.Debug(TAG, "Refreshed token: " + token);
            await DependencyService.Get<IRemoteNotificationService>().RegisteredForRemoteNotifications(token);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            var data = message.Data;
            string title = null;
            string body = null;

            // A missing "notification" key leaves the string null.
            data.TryGetValue("notification", out string notification);

            // Any failure here, such as a null or malformed entry, leaves title and body null. A
            // notification is still shown, just without them.
            try
            {
                var gcmNotification = JsonConvert.DeserializeObject<GcmNotification>(notification);
                title = gcmNotification.Title;
                body = gcmNotification.Body;
            }
            catch { }

            SendNotification(title, body, data);
        }

        #endregion

        #region Methods

        void SendNotification(string title, string body, IDictionary<string, string> data)
        {
            Log.Debug(TAG, "Message: " + body);
            ShowNotification(this, title, body, data);
        }

        void ShowNotification(Context context, string contentTitle, string contentText, IDictionary<string, string> data)
        {
            // This is -1 when the icon id cannot be resolved.
            int mipmapIcon = GetMipmapIcon();
            var homeType = FindTypeWithName("MainActivity");
            var intent = new Intent(this, homeType);
            // ClearTop together with SingleTop brings an already running main activity to the
            // front and hands it the intent, rather than creating another instance.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);

            // Every data pair, including the raw "notification" JSON, becomes a string extra that
            // the activity can read when the notification is tapped.
            foreach (var item in data)
            {
                intent.PutExtra(item.Key, item.Value);
            }

            // A random request code, and on API 29 and above a unique identifier, make each intent
            // distinct, so UpdateCurrent does not overwrite the extras of an earlier notification.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                intent.SetIdentifier(Guid.NewGuid().ToString());
            }

            var pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.UpdateCurrent);
            var builder = new AndroidX.Core.App.NotificationCompat.Builder(context, ChannelId);

            // SetAutoCancel removes the notification once it is tapped.
            builder.SetContentTitle(contentTitle)
                   .SetContentText(contentText)
                   .SetSmallIcon(mipmapIcon)
                   .SetAutoCancel(true)
                   .SetNumber(1)
                   .SetContentIntent(pendingIntent);

            var notificationManager = AndroidX.Core.App.NotificationManagerCompat.From(this);
            // A random id keeps each notification separate instead of replacing the previous one.
            // The upper bound is exclusive, so only int.MaxValue is never chosen.
            notificationManager.Notify(new Random().Next(int.MinValue, int.MaxValue), builder.Build());
        }

        // Reads the static Mipmap.icon id from the app's generated Resource class by reflection.
        // It returns -1 at the first lookup that fails.
        int GetMipmapIcon()
        {
            var resourcesType = FindTypeWithName("Resource");
            if (resourcesType == null)
                return -1;

            var mipmapType = resourcesType.GetNestedTypes().FirstOrDefault(t => t.Name == "Mipmap");
            if (mipmapType == null)
                return -1;

            var iconField = mipmapType.GetField("icon");
            if (iconField == null)
                return -1;

            return Convert.ToInt32(iconField.GetValue(null));
        }

        // Looks for the one loaded assembly whose name matches either of two fixed names, then
        // returns its first exported type with the given simple name, or null. SingleOrDefault
        // throws if both assemblies are loaded.
        Type FindTypeWithName(string name)
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(a =>
            {
                if (a == null)
                    return false;

                var assemblyName = a.GetName().Name;
                return assemblyName == "Example.Android" || assemblyName == "SyleRix.Android";
            });

            if (assembly == null)
                return null;

            return assembly.ExportedTypes.FirstOrDefault(t => t.Name == name);
        }

        #endregion
    }

    /// <summary>
    /// Shape of the JSON in the "notification" data entry; only "title" and "body" are read.
    /// </summary>
    public class GcmNotification
    {
        #region Properties

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        #endregion
    }
}
