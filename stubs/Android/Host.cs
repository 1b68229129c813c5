// Stand-in for the Android system (none here): boots the phone with the app installed, runs
// activities' lifecycle, delivers intents and results, and holds alerts and notifications.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace StandIn
{
    public static class AndroidHost
    {
        internal static readonly XNamespace AndroidXml = "http://schemas.android.com/apk/res/android";
        static (Activity Activity, int RequestCode) _resultRequest;

        public static Activity Current { get; private set; }
        public static string PackageName { get; private set; }
        public static List<Notification> Notifications { get; } = new List<Notification>();

        public static AlertArguments Alert { get; set; }

        // A fresh phone on which the app is installed, with the permissions of its manifest.
        public static void Boot()
        {
            Phone.Reset();
            Current = null;
            Alert = null;
            Notifications.Clear();
            PendingIntent.Issued.Clear();
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            // Each uses-permission in the manifest is granted at boot, whereas Android grants
            // dangerous permissions only when the user allows them at run time.
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            Phone.InstalledPackages.Add(PackageName);
            foreach (var permission in manifest.Elements("uses-permission"))
                Phone.GrantedPermissions.Add((string)permission.Attribute(AndroidXml + "name"));
        }

        public static T Launch<T>(Intent intent = null) where T : Activity => (T)Launch(typeof(T), intent ?? new Intent());

        static Activity Launch(Type type, Intent intent)
        {
            Current?.Pause();
            Current = (Activity)Activator.CreateInstance(type);
            Current.Intent = intent;
            Current.Create();
            return Current;
        }

        public static void Pause() => Current.Pause();
        public static void Resume() => Current.Resume();

        // The activity that was started for a result finishes with this result.
        public static void FinishWithResult(Result resultCode, Intent data) =>
            _resultRequest.Activity.ActivityResult(_resultRequest.RequestCode, resultCode, data);

        internal static void StartActivity(Intent intent, Activity forResult = null, int requestCode = -1)
        {
            // The phone's browser and store open web and market links; no app opens other schemes.
            if (intent.Package != null ? !Phone.InstalledPackages.Contains(intent.Package)
                : intent.Action == Intent.ActionView && !new[] { "http", "https", "market" }.Contains(intent.Data.ToString().Split(':')[0]))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);

            Phone.Log.Add("start " + intent);
            if (forResult != null)
                _resultRequest = (forResult, requestCode);
            if (intent.Component == null)
                return;

            var singleTop = intent.Flags.HasFlag(ActivityFlags.SingleTop)
                || intent.Component.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop;
            if (singleTop && Current?.GetType() == intent.Component)
                Current.NewIntent(intent);
            else
                Launch(intent.Component, intent);
        }
    }

    // The app's resources: ids from its Resource designer class, files from its Resources folder.
    static class ResourceTable
    {
        static Type Designer => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => (Assembly: a, Attribute: a.GetCustomAttribute<ResourceDesignerAttribute>()))
            .Where(x => x.Attribute?.IsApplication == true)
            .Select(x => x.Assembly.GetType(x.Attribute.FullName)).First();

        public static int IdOf(string type, string name) =>
            (int)Designer.GetNestedTypes().First(t => t.Name.Equals(type, StringComparison.OrdinalIgnoreCase)).GetField(name).GetValue(null);

        public static (string Type, string Name) Find(int id) => Designer.GetNestedTypes()
            .SelectMany(t => t.GetFields().Where(f => (int)f.GetValue(null) == id).Select(f => (t.Name.ToLowerInvariant(), f.Name))).First();

        public static string FileOf(int id)
        {
            var (type, name) = Find(id);
            // The first file whose folder name starts with the type is taken, so any qualified
            // folder such as a density variant can match; Android picks the resource that best
            // fits the device's configuration.
            return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), name + ".*", SearchOption.AllDirectories)
                .First(f => Path.GetFileName(Path.GetDirectoryName(f)).StartsWith(type));
        }
    }
}
