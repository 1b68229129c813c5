/*
 * One awaitable call that receives a registration token string.
 */
using System.Threading.Tasks;

namespace Almenix.Services.RemoteNotifications
{
    public interface IRemoteNotificationService
    {
        Task RegisteredForRemoteNotifications(string token);
    }
}
