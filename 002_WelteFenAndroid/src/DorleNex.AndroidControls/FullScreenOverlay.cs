/*
 * Shows a non-cancelable dialog on a given activity that holds a title and a message, and lets
 * callers change either text or close the dialog later. The activity overload of Show stores the
 * activity that every later call posts to, so it must be called first; before that, the other Show
 * overload dereferences a null activity. Each Show first closes any dialog it put up earlier and
 * builds fresh views. With a positive duration, it also schedules Hide to run after that many
 * milliseconds.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using DorleNex.Shared.Interfaces.UI;

namespace DorleNex.AndroidControls.Views
{
    /// <summary>
    /// A dialog over the whole screen with a title and a message, e.g. "Listening..." while speech is recorded.
    /// </summary>
    public class FullScreenOverlay : IFullScreenOverlay
    {
        Activity m_Activity;
        Dialog m_Dialog;
        TextView m_Title;
        TextView m_Message;

        public void Show(Activity activity, string title, string text, int duration)
        {
            m_Activity = activity;
            Show(title, text, duration);
        }

        public void Show(string title, string text, int duration)
        {
            m_Activity.RunOnUiThread(() =>
            {
                Hide();
                var layout = new LinearLayout(m_Activity) { Orientation = Orientation.Vertical };
                m_Title = new TextView(m_Activity) { Text = title };
                m_Message = new TextView(m_Activity) { Text = text };
                layout.AddView(m_Title);
                layout.AddView(m_Message);
                m_Dialog = new Dialog(m_Activity);
                // The back key and taps outside the dialog cannot close it; only Hide does.
                m_Dialog.SetCancelable(false);
                m_Dialog.SetContentView(layout);
                m_Dialog.Show();
            });
            if (duration > 0)
                HideIn(duration);
        }

        public void Hide()
        {
            m_Activity?.RunOnUiThread(() =>
            {
                m_Dialog?.Dismiss();
                m_Dialog = null;
            });
        }

        public void SetTitle(string title)
        {
            m_Activity?.RunOnUiThread(() => { if (m_Title != null) m_Title.Text = title; });
        }

        public void SetMessage(string message)
        {
            m_Activity?.RunOnUiThread(() => { if (m_Message != null) m_Message.Text = message; });
        }

        public void HideIn(int milliseconds)
        {
            Task.Delay(milliseconds).ContinueWith(t => Hide());
        }
    }
}
