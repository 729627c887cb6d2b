// Stand-in for the Android parts of Xamarin.Forms, Xamarin.FormsMaps and Xamarin.Essentials, and for AndroidHUD and PullToRefresharp (see README).
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidHost;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only sets the flag; the real Init also sets up the platform renderers.
        /// </summary>
        public static void Init(Context activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    // An activity whose content is a Forms application's main page (the device renders it as text).
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        internal Xamarin.Forms.Application Application { get; private set; }

        public void LoadApplication(Xamarin.Forms.Application application)
        {
            Application = application;
            FormsScreen.Start(application);
        }
    }

    public class TextCellRenderer
    {
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing here, unlike Xamarin.Essentials, which records the current activity.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }
}

namespace AndroidHUD
{
    public enum MaskType { None = 1, Clear = 2, Black = 3 }

    // The busy indicator: a "busy" line on the screen while it shows.
    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        /// <summary>
        /// Progress and mask type are ignored and no overlay is drawn; the status only becomes the
        /// Hud text and an event line.
        /// </summary>
        public void Show(Context context, string status = null, int progress = -1, MaskType maskType = MaskType.Black)
        {
            Host.Hud = status ?? "";
            Host.Event("hud: " + status);
        }

        public void Dismiss(Context context = null) => Host.Hud = null;
    }
}

namespace PullToRefresharp.Android.Views
{
    public interface IPullToRefresharpView
    {
        event EventHandler RefreshActivated;

        void OnRefreshCompleted();
    }
}

namespace PullToRefresharp.Android.Widget
{
    public class ListView : global::Android.Widget.ListView, Views.IPullToRefresharpView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal bool Refreshing { get; private set; }

        public event EventHandler RefreshActivated;

        public void OnRefreshCompleted() => Refreshing = false;

        // The user pulls the list down.
        internal void Pull()
        {
            Refreshing = true;
            RefreshActivated?.Invoke(this, EventArgs.Empty);
        }
    }
}
