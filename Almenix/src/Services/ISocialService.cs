/*
 * MainViewModel treats a false result as not opened and then launches the item's Url instead.
 */
namespace Almenix.Services
{
    public interface ISocialService
    {
        bool TryOpenInstagram(string instagramUsername);
        bool TryOpenTwitter(string twitterUsername);
        bool TryOpenYouTube(string username);
        bool TryOpenLinkedin(string linkedinUsername);
        bool TryOpenXing(string xingUsername);
        bool TryOpenApp(string packageName);
    }
}
