/*
 * Reports whether the user allows notifications for this app. Badge counts are not kept here:
 * reading one gives 0, and setting one ignores the value.
 */
using Android.App;
using AndroidX.Core.App;
using Almenix.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Almenix.Android.Services.NotificationService))]

namespace Almenix.Android.Services
{
    public class NotificationService : INotificationService
    {
        #region Methods

        public bool AreNotificationsEnabled()
        {
            return NotificationManagerCompat.From(Application.Context).AreNotificationsEnabled();
        }

        public int GetBadgeNumber()
        {
            return 0;
        }

        public void SetBadgeNumber(int badgeNumber)
        {
        }

        #endregion
    }
}
