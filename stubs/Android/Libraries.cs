// Stand-ins for Android libraries not served here: Firebase messaging, AndroidX notifications
// (posted to StandIn.AndroidHost), the image cropper (an activity for a result), CurrentActivity.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using StandIn;
using AndroidUri = Android.Net.Uri;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public record RemoteMessage(IDictionary<string, string> Data);
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification _notification = new Notification();

            /// <summary>
            /// The context and channel id are ignored here; on Android 8 and later a notification
            /// is posted to that channel.
            /// </summary>
            public Builder(Context context, string channelId) { }

            public Builder SetContentTitle(string title) => Set(() => _notification.Title = title);
            public Builder SetContentText(string text) => Set(() => _notification.Text = text);
            public Builder SetSmallIcon(int icon) => Set(() => _notification.SmallIcon = icon);
            /// <summary>
            /// Auto-cancel and the number are ignored in this stub, unlike AndroidX, which
            /// dismisses an auto-cancel notification when tapped and shows the number as a badge
            /// count.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetNumber(int number) => this;
            public Builder SetContentIntent(PendingIntent intent) => Set(() => _notification.ContentIntent = intent);
            public Notification Build() => _notification;

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }

    public class NotificationManagerCompat
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => Phone.NotificationsEnabled;

        /// <summary>
        /// The id is ignored, so notifying again with the same id adds a further notification
        /// instead of replacing the earlier one as Android does.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            if (!Phone.NotificationsEnabled)
                return;

            AndroidHost.Notifications.Add(notification);
            Phone.Log.Add($"notify {notification.Title}: {notification.Text}");
        }
    }
}

namespace Com.Theartofdev.Edmodo.Cropper
{
    public class CropImageView
    {
        public enum CropShape { Rectangle, Oval }
    }

    public static class CropImage
    {
        public const int CropImageActivityRequestCode = 203;
        const string CropAction = "com.theartofdev.edmodo.cropper.CROP";

        public static ActivityBuilder Activity(AndroidUri uri) => new ActivityBuilder(uri);

        // The crop activity answers with the cropped image's URI as the result's data.
        public static ActivityResult GetActivityResult(Intent data) => data == null ? null : new ActivityResult(data.Data);

        public record ActivityResult(AndroidUri Uri);

        public class ActivityBuilder
        {
            readonly Intent _intent;

            internal ActivityBuilder(AndroidUri uri) => _intent = new Intent(CropAction, uri);

            public ActivityBuilder SetCropShape(CropImageView.CropShape shape) => Put("shape", shape.ToString());
            public ActivityBuilder SetFixAspectRatio(bool fix) => Put("fix", fix.ToString());
            public ActivityBuilder SetAspectRatio(int x, int y) => Put("aspect", x + ":" + y);
            public ActivityBuilder SetActivityTitle(string title) => Put("title", title);
            public ActivityBuilder SetAllowRotation(bool allow) => Put("rotation", allow.ToString());
            public void Start(Activity activity) => activity.StartActivityForResult(_intent, CropImageActivityRequestCode);

            ActivityBuilder Put(string name, string value)
            {
                _intent.PutExtra(name, value);
                return this;
            }
        }
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
