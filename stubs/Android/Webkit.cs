// Stand-in for Mono.Android's Android.Webkit: a WebView that loads the app's assets and http pages (no JavaScript engine) (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1, HostLookup = -2, Connect = -6, Io = -7, Timeout = -8, RedirectLoop = -9, UnsupportedScheme = -10, BadUrl = -12, FileNotFound = -14,
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings : Java.Lang.Object
    {
        public enum RenderPriority { Normal, High, Low }

        public bool JavaScriptEnabled { get; set; }

        public void SetRenderPriority(RenderPriority priority) { }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Empty in this stub, so the load it would cancel goes on as before, unlike Android, where
        /// it cancels the load that met the certificate error.
        /// </summary>
        public void Cancel() { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageFinished(WebView view, string url) { }
        [Obsolete("deprecated")]
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) => handler.Cancel();
    }

    public class WebView : View
    {
        readonly List<string> m_History = new List<string>();
        WebViewClient m_Client = new WebViewClient();
        int m_Load;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        internal string PageText { get; private set; }

        /// <summary>
        /// Does nothing in this stub, unlike Android, where it turns on remote debugging of the
        /// page's contents.
        /// </summary>
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) => m_Client = client ?? new WebViewClient();

        // Nothing is cached: every load fetches the page.
        public void ClearCache(bool includeDiskFiles) { }

        public void StopLoading() => m_Load++;

        public bool CanGoBack() => m_History.Count > 1;

        public void GoBack()
        {
            if (!CanGoBack())
                return;
            m_History.RemoveAt(m_History.Count - 1);
            Load(m_History[m_History.Count - 1], false);
        }

        public void LoadUrl(string url)
        {
            if (url == null)
                return;
            // A javascript: URL only records the script for the screen, and the page is neither
            // run nor changed, unlike Android, which runs the script in the current page.
            if (url.StartsWith("javascript:"))
                Host.Event("js: " + url.Substring(11));
            else
                Load(url, true);
        }

        // There is no JavaScript engine: the script is recorded for the screen.
        public void EvaluateJavascript(string script, IValueCallback resultCallback) =>
            Host.Event("js: " + (script.StartsWith("javascript:") ? script.Substring(11) : script));

        // A navigation the page makes itself: the client may take it over first.
        internal void Navigate(string url)
        {
            if (!m_Client.ShouldOverrideUrlLoading(this, url))
                Load(url, true);
        }

        void Load(string url, bool addToHistory)
        {
            var load = ++m_Load;
            Url = url;
            PageText = "";
            if (addToHistory)
                m_History.Add(url);
            Ui.Background(() => Fetch(url), page =>
            {
                if (load != m_Load)
                    return;
                if (page.AppUrl != null)
                {
                    if (!m_Client.ShouldOverrideUrlLoading(this, page.AppUrl))
                        m_Client.OnReceivedError(this, ClientError.UnsupportedScheme, "net::ERR_UNKNOWN_URL_SCHEME", page.AppUrl);
                    return;
                }
                PageText = page.Text;
                if (page.Error != null)
                {
                    m_Client.OnReceivedError(this, page.Code, page.Error, url);
                    return;
                }
                Url = page.Url;
                m_Client.OnPageFinished(this, Url);
            });
        }

        static async Task<Page> Fetch(string url)
        {
            if (url.StartsWith("file:///android_asset/"))
            {
                using (var stream = Package.Asset(url.Substring(22).Split('?', '#')[0]))
                    return stream == null
                        ? new Page { Url = url, Code = ClientError.FileNotFound, Error = "net::ERR_FILE_NOT_FOUND" }
                        : new Page { Url = url, Html = await new StreamReader(stream).ReadToEndAsync() };
            }
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                return await Web.Fetch(url, CookieManager.Instance.Jar, null);
            // about:blank, data: URLs and file: URLs outside android_asset all end here as an
            // unknown scheme, whereas Android's WebView loads them.
            return new Page { Url = url, Code = ClientError.UnsupportedScheme, Error = "net::ERR_UNKNOWN_URL_SCHEME" };
        }
    }

    // The WebViews' cookie store (in memory).
    public class CookieManager : Java.Lang.Object
    {
        CookieContainer m_Jar = new CookieContainer();
        bool m_Accept = true;

        public static CookieManager Instance { get; } = new CookieManager();

        internal CookieContainer Jar => m_Accept ? m_Jar : null;

        public void SetAcceptCookie(bool accept) => m_Accept = accept;
        /// <summary>
        /// Does nothing here because the cookies live only in memory, unlike Android, which writes
        /// them to persistent storage.
        /// </summary>
        public void Flush() { }
        public void RemoveAllCookie() => m_Jar = new CookieContainer();
    }

    public class CookieSyncManager : Java.Lang.Object
    {
        static readonly CookieSyncManager s_Instance = new CookieSyncManager();

        public static CookieSyncManager CreateInstance(Context context) => s_Instance;

        /// <summary>
        /// Does nothing in this stub, unlike Android, where it copies the cookies from memory to
        /// storage.
        /// </summary>
        public void Sync() { }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these extensions are known, so any other extension gives null here, where Android's
        /// map knows many more types.
        /// </summary>
        static readonly Dictionary<string, string> s_Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["txt"] = "text/plain", ["htm"] = "text/html", ["html"] = "text/html", ["csv"] = "text/comma-separated-values", ["xml"] = "text/xml",
            ["json"] = "application/json", ["pdf"] = "application/pdf", ["zip"] = "application/zip", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg",
            ["png"] = "image/png", ["gif"] = "image/gif", ["mp3"] = "audio/mpeg", ["wav"] = "audio/x-wav", ["mp4"] = "video/mp4",
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        // The extension of the URL's last path segment, when that segment has only URL-safe characters; else "".
        public static string GetFileExtensionFromUrl(string url)
        {
            var path = (url ?? "").Split('#')[0].Split('?')[0];
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot >= 0 && Regex.IsMatch(name, @"^[a-zA-Z_0-9\.\-\(\)%]+$") ? name.Substring(dot + 1) : "";
        }

        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && s_Types.TryGetValue(extension, out var type) ? type : null;
    }
}

