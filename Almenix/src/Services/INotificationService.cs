/*
 * A platform contract for notification permission state and the app icon's badge count.
 */
namespace Almenix.Services
{
    public interface INotificationService
    {
        bool AreNotificationsEnabled();
        int GetBadgeNumber();
        void SetBadgeNumber(int badgeNumber);
    }
}
