/*
 * A platform contract with one call, OpenAppSettings, that takes no input and returns nothing.
 */
namespace Almenix.Services
{
    public interface IAppSettingsService
    {
        void OpenAppSettings();
    }
}
