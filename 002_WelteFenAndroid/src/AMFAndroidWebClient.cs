using System;
using System.Reflection;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;
using Android.App;
using Android.Widget;
using Android.Webkit;
using Android.OS;
using WelteFen.UI.Fragments;
using DorleNex.Shared.ViewModels.Core;
using DorleNex.Shared.Interfaces.UI;
using Android.Net.Http;
using DorleNex.Shared.Api;
using WelteFen.Helpers;
using Android.Content;

namespace WelteFen
{
	/// <summary>
	/// Class responsible for handling the urls loaded in the webview.
	/// </summary>
	public class AMFAndroidWebClient : WebViewClient, IAMFFunctionDelegate, IAMFWebNavigationHandler
	{
		/// <summary>
		/// Set only in ShouldOverrideUrlLoading. DidCompleteFunction, ClearCache and
		/// ShowNetworkErrorPage all use it, so a URL must first pass through this client.
		/// </summary>
		WebView m_View;
		readonly AMFWebViewFragment m_WebViewFragment;

		/// <summary>
		/// Initializes a new instance of the <see cref="WelteFen.AMFAndroidWebClient"/> class.
		/// </summary>
		/// <param name="webViewFragment">The container Web view fragment.</param>
		public AMFAndroidWebClient(AMFWebViewFragment webViewFragment)
		{
			m_WebViewFragment = webViewFragment;
		}

		/// <summary>
		/// Ensures all load requests are handled by the client.
		/// </summary>
		/// <returns><c>true</c>, if url should be overridden, <c>false</c> otherwise.</returns>
		/// <param name="view">The host webview .</param>
		/// <param name="url">The url to load.</param>
		public override bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			m_View = view;

			// The error page's reload link retries the fragment's last URL instead of navigating
			// to the link itself.
			if (url.StartsWith("amserror:reload"))
			{
				view.LoadUrl(m_WebViewFragment.URL);
				return true;
			}

			return ConfigHelper.ApiProcessor.CheckAndHandleRequest(this, url);
		}

		/// <summary>
		/// Any certificate error cancels the load. No path here lets the page proceed.
		/// </summary>
		public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
		{
			handler.Cancel();
		}

		/// <summary>
		/// Ensures JavaScript AMF functions are set on the page and the harness version is updated.
		/// </summary>
		/// <param name="view">The host webview.</param>
		/// <param name="url">The url of the loaded resource.</param>
		public override void OnPageFinished(WebView view, string url)
		{
			base.OnPageFinished(view, url);

			// Built-in file pages act as the loader. A plain load moves straight on to the
			// fragment URL, and the "?failed" variant shows the error state instead.
			if (url.StartsWith("file:"))
			{
				// this is a built in page in the app, it could be the loader page
				if (url.Contains("?failed"))
				{
					view.EvaluateJavascript(StandardFunctions.Javascript.SetStatus("Network Error"));
					view.EvaluateJavascript(StandardFunctions.Javascript.SetImageVisibility(true));
				}
				else
				{
					view.LoadUrl(m_WebViewFragment.URL);
				}
			}

			// Runs for every finished page, including the loader page itself.
			view.EvaluateJavascript(StandardFunctions.Javascript.EnableHarness());
			view.EvaluateJavascript(StandardFunctions.Javascript.UpdateHarnessVersion(Assembly.GetExecutingAssembly().GetName().Version));
		}

		[Obsolete]
		public override void OnReceivedError(Android.Webkit.WebView view, ClientError errorCode, string description, string failingUrl)
		{
			base.OnReceivedError(view, errorCode, description, failingUrl);
			
			// Loading the loader with "?failed" sends OnPageFinished into its network-error
			// branch.
			view.StopLoading();
			view.LoadUrl("file:///android_asset/loader.html?failed");
		}

		/// <summary>
		/// Results can arrive off the UI thread. The toast and the script call both need the UI
		/// thread.
		/// </summary>
		public void DidCompleteFunction(ActionResult result)
		{
			((Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext).RunOnUiThread(() =>
			{
				if (result.ErrorID != ErrorCode.NoError)
				{
					Toast.MakeText((Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext, result.ErrorMessage, ToastLength.Long).Show();
				}

				m_View.EvaluateJavascript(result.JSFunctionCall);
			});
		}

		public void NavigationInProgress(string URL, string FunctionID, string InstanceID)
		{

		}

		public void NavigationCompleted(string URL, string FunctionID, string InstanceID)
		{
		   
		}

		public void NavigationCancelled(string URL, string FunctionID, string InstanceID)
		{

		}

		public string ClearCache()
		{
			m_View.ClearCache(true);

			string url = m_View.Url;
			// A URL without a ticket is rebuilt as an entry URL, so the returned address can be
			// reloaded.
			if (url.Contains("__ticket") == false)
			{
				url = SharedMenuViewModel.BuildEntryUrl(url);
			}

			return url;
		}

		public void ShowNetworkErrorPage(string Message, string URL)
		{
			// Stored so that the error page's reload link retries this URL.
			m_WebViewFragment.URL = URL;
			m_View.StopLoading();
			m_View.LoadUrl("file:///android_asset/loader.html?failed");
		}
	}
}
