// Stand-in for AndroidX.Browser's Custom Tabs: a plain browser screen that fetches pages, submits forms and hands app links to the system (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidHost;

namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsSession : Java.Lang.Object
    {
    }

    // Never bound to a browser service here: no session and no navigation events.
    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public CustomTabsActivityManager(Activity parentActivity) { }

        public delegate void NavigationEventDelegate(int navigationEvent, Bundle extras);

        public event NavigationEventDelegate NavigationEvent;

        public CustomTabsSession Session => null;
    }

    public class CustomTabsIntent : Java.Lang.Object
    {
        internal CustomTabsIntent() { }

        public Intent Intent { get; } = new Intent(Intent.ActionView);

        /// <summary>
        /// Starts the stub's own browser screen inside the app through Tasks.Start, unlike Android,
        /// where the URL opens in a Custom Tab of the installed browser.
        /// </summary>
        public void LaunchUrl(Context context, Android.Net.Uri url)
        {
            Intent.SetData(url);
            Intent.Component = typeof(BrowserActivity);
            Tasks.Start(Intent);
        }

        // Colours, titles and animations do not show on the text screen.
        public class Builder : Java.Lang.Object
        {
            public Builder() { }
            public Builder(CustomTabsSession session) { }

            public Builder SetToolbarColor(int color) => this;
            public Builder SetShowTitle(bool showTitle) => this;
            public Builder SetStartAnimations(Context context, int enterResId, int exitResId) => this;
            public Builder SetExitAnimations(Context context, int enterResId, int exitResId) => this;
            public Builder EnableUrlBarHiding() => this;
            public CustomTabsIntent Build() => new CustomTabsIntent();
        }
    }
}

namespace AndroidHost
{
    // The browser app's screen, on top of the app's activities.
    internal sealed class BrowserActivity : Activity
    {
        static readonly CookieContainer s_Cookies = new CookieContainer();
        readonly List<string> m_History = new List<string>();
        int m_Load;

        internal string Url { get; private set; }
        internal string Text { get; private set; }
        internal Form Form { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            Go(Intent.DataString, null, true);
        }

        public override void OnBackPressed()
        {
            if (m_History.Count < 2)
            {
                Finish();
                return;
            }
            m_History.RemoveAt(m_History.Count - 1);
            Go(m_History[m_History.Count - 1], null, false);
        }

        // Fills the page's form (the given values over its own, hidden ones included) and submits it.
        internal void Submit(IDictionary<string, string> values)
        {
            if (Form == null)
                throw new InvalidOperationException("the page has no form");
            var unknown = values.Keys.FirstOrDefault(k => Form.Fields.All(f => f.Name != k));
            if (unknown != null)
                throw new InvalidOperationException("the form has no field " + unknown);
            var fields = Form.Fields.Select(f => new KeyValuePair<string, string>(f.Name, values.TryGetValue(f.Name, out var v) ? v : f.Value)).ToList();
            if (Form.Method == "post")
                Go(Form.Action, new FormUrlEncodedContent(fields), true);
            else
                Go(Form.Action.Split('?')[0] + "?" + new FormUrlEncodedContent(fields).ReadAsStringAsync().Result, null, true);
        }

        void Go(string url, HttpContent form, bool addToHistory)
        {
            var load = ++m_Load;
            Url = url;
            Text = "(loading)";
            Form = null;
            Ui.Background(() => Web.Fetch(url, s_Cookies, form), page =>
            {
                if (load != m_Load || State == Stage.Destroyed)
                    return;
                if (page.AppUrl != null)
                {
                    // A link into an app: the system delivers it as a VIEW intent, and the browser closes.
                    Text = "(opened " + page.AppUrl + ")";
                    Tasks.Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(page.AppUrl)).AddCategory(Intent.CategoryBrowsable));
                    Finish();
                    return;
                }
                Url = page.Url;
                Text = page.Text;
                Form = page.Html == null ? null : Form.Parse(page.Html, page.Url);
                if (addToHistory)
                    m_History.Add(page.Url);
            });
        }
    }

    internal sealed class Form
    {
        internal string Method, Action;
        internal List<(string Name, string Value, string Type)> Fields;

        // The page's first <form>: its method, action (made absolute) and inputs.
        internal static Form Parse(string html, string pageUrl)
        {
            var match = Regex.Match(html, @"<form\b([^>]*)>(.*?)</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!match.Success)
                return null;
            var form = Attributes(match.Groups[1].Value);
            var fields = Regex.Matches(match.Groups[2].Value, @"<input\b([^>]*)>", RegexOptions.IgnoreCase).Cast<Match>()
                .Select(m => Attributes(m.Groups[1].Value))
                .Where(a => a.ContainsKey("name") && (!(a.TryGetValue("type", out var t) && (t == "checkbox" || t == "radio")) || a.ContainsKey("checked")))
                .Select(a => (a["name"], a.TryGetValue("value", out var v) ? v : "", a.TryGetValue("type", out var t) ? t.ToLowerInvariant() : "text"))
                .ToList();
            return new Form
            {
                Method = (form.TryGetValue("method", out var method) ? method : "get").ToLowerInvariant(),
                Action = new Uri(new Uri(pageUrl), form.TryGetValue("action", out var action) && action != "" ? action : pageUrl).AbsoluteUri,
                Fields = fields,
            };
        }

        static Dictionary<string, string> Attributes(string text) =>
            Regex.Matches(text, @"([\w:-]+)(?:\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+))?").Cast<Match>()
                .GroupBy(m => m.Groups[1].Value.ToLowerInvariant())
                .ToDictionary(g => g.Key, g => WebUtility.HtmlDecode(g.First().Groups[2].Value.Trim('"', '\'')));

        internal string Describe() =>
            $"form: {Method.ToUpperInvariant()} {Action} fields: " + string.Join(", ", Fields.Select(f =>
                f.Type == "hidden" ? f.Name + " (hidden)" : f.Type == "password" ? f.Name + "=" + new string('*', f.Value.Length) : f.Name + "=" + f.Value));
    }
}
