/*
 * Implements the OIDC client's browser abstraction with Chrome Custom Tabs. InvokeAsync opens the
 * start URL in a tab and returns a task that completes when a redirect message arrives through the
 * application's shared mediator. The callback then unsubscribes itself, flags the login activity
 * as signing in, closes the tab and completes with a success result carrying the raw response.
 * Cancelling the token instead unsubscribes and cancels the task. A call counter kept on the
 * instance decides how CloseTab brings the app back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using AndroidX.Browser.CustomTabs;
using Android.Net;
using IdentityModel.OidcClient.Browser;
using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Xamarin.Forms;
using WelteFen.Helpers;

namespace WelteFen.Implementation.Helpers
{
    public abstract class ChromeCustomTab: IBrowser
    {
        public abstract void CloseTab();
        public abstract Task<BrowserResult> InvokeAsync(BrowserOptions options,CancellationToken cancellationToken = default(CancellationToken));
    }

    public class ChromeCustomTabsWebView : ChromeCustomTab
    {
        public Activity _context { get; }
        public CustomTabsActivityManager _customTabs;
        public CustomTabsIntent customTabsIntent;

        /// <summary>
        /// Incremented once per InvokeAsync and reset by CloseTab only when it equals 2.
        /// </summary>
        private int count = 0;
        public ChromeCustomTabsWebView(Activity context)
        {
            _context = context;

        }
        public override Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrWhiteSpace(options.StartUrl)) throw new ArgumentException("Missing StartUrl", nameof(options));
            if (string.IsNullOrWhiteSpace(options.EndUrl)) throw new ArgumentException("Missing EndUrl", nameof(options));

            var tcs = new TaskCompletionSource<BrowserResult>();

            _customTabs = new CustomTabsActivityManager(_context);
            _customTabs.NavigationEvent += (evt, extras) =>
            {
                Log.Debug("EvoMobile", "Navigation:" + evt.ToString());
            };

            var builder = new CustomTabsIntent.Builder(_customTabs.Session)
                .SetToolbarColor(Android.Graphics.Color.Argb(255, 229, 23, 63)) //fix for Android 6 where Color.Rgb doesnt work due to Alpha channel
                .SetShowTitle(false)
                .SetStartAnimations(_context, Resource.Animation.browser_enter_from_right, Resource.Animation.browser_exit_to_left)
                .SetExitAnimations(_context, Resource.Animation.browser_enter_from_left, Resource.Animation.browser_exit_to_right)
                .EnableUrlBarHiding();

            customTabsIntent = builder.Build();
            count++;
            // Declared as null first so the lambda can refer to itself and remove its own
            // subscription after the first message.
            ActivityMediator.MessageReceivedEventHandler callback = null;
            callback = new ActivityMediator.MessageReceivedEventHandler((response) =>
            {
                AMFApplication.Mediator.ActivityMessageReceived -= callback;
                if (_context is AMFLoginActivity)
                    (_context as AMFLoginActivity).IsSigningIn = true;
                CloseTab();
                tcs.SetResult(new BrowserResult
                {
                   Response = response,
                   ResultType =  BrowserResultType.Success
                });
            });
            AMFApplication.Mediator.ActivityMessageReceived += callback;
            cancellationToken.Register(() =>
            {
                AMFApplication.Mediator.ActivityMessageReceived -= callback;
                tcs.TrySetCanceled();
            });
            customTabsIntent.LaunchUrl(_context, Android.Net.Uri.Parse(options.StartUrl));

            return tcs.Task;
        }
        public override void CloseTab()
        {
            // On the second call the counter resets and the tab intent is marked no-history; on
            // any other count the login activity is started again to bring the app forward. Both
            // paths make the host activity visible.
            if (count == 2)
            {
                count = 0;
                customTabsIntent.Intent.AddFlags(ActivityFlags.NoHistory);
                _context.SetVisible(true);
            }
            else
            {
                _context.SetVisible(true);
                _context.StartActivity(typeof(AMFLoginActivity));

            }
        }
    }
}