namespace AndroidHost
{
    internal sealed class Page
    {
        public string Url, Html, Error, AppUrl, ContentType;
        public int Length;
        public Android.Webkit.ClientError Code;

        public string Text => Error ?? (Html != null ? Web.Text(Html) : $"({ContentType}, {Length} bytes)");
    }

    internal static class Web
    {
        // GET (or POST a form) with a cookie jar; follows http redirects, and stops at a redirect to another scheme (AppUrl).
        internal static async Task<Page> Fetch(string url, CookieContainer cookies, HttpContent form)
        {
            if (!Plugin.DeviceState.Online)
                return new Page { Url = url, Code = Android.Webkit.ClientError.HostLookup, Error = "net::ERR_INTERNET_DISCONNECTED" };
            var handler = new HttpClientHandler { AllowAutoRedirect = false, UseCookies = cookies != null, CookieContainer = cookies ?? new CookieContainer() };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(15) })
            {
                for (var hop = 0; hop < 10; hop++)
                {
                    HttpResponseMessage response;
                    try
                    {
                        response = await client.SendAsync(new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form });
                    }
                    catch (TaskCanceledException)
                    {
                        return new Page { Url = url, Code = Android.Webkit.ClientError.Timeout, Error = "net::ERR_TIMED_OUT" };
                    }
                    catch (HttpRequestException)
                    {
                        return new Page { Url = url, Code = Android.Webkit.ClientError.Connect, Error = "net::ERR_CONNECTION_REFUSED" };
                    }
                    catch (Exception)
                    {
                        return new Page { Url = url, Code = Android.Webkit.ClientError.BadUrl, Error = "net::ERR_INVALID_URL" };
                    }
                    var location = response.Headers.Location;
                    var status = (int)response.StatusCode;
                    if (status / 100 == 3 && location != null)
                    {
                        var next = location.IsAbsoluteUri ? location.OriginalString : new Uri(new Uri(url), location).AbsoluteUri;
                        if (!next.StartsWith("http://") && !next.StartsWith("https://"))
                            return new Page { Url = url, AppUrl = next };
                        if (status != 307 && status != 308)
                            form = null;
                        url = next;
                        continue;
                    }
                    var type = response.Content.Headers.ContentType?.MediaType ?? "";
                    var bytes = await response.Content.ReadAsByteArrayAsync();
                    var text = type.StartsWith("text/") || type.Contains("html") || type.Contains("json");
                    return new Page { Url = url, ContentType = type, Length = bytes.Length, Html = text ? Encoding.UTF8.GetString(bytes) : null };
                }
            }
            return new Page { Url = url, Code = Android.Webkit.ClientError.RedirectLoop, Error = "net::ERR_TOO_MANY_REDIRECTS" };
        }

        // A page's visible text: scripts and styles dropped, tags stripped, entities decoded, white space collapsed.
        internal static string Text(string html)
        {
            var text = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
            return Regex.Replace(text, @"\s+", " ").Trim();
        }
    }
}
