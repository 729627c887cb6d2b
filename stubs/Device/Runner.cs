// The phone inside its own load context: starts the server and the app, carries out commands and waits for the app to settle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidHost;
using WelteFen.Server;

namespace WelteFen.Device
{
    internal sealed class Runner : IDisposable
    {
        // A command the phone cannot carry out; shown as "! reason".
        sealed class Refusal : Exception
        {
            public Refusal(string message) : base(message) { }
        }

        readonly ServerHost m_Server;
        readonly HttpWatch m_Http = new HttpWatch();
        readonly List<string> m_ServerLog = new List<string>();
        string m_Busy;

        public Runner(string dataDir)
        {
            // The app keeps its files in the Personal folder, which .NET puts at $HOME/Documents on Linux (and only if it exists).
            Directory.CreateDirectory(Path.Combine(dataDir, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataDir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataDir);
            Host.LogPath = Path.Combine(dataDir, "device.log");
            m_Server = ServerHost.Start();
            var app = AssemblyLoadContext.GetLoadContext(typeof(Runner).Assembly).LoadFromAssemblyName(new AssemblyName("WelteFen.Android"));
            Ui.Start();
            Ui.Post(() => Tasks.Boot(app));
            Settle();
        }

        public string Run(string command)
        {
            command = command.Trim();
            var verb = command.Split(' ')[0];
            var rest = command.Substring(verb.Length).Trim();
            string refusal = null;
            try
            {
                switch (verb)
                {
                    case "":
                    case "screen":
                        break;
                    case "wait":
                        Thread.Sleep(TimeSpan.FromSeconds(double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : throw new Refusal("wait <seconds>")));
                        break;
                    case "network":
                        Plugin.DeviceState.Online = rest == "on" || (rest == "off" ? false : throw new Refusal("network on|off"));
                        break;
                    case "give":
                        var path = Path.GetFullPath(rest);
                        Plugin.DeviceState.GiveFile(File.Exists(path) ? path : throw new Refusal("no file " + path));
                        break;
                    default:
                        Ui.Invoke(() => Act(verb, rest));
                        break;
                }
            }
            catch (Exception ex) when (ex is Refusal || ex is TimeoutException)
            {
                refusal = "! " + ex.Message;
            }
            catch (Exception ex)
            {
                Host.Crash(ex);
            }
            Settle();
            string screen;
            try { screen = Ui.Invoke(() => Screen.Render(TakeServerLog())); }
            catch (TimeoutException ex) { screen = "! " + ex.Message; }
            return (refusal == null ? "" : refusal + "\n") + (m_Busy == null ? "" : m_Busy + "\n") + screen;
        }

        // On the UI thread, as the user's touch would be.
        int Act(string verb, string rest)
        {
            var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var top = Tasks.Top ?? throw new Refusal("the app is closed");
            switch (verb)
            {
                case "tap" when args.Length > 0 && args[0] == "home":
                    if (!top.ActionBar.Showing || !top.ActionBar.HomeAsUp)
                        throw new Refusal("no home button");
                    top.OnMenuItemSelected(0, new MenuItem(Android.Resource.Id.Home, "home"));
                    break;
                case "tap":
                    var view = Find(args, 0, args.Length > 1 ? Number(args[1]) : -1);
                    // Android ignores a touch on a disabled view and shows nothing, but here the
                    // tap is refused with a message.
                    if (!view.Enabled)
                        throw new Refusal($"{args[0]} is disabled");
                    view.PerformClick();
                    break;
                case "item":
                case "hold":
                case "check":
                    var list = Find(args, 0) as ListView ?? throw new Refusal(args[0] + " is not a list");
                    var row = args.Length > 1 ? Number(args[1]) : throw new Refusal(verb + " <list> <row>");
                    list.Layout();
                    if (row < 0 || row >= list.ChildCount)
                        throw new Refusal($"{args[0]} has no row {row}");
                    if (verb == "item")
                        list.ClickItem(row);
                    else if (verb == "hold")
                        list.LongClickItem(row);
                    else
                        (Screen.Shown(list.GetChildAt(row)).OfType<CheckBox>().FirstOrDefault() ?? throw new Refusal($"row {row} has no checkbox")).PerformClick();
                    break;
                case "type":
                    var field = args.Length > 0 && args[0] == "edit"
                        ? Screen.Shown(Window(top)).OfType<EditText>().FirstOrDefault() ?? throw new Refusal("no edit field")
                        : Find(args, 0) as EditText ?? throw new Refusal(args[0] + " is not an edit field");
                    // Typing on a real device inserts at the cursor, but here the field's whole
                    // text is replaced, and "type <field>" alone empties it.
                    field.Text = rest.Length > args[0].Length ? rest.Substring(args[0].Length + 1) : "";
                    break;
                case "dialog":
                    Choose(top, rest);
                    break;
                case "cell":
                    var forms = (top as Xamarin.Forms.Platform.Android.FormsApplicationActivity)?.Application?.MainPage ?? throw new Refusal("no Forms page");
                    if (!Xamarin.Forms.FormsScreen.Tap(forms, rest))
                        throw new Refusal("no cell or toolbar item " + rest);
                    break;
                case "back":
                    Back(top);
                    break;
                case "web":
                    var web = Screen.Shown(top.Decor).OfType<WebView>().FirstOrDefault() ?? throw new Refusal("no web view");
                    web.Navigate(rest);
                    break;
                case "form":
                    var browser = top as BrowserActivity ?? throw new Refusal("no browser page");
                    var values = Regex.Matches(rest, @"([^\s=]+)=(""[^""]*""|\S*)").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value.Trim('"'));
                    try { browser.Submit(values); }
                    catch (InvalidOperationException ex) { throw new Refusal(ex.Message); }
                    break;
                case "pull":
                    var pulled = Find(args, 0) as PullToRefresharp.Android.Widget.ListView ?? throw new Refusal(args[0] + " is not a pull-to-refresh list");
                    pulled.Pull();
                    break;
                default:
                    throw new Refusal("unknown command " + verb);
            }
            return 0;
        }

