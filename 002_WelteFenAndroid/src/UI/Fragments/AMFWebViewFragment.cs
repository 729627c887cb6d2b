/*
 * Hosts a WebView that first loads a bundled loader page and is then driven from native code by
 * evaluating JavaScript built by StandardFunctions.Javascript, for navigation, menu state, back
 * and resume. The inflated view is cached, so a second OnCreateView returns the same WebView and
 * loaded page. UpdateLocation records the target URL and either loads it directly, when the
 * WebView shows a file: URL, or asks the page's script to navigate. Each method writes Start and
 * End diagnostic entries, with End in a finally block so it is logged even when the body throws.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;

using DorleNex.Shared.Api;
using DorleNex.Shared.Constants;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Logging;
using WelteFen.Helpers;
using DorleNex.Shared.DTO.Enums;

namespace WelteFen.UI.Fragments
{
	public class AMFWebViewFragment : Fragment, WelteFen.Interfaces.IAMFFragment, IAMFWebContent, IAMFAndroidNativeForm
	{
		/// <summary>
		/// Assigned only in OnCreateView and null before it, which is why UpdateLocation,
		/// UpdateMenuState and OnDeviceResume check it first.
		/// </summary>
		WebView m_WebView;
		/// <summary>
		/// The last URL given to UpdateLocation, loaded directly when the WebView is on a file:
		/// page.
		/// </summary>
		private String m_EntryUrl = null;
		/// <summary>
		/// Cached root view; once set, OnCreateView returns it instead of inflating again.
		/// </summary>
		View m_MainView = null;

		public AMFWebViewFragment() : base()
		{
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ctor() : Start", LogLevel.Diagnostic);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ctor() : End", LogLevel.Diagnostic);
            }
		}

        /// <summary>
        /// Constructor that Xamarin.Android calls when it wraps an existing Java object through a
        /// JNI handle; it only logs.
        /// </summary>
        public AMFWebViewFragment(IntPtr Reference, Android.Runtime.JniHandleOwnership Owner) : base(Reference, Owner)
        {
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ctor(IntPtr Reference, JniHandleOwnership Owner) : Start", LogLevel.Diagnostic);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ctor(IntPtr Reference, JniHandleOwnership Owner) : End", LogLevel.Diagnostic);
            }
        }

		#region INTERFACE IAMFFragment
		public string Title { get; set; }
        /// <summary>
        /// No right button is supplied, so callers receive null.
        /// </summary>
        public Android.Views.View RightButton
        {
            get
            {
                return null;
            }
        }

        public string Identity { get; set; }
		#endregion

		#region PROPERTY webVw
		public WebView webVw
		{
			get
			{
				return m_WebView;
			}
		}
		#endregion

		#region PROPERTY URL
		public string URL
		{
			get
			{
				return m_EntryUrl;
			}
			// Only code in the same assembly can set this; UpdateLocation writes the field
			// directly.
			internal set
			{
				m_EntryUrl = value;
			}
		}
		#endregion

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnCreateView() : Start", LogLevel.Diagnostic);
            base.OnCreateView(inflater, container, savedInstanceState);
            try
			{ 
                // Returning the cached view keeps the WebView, its settings and its current page,
                // instead of reloading the loader page.
                if (m_MainView != null)
                {
                    return m_MainView;
                }

                m_MainView = inflater.Inflate(Resource.Layout.frgWebView, container, false);

                m_WebView = m_MainView.FindViewById<WebView>(Resource.Id.webView);

                // JavaScript must be on, because navigation, menu state, back and resume all go
                // through EvaluateJavascript.
                m_WebView.Settings.JavaScriptEnabled = true;
                m_WebView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);

                m_WebView.VerticalScrollBarEnabled = true;
                m_WebView.SetBackgroundColor(Android.Graphics.Color.Transparent);
                // Clears the cache, including disk files, before the first load, so a newly
                // inflated WebView starts without previously cached resources.
                m_WebView.ClearCache(true);
                // Page events go to AMFAndroidWebClient, which receives a reference to this
                // fragment.
                m_WebView.SetWebViewClient(new AMFAndroidWebClient(this));
                // The loader page comes from the app's asset folder, so the WebView starts on a
                // file: URL until something else is loaded.
                m_WebView.LoadUrl("file:///android_asset/loader.html");

                return m_MainView;
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnCreateView() : End", LogLevel.Diagnostic);
            }
		}

		/// <summary>
		/// Only logs; no menu action is performed.
		/// </summary>
		void ClickedRightMenuItem(object sender, PopupMenu.MenuItemClickEventArgs e)
		{
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClickedRightMenuItem() : Start", LogLevel.Diagnostic);
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClickedRightMenuItem() : End", LogLevel.Diagnostic);
            }
        }

		/// <summary>
		/// Only logs, like ClickedRightMenuItem.
		/// </summary>
		void ClickedLeftMenuItem(object sender, PopupMenu.MenuItemClickEventArgs e)
		{
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClickedLeftMenuItem() : Start", LogLevel.Diagnostic);
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClickedLeftMenuItem() : End", LogLevel.Diagnostic);
            }
        }

		public void UpdateLocation(string TargetUrl, string FunctionID, string InstanceID)
		{
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.UpdateLocation() : Start", LogLevel.Diagnostic);
            try
			{
                m_EntryUrl = TargetUrl;

                if (m_WebView != null)
                {
                    // Check if we have gone to the error page.
                    if (m_WebView.Url.StartsWith("file:"))
                    {
                        // The reload has to be the URL which was attempted to be visited
                        // originally.  Not the error url.
                        m_WebView.LoadUrl(m_EntryUrl);
                    }
                    else
                    {
                        m_WebView.EvaluateJavascript(
                            StandardFunctions.Javascript.NavigateTo(
                                TargetUrl,
                                FunctionID,
                                InstanceID
                            )
                        );
                    }
                }
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.UpdateLocation() : End", LogLevel.Diagnostic);
            }
        }

		/// <summary>
		/// Passes the menu visibility state to the page's script, and does nothing before the
		/// WebView exists.
		/// </summary>
		public void UpdateMenuState(MenuVisibility State)
		{
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.UpdateMenuState() : Start", LogLevel.Diagnostic);
            try
			{ 
				if (m_WebView != null)
				{
					m_WebView.EvaluateJavascript(StandardFunctions.Javascript.UpdateMenuState(State));
				}
			}
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.UpdateMenuState() : End", LogLevel.Diagnostic);
            }
		}

		/// <summary>
		/// The body is empty, so only the two log entries are written.
		/// </summary>
		public void ClearDown()
		{
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClearDown() : Start", LogLevel.Diagnostic);
            try
			{
			}
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.ClearDown() : End", LogLevel.Diagnostic);
            }

		}

		/// <summary>
		/// Back navigation is handed to the page's script rather than to the WebView's own history.
		/// </summary>
		public void GoBack()
		{
			try
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.GoBack() : Start", LogLevel.Diagnostic);
                m_WebView.EvaluateJavascript(StandardFunctions.Javascript.GoBack());
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.GoBack() : End", LogLevel.Diagnostic);
            }

		}

        /// <summary>
        /// Called from OnResume; tells the page's script that the app resumed, when a WebView
        /// exists.
        /// </summary>
        public void OnDeviceResume()
		{
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDeviceResume() : Start", LogLevel.Diagnostic);

                if (m_WebView != null)
                {
                    m_WebView.EvaluateJavascript(StandardFunctions.Javascript.OnResume());
                }
            }
			finally
			{
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDeviceResume() : End", LogLevel.Diagnostic);
            }
		}

        #region LIFE TIME EVENTS

        /// <summary>
        /// These lifecycle overrides only wrap the base call in Start and End log entries; OnResume
        /// also calls OnDeviceResume.
        /// </summary>
        public override void OnAttach(Context context)
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnAttach() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnAttach(context);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnAttach() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnDestroy()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDestroy() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnDestroy();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDestroy() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnDetach()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDetach() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnDetach();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDetach() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnDestroyView()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDestroyView() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnDestroyView();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnDestroyView() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnStart()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnStart() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnStart();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnStart() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnCreate() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnCreate(savedInstanceState);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnCreate() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnPause()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnPause() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnPause();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnPause() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnResume()
        {
            IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnResume() : Start", LogLevel.Diagnostic);
            try
            {
                base.OnResume();
                // Runs after base.OnResume, so the page hears about the resume only once the
                // fragment itself has resumed.
                OnDeviceResume();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnResume() : End", LogLevel.Diagnostic);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            try
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnSaveInstanceState() : Start", LogLevel.Diagnostic);
                base.OnSaveInstanceState(outState);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebViewFragment.OnSaveInstanceState() : End", LogLevel.Diagnostic);
            }
        }
        #endregion
    }
}
