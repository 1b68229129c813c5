// Stand-in for Xamarin.Essentials: the package's netstandard build throws for every device call,
// so these members do the phone's part on the stand-in phone (StandIn.Phone) and log each request.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
    public enum AppTheme { Unspecified, Light, Dark }

    public static class AppInfo
    {
        public static AppTheme RequestedTheme => Phone.Theme;
    }

    public readonly struct DevicePlatform
    {
        readonly string _name;

        DevicePlatform(string name) => _name = name;

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => _name;
    }

    public static class Preferences
    {
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static void Set(string key, bool value) => Phone.Preferences[key] = value;
        public static void Set(string key, int value) => Phone.Preferences[key] = value;
        public static void Set(string key, string value) => Phone.Preferences[key] = value;

        static T Read<T>(string key, T defaultValue) => Phone.Preferences.TryGetValue(key, out var value) ? (T)value : defaultValue;
    }

    public static class SecureStorage
    {
        /// <summary>
        /// The value is kept as plain text in a dictionary, while the real SecureStorage encrypts
        /// it with the platform key store.
        /// </summary>
        public static Task SetAsync(string key, string value) => Task.FromResult(Phone.SecureStorage[key] = value);
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Phone.Ask("dial " + number);
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request) => Phone.Ask("share " + request.Text + " " + request.Uri);
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => Phone.Ask("open " + uri);
    }

    public record FileResult(string FullPath);

    public record EmailAttachment(string FullPath) : FileResult(FullPath);

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) => Phone.Ask($"email to {string.Join(",", message.To)}: {message.Subject}: {message.Body}: "
            + string.Join(",", message.Attachments.Select(a => Path.GetFileName(a.FullPath))));
    }

    public static class MediaPicker
    {
        // The camera gives a blank photo file, or nothing when the phone says it was cancelled.
        public static Task<FileResult> CapturePhotoAsync()
        {
            if (Phone.CameraCancelled)
                return Task.FromResult<FileResult>(null);

            var path = Path.Combine(Path.GetTempPath(), $"IMG_{Phone.Log.Count}_{Path.GetRandomFileName()}.jpg");
            // The file is empty, where the real call saves the photo the camera takes.
            File.WriteAllBytes(path, new byte[0]);
            Phone.Log.Add("photo " + Path.GetFileName(path));
            return Task.FromResult(new FileResult(path));
        }
    }
}
