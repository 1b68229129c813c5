using System.Threading.Tasks;
using Almenix.Services.RemoteNotifications;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(RemoteNotificationService))]

namespace Almenix.Services.RemoteNotifications
{
    /// <summary>
    /// Keeps the registered push token in Preferences; no backend to send it to is named.
    /// </summary>
    public class RemoteNotificationService : IRemoteNotificationService
    {
        public const string RegisteredTokenKey = "RegisteredRemoteNotificationToken";

        #region Methods

        public Task RegisteredForRemoteNotifications(string token)
        {
            Preferences.Set(RegisteredTokenKey, token);
            return Task.CompletedTask;
        }

        #endregion
    }
}
