/*
 * Shows a non-cancelable account alert inside its own activity, which keeps no history. Pressing
 * OK hides the dialog, finishes this activity and restarts the login flow on the UI provider's
 * current context. Failures during setup are written to the console and then rethrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using DorleNex.Shared.Providers;


namespace WelteFen.Implementation.Helpers
{
    [Activity(Label = "Account Alert", NoHistory = true)]
    public class AlertActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                var builder = new Android.App.AlertDialog.Builder(this);
                var alert = builder.Create();
                alert.SetTitle("Account Alert");
                alert.SetMessage("Your account is not associated with any Northwind organisation, please contact Northwind support.");
                alert.SetCancelable(false);
                alert.SetButton("OK", (s, ev) =>
                {
                    alert.Hide();
                    Finish();
                    ((AMFLoginActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext)
                        .LoginAsync(true);
                });
                alert.Show();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }
    }
}
