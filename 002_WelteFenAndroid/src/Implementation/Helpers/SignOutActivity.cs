using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Browser.CustomTabs;

using Android.Net;
using DorleNex.Shared.DTO;
using DorleNex.Shared.Providers;
using IdentityModel.OidcClient;

namespace WelteFen.Implementation.Helpers
{
    /// <summary>
    /// This activity is used to perform platform specific sign out logic, 
    /// chrome custom tabs are used to perform this sign out
    /// </summary>
    [Activity(Label = "Sign out", NoHistory = true, FinishOnTaskLaunch = true)]
    public class SignOutActivity : Activity
    {
        /// <summary>
        /// Signs out in a custom tab, then resets the authentication client.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The URL is read before Reset below.
            var url = IocContainer.Current.AuthenticationClient.GetSignOutUrl();
            // Same styling as ChromeCustomTabsWebView, but no session is bound, so this tab sends
            // no navigation events back.
            var builder = new CustomTabsIntent.Builder();
            builder
                     .SetToolbarColor(Color.Argb(255, 229, 23, 63))  //fix for Android 6 where Color.Rgb doesnt work due to Alpha channel
                     .SetShowTitle(false)
                     .SetStartAnimations(this, Resource.Animation.browser_enter_from_right, Resource.Animation.browser_exit_to_left)
                     .SetExitAnimations(this, Resource.Animation.browser_enter_from_left, Resource.Animation.browser_exit_to_right)
                     .EnableUrlBarHiding();
            var tab = builder.Build();

            // LaunchUrl only starts the tab, so Reset runs straight away, not after the sign-out
            // page loads.
            tab.LaunchUrl(this, Android.Net.Uri.Parse(url));
            IocContainer.Current.AuthenticationClient.Reset();
        }
    }
}
