using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WelteFen.Implementation.Helpers;
using Android.OS;
using Android.Webkit;
using Android.Util;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;

namespace WelteFen
{

	/// <summary>
	/// The app Application object
	/// </summary>
	[Application]
	public class AMFApplication : global::Android.App.Application
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WelteFen.AMFApplication"/> class.
		/// </summary>
		/// <param name="handle">Handle.</param>
		/// <param name="transfer">Transfer.</param>
		public AMFApplication(IntPtr handle, JniHandleOwnership transfer)
		  : base(handle, transfer)
		{
	    }


		/// <summary>
		/// Called by the system when the application is first loaded.  This is called before any
		/// Activity is created.
		/// </summary>
		public override void OnCreate()
		{
			try 
			{
				// App Center starts before anything else, so failures later in start-up can be
				// reported.
				AppCenter.Start("<appcenter-app-secret>", typeof(Analytics), typeof(Crashes));
				Log.Debug("EvoMobile", "AMFApplication.OnCreate() : Start");
				base.OnCreate();

				if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
				{
					// Remote WebView debugging is on only in debuggable builds.
					WebView.SetWebContentsDebuggingEnabled((ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) != 0);
					if (Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
					{
						CookieManager.Instance.Flush();
					}
				}
				else
				{
					// Before KitKat, cookie syncing needs a CookieSyncManager instance created up
					// front.
					CookieSyncManager.CreateInstance(this);
				}

				CookieManager.Instance.SetAcceptCookie(true);
			}
			finally {
				// The end marker is logged even when start-up throws.
				Log.Debug("EvoMobile", "AMFApplication.OnCreate() : End");
			}
		}

		/// <summary>
		/// A single mediator shared by all activities for the life of the process.
		/// </summary>
		public static ActivityMediator Mediator
		{
			get;
		} = new ActivityMediator();
	}
}
