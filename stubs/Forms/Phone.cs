// Stand-in for the phone the app runs on (there is none here): the settings that the example or a
// test sets, and a log of what the app asked of the phone. Reset() gives a fresh phone.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace StandIn
{
    public static class Phone
    {
        public static AppTheme Theme { get; set; }
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string>();
        public static HashSet<string> GrantedPermissions { get; } = new HashSet<string>();
        public static bool HasNfcAdapter { get; set; }
        public static bool HasGeocoder { get; set; }
        public static bool NotificationsEnabled { get; set; }
        public static int SdkLevel { get; set; }
        public static bool CameraCancelled { get; set; }
        public static Dictionary<string, object> Preferences { get; } = new Dictionary<string, object>();
        public static Dictionary<string, string> SecureStorage { get; } = new Dictionary<string, string>();
        public static List<string> Log { get; } = new List<string>();

        public static Task Ask(string request)
        {
            Log.Add(request);
            return Task.CompletedTask;
        }

        public static void Reset()
        {
            Theme = AppTheme.Light;
            InstalledPackages.Clear();
            GrantedPermissions.Clear();
            HasNfcAdapter = true;
            HasGeocoder = true;
            NotificationsEnabled = true;
            SdkLevel = 30;
            CameraCancelled = false;
            Preferences.Clear();
            SecureStorage.Clear();
            Log.Clear();
        }
    }
}
