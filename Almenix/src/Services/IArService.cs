/*
 * MainPage hands intent: URLs here and loads any non-null fallbackUrl instead.
 */
namespace Almenix.Services
{
    public interface IArService
    {
        void TryOpenArUrl(string url, out string fallbackUrl);
    }
}
