// Stand-in for the Android SDK's app, content and system types that the app calls (no Android
// SDK here); requests go to StandIn.AndroidHost and StandIn.Phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Service : Context
    {
    }

    public class Activity : Context
    {
        bool _resumed;

        public Intent Intent { get; set; }
        public IWindowManager WindowManager { get; } = new Display();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public override void StartActivity(Intent intent) => AndroidHost.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(intent, this, requestCode);

        internal void Create()
        {
            OnCreate(null);
            OnStart();
            Resume();
        }

        internal void Pause()
        {
            if (_resumed)
                OnPause();
            _resumed = false;
        }

        internal void Resume()
        {
            if (!_resumed)
                OnResume();
            _resumed = true;
        }

        internal void NewIntent(Intent intent)
        {
            Pause();
            OnNewIntent(intent);
            Resume();
        }

        internal void ActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
            Resume();
        }
    }

    public class PendingIntent
    {
        internal static readonly Dictionary<string, PendingIntent> Issued = new Dictionary<string, PendingIntent>();

        internal Intent Intent { get; private set; }

        // One per request code and intent, extras aside; UpdateCurrent gives it the new extras.
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = $"{requestCode} {intent.Action} {intent.Data} {intent.Package} {intent.Component} {intent.Identifier}";
            var pending = Issued.GetValueOrDefault(key) ?? new PendingIntent { Intent = intent };
            if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                pending.Intent = intent;
            return Issued[key] = pending;
        }

        public void Send() => AndroidHost.StartActivity(Intent);
    }

    public class Notification
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ResetTaskIfNeeded = 0x200000, ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000 }

    public enum IntentUriType { Scheme = 1 }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class Context
    {
        public const string LayoutInflaterService = "layout_inflater";

        public string PackageName => AndroidHost.PackageName;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources { get; } = new Resources();

        /// <summary>
        /// Any name but the layout inflater gives null in this stub, while Android returns the
        /// matching system service for each known name.
        /// </summary>
        public object GetSystemService(string name) => name == LayoutInflaterService ? new LayoutInflater(this) : null;

        public Permission CheckCallingOrSelfPermission(string permission) =>
            Phone.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(intent);
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context context, Type type) => Component = type;

        public string Action { get; set; }
        public Net.Uri Data { get; private set; }
        public string Package { get; private set; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        public string Identifier { get; private set; }

        public Intent SetIdentifier(string identifier)
        {
            Identifier = identifier;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, byte[] value) => Put(name, value);
        public string GetStringExtra(string name) => _extras.GetValueOrDefault(name) as string;
        public byte[] GetByteArrayExtra(string name) => _extras.GetValueOrDefault(name) as byte[];

        Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        // "intent://rest#Intent;scheme=…;package=…;action=…;S.key=value;end"
        public static Intent ParseUri(string uri, IntentUriType flags)
        {
            var intent = new Intent(ActionView);
            var index = uri.IndexOf("#Intent;", StringComparison.Ordinal);
            var data = index < 0 ? uri : uri.Substring(0, index);
            // Only scheme, package, action and S. string extras are read here. Android's parseUri
            // also handles keys such as component and typed extras such as i. or B., which this
            // stub skips.
            foreach (var part in index < 0 ? new string[0] : uri.Substring(index + 8).Split(';'))
            {
                var pair = part.Split('=', 2);
                var value = pair.Length == 2 ? System.Uri.UnescapeDataString(pair[1]) : null;
                if (pair[0] == "scheme")
                    data = value + data.Substring(data.IndexOf(':'));
                else if (pair[0] == "package")
                    intent.Package = value;
                else if (pair[0] == "action")
                    intent.Action = value;
                else if (pair[0].StartsWith("S."))
                    intent.Put(pair[0].Substring(2), value);
            }
            intent.Data = Net.Uri.Parse(data);
            return intent;
        }

        public override string ToString() =>
            string.Join(" ", new[] { Action, Data?.ToString(), Package, Component?.Name }.Where(s => s != null)
                .Concat(_extras.Select(e => e.Key + "=" + (e.Value is byte[] bytes ? Convert.ToHexString(bytes) : e.Value))));
    }

    public record IntentFilter(string Action)
    {
        /// <summary>
        /// Ignored in this stub; Android's IntentFilter adds the category and matches intents
        /// against it.
        /// </summary>
        public void AddCategory(string category) { }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [Flags]
    public enum PackageInfoFlags { Activities = 1 }

    public class PackageInfo
    {
    }

    public class PackageManager
    {
        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        /// <summary>
        /// This stub returns an empty PackageInfo and ignores the flags, while Android fills in the
        /// package's details.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            Phone.InstalledPackages.Contains(packageName) ? new PackageInfo() : throw new NameNotFoundException(packageName);

        public Intent GetLaunchIntentForPackage(string packageName) =>
            Phone.InstalledPackages.Contains(packageName) ? new Intent("android.intent.action.MAIN").SetPackage(packageName) : null;
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode { TypeNormal = 0x01, NightNo = 0x10, NightYes = 0x20, NightMask = 0x30 }

    public class Configuration
    {
        public UiMode UiMode { get; internal set; }
    }

    public class Resources
    {
        internal const int SearchPlateId = 0x01020390;

        public Configuration Configuration => new Configuration
        {
            UiMode = UiMode.TypeNormal | (Phone.Theme == Xamarin.Essentials.AppTheme.Dark ? UiMode.NightYes : UiMode.NightNo),
        };

        public Typeface GetFont(int id) => new Typeface(ResourceTable.Find(id).Name);

        public int GetIdentifier(string name, string defType, string defPackage) => name == "android:id/search_plate" ? SearchPlateId : 0;
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Q = 29 }

    public class Bundle
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Phone.SdkLevel;
        }
    }

    public class Message
    {
        internal Action<Message> Target { get; set; }

        public object Obj { get; set; }

        /// <summary>
        /// Calls the target at once on the caller's thread, unlike Android, which queues the
        /// message on the handler's looper.
        /// </summary>
        public void SendToTarget() => Target?.Invoke(this);
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _text;

        Uri(string text) => _text = text;

        /// <summary>
        /// System.Uri throws for a relative string in this stub, whereas Android's getPath returns
        /// the path part.
        /// </summary>
        public string Path => System.Uri.UnescapeDataString(new System.Uri(_text).AbsolutePath);

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public override string ToString() => _text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg) => System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
    }

    public class DisplayMetrics
    {
        public int WidthPixels;
        public int HeightPixels;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}

namespace Android.Locations
{
    public class Geocoder
    {
        public static bool IsPresent => Phone.HasGeocoder;
    }
}

namespace Android.Nfc
{
    public class NfcAdapter
    {
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraId = "android.nfc.extra.ID";

        /// <summary>
        /// Always true in this stub; Android reports whether the user has NFC switched on.
        /// </summary>
        public bool IsEnabled => true;

        public static NfcAdapter GetDefaultAdapter(Context context) => Phone.HasNfcAdapter ? new NfcAdapter() : null;

        public void EnableForegroundDispatch(App.Activity activity, App.PendingIntent intent, IntentFilter[] filters, string[][] techLists) =>
            Phone.Log.Add($"nfc dispatch {string.Join(",", filters.Select(f => f.Action))} to {intent.Intent}");

        public void DisableForegroundDispatch(App.Activity activity) => Phone.Log.Add("nfc dispatch off");
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Nfc = "android.permission.NFC";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) => FullName = fullName;

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Java.IO
{
    public class File
    {
        /// <summary>
        /// GetFullPath also resolves ".." segments, which Java's getAbsolutePath leaves in place.
        /// </summary>
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static T JavaCast<T>(this object instance) => (T)instance;
    }
}
