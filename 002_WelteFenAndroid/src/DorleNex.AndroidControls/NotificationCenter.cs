/*
 * Adds a text banner over the given activity's content; tapping the banner removes it and then
 * runs the optional callback.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;

namespace DorleNex.AndroidControls.Control
{
    public enum NotificationType { Information, Warning, Error }

    /// <summary>
    /// Shows a message banner at the top of an activity; tapping it runs the given action and closes it.
    /// </summary>
    public class NotificationCenter
    {
        public static NotificationCenter SharedInstance { get; } = new NotificationCenter();

        public void ShowMessage(Activity activity, string title, string message, NotificationType type, object data, Action onTap)
        {
            if (activity == null)
                return;

            // The type appears only as its enum name in the text: a Warning with title Saved and
            // message Done reads "Warning: Saved - Done". Each call adds a new banner, and every
            // banner gets the same id.
            var banner = new TextView(activity)
            {
                Id = WelteFen.Resource.Id.notification_banner,
                Text = $"{type}: {title} - {message}"
            };
            banner.Click += (sender, e) =>
            {
                ((ViewGroup)banner.Parent)?.RemoveView(banner);
                onTap?.Invoke();
            };
            activity.AddContentView(banner, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }
    }
}
