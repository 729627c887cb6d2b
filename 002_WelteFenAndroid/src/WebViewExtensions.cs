/*
 * Runs a script in a WebView, adding the "javascript:" prefix when it is absent, through
 * EvaluateJavascript on KitKat and later or by loading it as a URL before that.
 */
using Android.OS;
using Android.Webkit;

public static class WebViewExtensions
{
    public static void EvaluateJavascript(this WebView view, string javascript) 
    {
        if (!javascript.Contains("javascript:"))
        {
            javascript = $"javascript:{javascript}";
        }

        if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
        {
            view.EvaluateJavascript(javascript, null);
        }
        else
        {
            view.LoadUrl(javascript);
        }
    }
}