        static int Number(string text) => int.TryParse(text, out var n) ? n : throw new Refusal("not a number: " + text);

        // Where touches go: the topmost dialog when one is open, else the activity.
        static View Window(Activity top) =>
            Host.Popup != null ? throw new Refusal("a popup menu is open") :
            Screen.Dialogs(top).LastOrDefault() is Dialog dialog ? dialog.ContentView ?? throw new Refusal("a dialog is open") : top.Decor;

        // The shown view with that id name, or with it inside row `row` of a shown list.
        static View Find(string[] args, int index, int row = -1)
        {
            var name = args.Length > index ? args[index] : throw new Refusal("which view?");
            var id = Package.Id("id", name);
            if (id == 0)
                throw new Refusal("no id " + name);
            var shown = Screen.Shown(Window(Tasks.Top));
            var view = row < 0
                ? shown.FirstOrDefault(v => v.Id == id)
                : shown.OfType<ListView>().Where(l => row < l.ChildCount).SelectMany(l => Screen.Shown(l.GetChildAt(row))).FirstOrDefault(v => v.Id == id);
            return view ?? throw new Refusal($"no {name} on the screen" + (row < 0 ? "" : " in row " + row));
        }

        static void Choose(Activity top, string choice)
        {
            var isNumber = int.TryParse(choice, out var n);
            if (Host.Popup != null)
            {
                var items = ((Menu)Host.Popup.Menu).Items.Select(i => i.Item).ToList();
                var item = isNumber && n >= 0 && n < items.Count ? items[n] : items.FirstOrDefault(i => string.Equals(i.Title, choice, StringComparison.OrdinalIgnoreCase));
                Host.Popup.Pick(item ?? throw new Refusal("the menu has no " + choice));
                return;
            }
            var alert = Screen.Dialogs(top).LastOrDefault() as AlertDialog ?? throw new Refusal("no dialog with buttons or items");
            if (isNumber && alert.Items != null)
            {
                alert.Items.Layout();
                if (n < 0 || n >= alert.Items.ChildCount)
                    throw new Refusal("the dialog has no item " + n);
                alert.Items.ClickItem(n);
                return;
            }
            var button = alert.Buttons.FirstOrDefault(b => string.Equals(b.Value.Text, choice, StringComparison.OrdinalIgnoreCase));
            if (button.Value.Text == null)
                throw new Refusal("the dialog has no button " + choice);
            alert.Press(button.Key);
        }

        // Back closes a popup menu, cancels a dialog (when it may be cancelled), or goes to the activity.
        static void Back(Activity top)
        {
            if (Host.Popup != null)
                Host.Popup.Dismiss();
            else if (Screen.Dialogs(top).LastOrDefault() is Dialog dialog)
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
            }
            else
                top.OnBackPressed();
        }

        // Waits until the UI queue is idle (nothing due within a second), no request of the app's or the server's is in progress, and nothing
        // has happened (nor used the processor) for 300 ms; at most 20 s.
        void Settle()
        {
            m_Busy = null;
            var start = Ui.Now;
            var quiet = Ui.Now;
            var last = Ui.LastActivity;
            var process = System.Diagnostics.Process.GetCurrentProcess();
            var cpu = process.TotalProcessorTime;
            while (Ui.Now - quiet < 300)
            {
                Thread.Sleep(50);
                var lines = m_Server.TakeLog();
                lock (m_ServerLog)
                    m_ServerLog.AddRange(lines);
                // work off the UI thread (token checks, parsing) uses the processor or waits for a pool thread
                process.Refresh();
                var used = (process.TotalProcessorTime - cpu).TotalMilliseconds;
                cpu = process.TotalProcessorTime;
                if (Ui.Busy || m_Server.InFlight > 0 || m_Http.InFlight > 0 || lines.Count > 0 || Ui.LastActivity != last || used > 2 || ThreadPool.PendingWorkItemCount > 0)
                {
                    quiet = Ui.Now;
                    last = Ui.LastActivity;
                }
                if (Ui.Now - start > 20000)
                {
                    m_Busy = "! still busy after 20 s";
                    return;
                }
            }
        }

        List<string> TakeServerLog()
        {
            lock (m_ServerLog)
            {
                var lines = m_ServerLog.ToList();
                m_ServerLog.Clear();
                return lines;
            }
        }

        public void Dispose()
        {
            Ui.Stop();
            m_Http.Dispose();
            m_Server.Dispose();
        }
    }
}
