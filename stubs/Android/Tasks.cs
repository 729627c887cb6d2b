// Stand-in for Android's activity manager: the app's activity stack, its lifecycle, and intent resolution (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidHost
{
    internal static class Tasks
    {
        /// <summary>
        /// One list holds every activity, where Android keeps separate tasks, each with its own
        /// back stack.
        /// </summary>
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly HashSet<string> Granted = new HashSet<string>();

        internal static Activity Top => Stack.LastOrDefault();

        // Boots the app as Android does: the [Application] class, then the launcher activity.
        internal static void Boot(Assembly app)
        {
            Package.Load(app);
            var type = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var application = type == null ? new Application() : (Application)Activator.CreateInstance(type, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Application.Context = application;
            application.OnCreate();
            var main = Package.Activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher)
                ?? throw new ActivityNotFoundException("No activity has MainLauncher = true");
            var intent = new Intent(Intent.ActionMain) { Component = main }.AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
            Start(intent);
        }

        // startActivity: resolved now (an unknown target throws), launched at the next message.
        internal static void Start(Intent intent)
        {
            var type = Resolve(intent);
            if (type != null)
                Ui.Post(() => Launch(intent, type));
        }

        static Type Resolve(Intent intent)
        {
            if (intent.Component != null)
            {
                // An activity type from the stub's own assembly resolves without being declared,
                // where Android requires every explicit target to be declared in the manifest.
                if (Package.Activities.Contains(intent.Component) || intent.Component.Assembly == typeof(Tasks).Assembly)
                    return intent.Component;
                throw new ActivityNotFoundException($"Unable to find explicit activity class {{{Package.Name}/{intent.Component.FullName}}}; have you declared this activity in your AndroidManifest.xml?");
            }
            var type = Matching(intent).FirstOrDefault();
            if (type != null)
                return type;
            var other = OtherApp(intent);
            if (other == null)
                throw new ActivityNotFoundException($"No Activity found to handle {intent}");
            // From Android 7 a file:// uri that leaves the app in an intent throws.
            if (System.Text.RegularExpressions.Regex.IsMatch(intent.Describe(), "(=|\\[)file:"))
                throw new Android.OS.FileUriExposedException($"{intent} exposed a file:// uri beyond the app");
            Host.Event("intent: " + intent.Describe() + " -> " + other);
            return null;
        }

        // The app's activities whose [IntentFilter] matches: action, categories (DEFAULT is implied), data scheme and host.
        internal static IEnumerable<Type> Matching(Intent intent)
        {
            var categories = intent.Categories.Append(Intent.CategoryDefault).Distinct();
            Uri.TryCreate(intent.DataString ?? "", UriKind.Absolute, out var uri);
            // A filter without a data scheme also matches an intent that has data, where Android
            // fails that match. MIME types and paths are not checked here.
            return Package.Activities.Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
                f.Actions.Contains(intent.Action)
                && categories.All(c => f.Categories?.Contains(c) == true)
                && (f.DataScheme == null || uri?.Scheme == f.DataScheme)
                && (f.DataHost == null || uri?.Host == f.DataHost)));
        }

        // The phone's other apps: the package that handles an intent the app does not, or null.
        internal static string OtherApp(Intent intent)
        {
            // Picks a handler by fixed rules on the action and the uri scheme, where Android
            // queries the installed packages.
            var scheme = intent.Data?.ToString().Split(':')[0].ToLowerInvariant();
            switch (intent.Action)
            {
                case Intent.ActionDial:
                    return "com.android.dialer";
                case Intent.ActionSend:
                case Intent.ActionSendMultiple:
                    return "com.android.email";
                case Intent.ActionSendto:
                    return scheme == "mailto" ? "com.android.email" : "com.android.messaging";
                case Intent.ActionChooser:
                    return intent.Extras.TryGetValue(Intent.ExtraIntent, out var target) && OtherApp((Intent)target) != null ? "android" : null;
                case Intent.ActionView:
                    switch (scheme)
                    {
                        // Maps opens its own links (a verified app link), the browser the rest.
                        case "http": case "https": return intent.DataString.Contains("google.com/maps") ? "com.google.android.apps.maps" : "com.android.chrome";
                        case "geo": return "com.google.android.apps.maps";
                        case "tel": return "com.android.dialer";
                        case "mailto": return "com.android.email";
                        case "sms": case "smsto": return "com.android.messaging";
                        case "file": case "content": return "com.android.documentsui";
                        default: return null;
                    }
                default:
                    return null;
            }
        }

        static void Launch(Intent intent, Type type)
        {
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            var previous = Top;
            var finishing = new List<Activity>();
            Activity reuse = null;
            if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask))
                finishing.AddRange(Stack);
            else
            {
                var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                var singleTop = attribute?.LaunchMode == LaunchMode.SingleTop || intent.Flags.HasFlag(ActivityFlags.SingleTop);
                if (existing != null && (attribute?.LaunchMode == LaunchMode.SingleTask || intent.Flags.HasFlag(ActivityFlags.ClearTop)))
                {
                    finishing.AddRange(Stack.SkipWhile(a => a != existing).Skip(1));
                    if (attribute?.LaunchMode == LaunchMode.SingleTask || singleTop)
                        reuse = existing;
                    else
                        finishing.Add(existing);
                }
                else if (existing != null && existing == previous && singleTop)
                    reuse = existing;
            }
            foreach (var activity in finishing)
                activity.IsFinishing = true;
            if (previous != null && !previous.IsFinishing && previous != reuse)
                Pause(previous);
            if (reuse != null)
            {
                foreach (var activity in finishing.AsEnumerable().Reverse())
                    Destroy(activity);
                if (reuse.State == Activity.Stage.Resumed)
                    Pause(reuse);
                reuse.Intent = intent;
                reuse.DoNewIntent(intent);
                Resume(reuse);
            }
            else
            {
                if (previous != null && previous.IsFinishing)
                    Pause(previous);
                Activity activity = null;
                try
                {
                    activity = (Activity)Activator.CreateInstance(type);
                    activity.Intent = intent;
                    activity.ActionBar.Title = Package.Label(type);
                    Stack.Add(activity);
                    Create(activity);
                }
                catch (Exception)
                {
                    // Android would end the app; here the failed activity goes and the one before comes back.
                    Stack.Remove(activity);
                    if (previous != null && Stack.Contains(previous))
                        Resume(previous);
                    throw;
                }
                foreach (var old in finishing.AsEnumerable().Reverse())
                    Destroy(old);
            }
            // An activity that is left behind stops; a NoHistory one is finished.
            if (previous != null && Stack.Contains(previous) && previous != Top)
            {
                Stop(previous);
                var noHistory = previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true
                    || previous.Intent?.Flags.HasFlag(ActivityFlags.NoHistory) == true;
                if (noHistory)
                {
                    previous.IsFinishing = true;
                    Destroy(previous);
                }
            }
        }

        static void Create(Activity activity)
        {
            activity.State = Activity.Stage.Created;
            activity.FragmentManager.Dispatch(Fragment.Created);
            activity.DoCreate();
            activity.FragmentManager.Dispatch(Fragment.ActivityCreated);
            if (activity.IsFinishing)
            {
                Destroy(activity);
                var below = Top;
                if (below != null && below.State != Activity.Stage.Resumed)
                    Resume(below);
                return;
            }
            Resume(activity);
        }

        static void Pause(Activity activity)
        {
            if (activity.State != Activity.Stage.Resumed)
                return;
            if (activity.HasFocus)
            {
                activity.HasFocus = false;
                activity.OnWindowFocusChanged(false);
            }
            activity.FragmentManager.Dispatch(Fragment.Started);
            activity.DoPause();
            activity.State = Activity.Stage.Paused;
        }

        static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity.State != Activity.Stage.Paused)
                return;
            if (!activity.IsFinishing)
                activity.DoSaveInstanceState();
            activity.FragmentManager.Dispatch(Fragment.ActivityCreated);
            activity.DoStop();
            activity.State = Activity.Stage.Stopped;
        }

        static void Resume(Activity activity)
        {
            if (activity.State == Activity.Stage.Stopped)
                activity.DoRestart();
            if (activity.State == Activity.Stage.Stopped || activity.State == Activity.Stage.Created)
            {
                activity.DoStart();
                activity.FragmentManager.Dispatch(Fragment.Started);
                activity.State = Activity.Stage.Started;
            }
            activity.DoResume();
            activity.FragmentManager.Dispatch(Fragment.Resumed);
            activity.State = Activity.Stage.Resumed;
            // The window is attached at the first traversal after resume, and gets focus then.
            Ui.Post(() =>
            {
                if (activity.State != Activity.Stage.Resumed)
                    return;
                if (!activity.AttachedToWindow)
                {
                    activity.AttachedToWindow = true;
                    activity.OnAttachedToWindow();
                }
                Focus(activity);
            });
        }

        // A resumed, attached activity has window focus unless one of its dialogs is showing.
        internal static void Focus(Activity activity)
        {
            if (activity?.State != Activity.Stage.Resumed || !activity.AttachedToWindow)
                return;
            var focus = !Host.Dialogs.Any(d => d.Owner == activity && d.Showing);
            if (focus == activity.HasFocus)
                return;
            activity.HasFocus = focus;
            activity.OnWindowFocusChanged(focus);
        }

        static void Destroy(Activity activity)
        {
            if (activity.State == Activity.Stage.Destroyed)
                return;
            Stop(activity);
            activity.FragmentManager.Dispatch(Fragment.None);
            activity.DoDestroy();
            activity.State = Activity.Stage.Destroyed;
            Stack.Remove(activity);
            Host.Dialogs.RemoveAll(d => d.Owner == activity);
            if (Host.Popup?.Owner == activity)
                Host.Popup = null;
        }

        // finish(): the activity goes; the one below comes back if it was on top.
        internal static void Finish(Activity activity)
        {
            // The whole teardown runs at once here, where Android's finish() only requests it and
            // the lifecycle callbacks come later from the message queue.
            if (!Stack.Contains(activity))
                return;
            var wasTop = activity == Top;
            Pause(activity);
            if (wasTop)
            {
                var below = Stack.LastOrDefault(a => a != activity && !a.IsFinishing);
                foreach (var gone in Stack.SkipWhile(a => a != below).Skip(1).Where(a => a != activity).ToList())
                    Destroy(gone);
                if (below != null)
                    Resume(below);
            }
            Destroy(activity);
        }
    }
}
