using Android.App;
using Android.Content.PM;
using Android.OS;

namespace WelteFen.Implementation.Helpers
{
    /// <summary>
    /// This activity is used to intercept the call back sent by the identity provider
    /// and forward it to the app through the mediator.
    /// </summary>
    [Activity(Label = "Northwind Identity Authentication", NoHistory = true, LaunchMode = LaunchMode.SingleTop, ClearTaskOnLaunch = true ,Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "zalratia",
        DataHost = "io.identitymodel.native")]
    public class IdentityIntentInterceptorActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var url = Intent.DataString;
            // A sign-out callback also reopens the login screen, but the URL is still forwarded
            // below.
            if (url.Contains("zalratia://io.identitymodel.native/signout"))
            {
                StartActivity(typeof(AMFLoginActivity));
            }
            // Every callback URL, sign-in or sign-out, reaches whoever subscribed to the mediator.
            AMFApplication.Mediator.Send(url);
            // Closes this pass-through activity at once; it shows no UI.
            Finish();
        }

    }
}
