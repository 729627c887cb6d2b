// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidHost;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        /// <summary>
        /// Only the window and audio names give a service in this stub; any other name gives null,
        /// whereas Android also serves names such as "clipboard" or "connectivity".
        /// </summary>
        public const string WindowService = "window";
        public const string AudioService = "audio";

        /// <summary>
        /// Every context returns the one shared Resources.System object in this stub; on Android a
        /// context has its own application resources, and Resources.System holds only system
        /// resources.
        /// </summary>
        public Resources Resources => Resources.System;
        public PackageManager PackageManager => PackageManager.Instance;
        public ApplicationInfo ApplicationInfo => ApplicationInfo.Instance;

        public Java.Lang.Object GetSystemService(string name) =>
            name == WindowService ? WindowManager.Instance : name == AudioService ? AudioManager.Instance : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        ClearTask = 0x8000,
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal readonly List<string> Categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri) : this(action) => Data = uri;

        /// <summary>
        /// The packageContext argument is ignored in this stub; only the type is kept as the
        /// explicit target.
        /// </summary>
        public Intent(Context packageContext, Type type) => Component = type;

        // The explicit target activity.
        internal Type Component { get; set; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, int[] value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutExtra(string name, Java.IO.ISerializable value) => Put(name, value);

        Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        /// <summary>
        /// Any stored value comes back through ToString here, so an int or ICharSequence extra
        /// gives text; Android's getStringExtra gives null when the stored value is not a String.
        /// </summary>
        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var value) ? value?.ToString() : null;
        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;
        public int[] GetIntArrayExtra(string name) => Extras.TryGetValue(name, out var value) ? value as int[] : null;
        public string[] GetStringArrayExtra(string name) => Extras.TryGetValue(name, out var value) ? value as string[] : null;

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        // One line for the screen: action, data, type, extras.
        internal string Describe()
        {
            var text = Action ?? Component?.Name;
            if (Data != null)
                text += " data=" + Data;
            if (Type != null)
                text += " type=" + Type;
            if (Extras.Count > 0)
                text += " extras: " + string.Join(", ", Extras.Select(e => e.Key.Replace("android.intent.extra.", "") + "=" + Show(e.Value)));
            return text;
        }

        static string Show(object value) =>
            value is Intent intent ? "(" + intent.Describe() + ")" :
            value is string[] texts ? string.Join(";", texts) :
            value is int[] numbers ? string.Join(";", numbers) : value?.ToString();

        public override string ToString() => "Intent { " + Describe() + " }";
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenLayout = 0x100, ScreenSize = 0x400 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum ApplicationInfoFlags { Debuggable = 0x2 }

    public class ApplicationInfo : Java.Lang.Object
    {
        internal static readonly ApplicationInfo Instance = new ApplicationInfo();

        /// <summary>
        /// Always reports Debuggable in this stub; on Android the flags come from the installed
        /// app.
        /// </summary>
        public ApplicationInfoFlags Flags => ApplicationInfoFlags.Debuggable;
    }

    public class ActivityInfo : Java.Lang.Object
    {
        internal ActivityInfo(string name, string taskAffinity)
        {
            Name = name;
            TaskAffinity = taskAffinity;
        }

        public string Name { get; }
        public string TaskAffinity { get; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(ActivityInfo info) => ActivityInfo = info;

        public ActivityInfo ActivityInfo { get; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureCameraFront = "android.hardware.camera.front";

        // The phone has a rear and a front camera.
        public bool HasSystemFeature(string name) => name == FeatureCamera || name == FeatureCameraFront;

        // The app's activities whose intent filters match, then the phone's app for it, if any.
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags)
        {
            var found = Tasks.Matching(intent).Select(t => new ResolveInfo(new ActivityInfo(t.FullName, Package.Name))).ToList();
            var other = Tasks.OtherApp(intent);
            if (other != null)
                found.Add(new ResolveInfo(new ActivityInfo(other, other)));
            return found;
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Always Portrait in this stub; on Android this follows the device's current orientation.
        /// </summary>
        public Orientation Orientation => Orientation.Portrait;
    }

    public class Resources : Java.Lang.Object
    {
        internal const float Density = 2f;

        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        public float GetDimension(int id) => Package.Dimension(id);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
