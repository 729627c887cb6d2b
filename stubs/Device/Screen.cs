// What the phone shows, as plain text lines: the top activity and its views, dialogs, the browser, and what happened since the last screen.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHost;

namespace WelteFen.Device
{
    internal static class Screen
    {
        internal static string Render(List<string> serverLines)
        {
            var text = new StringBuilder();
            var top = Tasks.Top;
            if (top == null)
                text.AppendLine("home screen (the app is closed)");
            else if (top is BrowserActivity browser)
            {
                text.AppendLine("browser: " + browser.Url);
                text.AppendLine("  page: " + browser.Text);
                if (browser.Form != null)
                    text.AppendLine("  " + browser.Form.Describe());
            }
            else
            {
                text.AppendLine("activity: " + top.GetType().Name + (top.LayoutName == null ? "" : $" ({top.LayoutName})"));
                if (top.ActionBar.Showing && !string.IsNullOrEmpty(top.ActionBar.Title))
                    text.AppendLine("title: " + top.ActionBar.Title + (top.ActionBar.HomeAsUp ? " [home]" : ""));
                Views(top.Decor, text, "");
                if (top is Xamarin.Forms.Platform.Android.FormsApplicationActivity forms && forms.Application?.MainPage != null)
                    text.Append(Xamarin.Forms.FormsScreen.Render(forms.Application.MainPage));
            }
            foreach (var dialog in Dialogs(top))
            {
                text.AppendLine("dialog:" + (string.IsNullOrEmpty(dialog.Title) ? "" : " " + dialog.Title));
                var alert = dialog as AlertDialog;
                if (!string.IsNullOrEmpty(alert?.Message))
                    text.AppendLine("  message: " + alert.Message);
                if (dialog.ContentView != null)
                    Views(dialog.ContentView, text, "  ");
                if (alert?.Items != null)
                {
                    alert.Items.Layout();
                    for (var i = 0; i < alert.Items.ChildCount; i++)
                        text.AppendLine($"  item {i}: {Row(alert.Items.GetChildAt(i))}");
                }
                if (alert?.Buttons.Count > 0)
                    text.AppendLine("  buttons: " + string.Join(" | ", alert.Buttons.Values.Select(b => b.Text)));
            }
            if (Host.Popup != null)
            {
                text.AppendLine("popup:");
                var items = ((Menu)Host.Popup.Menu).Items;
                for (var i = 0; i < items.Count; i++)
                    text.AppendLine($"  item {i}: {items[i].Item.Title}");
            }
            if (Host.Hud != null)
                text.AppendLine("busy: " + Host.Hud);
            foreach (var line in Host.TakeEvents())
                text.AppendLine(line);
            foreach (var line in serverLines)
                text.AppendLine("server: " + line);
            return text.ToString().TrimEnd('\n');
        }

        internal static IEnumerable<Dialog> Dialogs(Activity top) =>
            Host.Dialogs.Where(d => d.Showing && (d.Owner == null || d.Owner == top)).ToList();

        // The view and those below it that are shown (visible, in visible parents), in tree order.
        internal static IEnumerable<View> Shown(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            (view as ListView)?.Layout();
            yield return view;
            if (view is ViewGroup group)
                foreach (var child in Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).ToList())
                    foreach (var shown in Shown(child))
                        yield return shown;
        }

        static void Views(View view, StringBuilder text, string indent)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            var line = Describe(view);
            if (line != null)
                text.AppendLine(indent + line);
            if (view is WebView web)
                text.AppendLine(indent + "  page: " + web.PageText);
            if (view is ListView list)
            {
                list.Layout();
                for (var i = 0; i < list.ChildCount; i++)
                    text.AppendLine($"{indent}  row {i}: {Row(list.GetChildAt(i))}" + (list.CheckedItemPosition == i ? " (checked)" : "") + (list.GetChildAt(i).Background is int bg ? $" (bg {Package.ColorName(bg)})" : ""));
            }
            else if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    Views(group.GetChildAt(i), text, indent);
        }

        // `[id] Type "text"` and the state that matters; null for a view with neither id nor text.
        static string Describe(View view)
        {
            var name = Package.NameOf(view.Id);
            var text = (view as TextView)?.Text;
            if (name == null && string.IsNullOrEmpty(text) && !(view is EditText))
                return null;
            var line = (name == null ? "" : $"[{name}] ") + view.GetType().Name;
            if (!string.IsNullOrEmpty(text) || view is EditText)
                line += " \"" + (((TextView)view).TransformationMethod != null ? new string('*', text.Length) : text) + "\"";
            switch (view)
            {
                case CheckBox box:
                    line += box.Checked ? " (checked)" : " (unchecked)";
                    break;
                case ProgressBar bar:
                    line += $" {bar.Progress}/{bar.Max}";
                    break;
                case ImageView image when image.Image != null:
                    line += " " + image.Image;
                    break;
                case WebView web:
                    line += " url=" + web.Url;
                    break;
                case PullToRefresharp.Android.Widget.ListView pulled when pulled.Refreshing:
                    line += " (refreshing)";
                    break;
            }
            return line + (view.Enabled ? "" : " (disabled)");
        }

        // A list row: its shown texts, checkboxes, and images with an id that show a drawable.
        static string Row(View row) =>
            string.Join(" | ", Shown(row).Select(v =>
                v is CheckBox box ? (box.Checked ? "[x]" : "[ ]") + (box.Text == "" ? "" : " " + box.Text) :
                v is TextView label && label.Text != "" ? label.Text :
                v is ImageView image && Package.NameOf(image.Id) != null && image.Image != null && !image.Image.StartsWith("bitmap") ? $"<{Package.NameOf(image.Id)}:{image.Image}>" :
                null).Where(p => p != null));
    }
}
