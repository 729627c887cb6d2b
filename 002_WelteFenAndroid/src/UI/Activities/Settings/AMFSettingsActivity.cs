/*
 * Shows the settings layout in a portrait-only activity whose action bar Up button closes the
 * screen. OnCreate sets up the action bar and the layout, and OnMenuItemSelected then handles the
 * Up press. Both methods log verbose markers through the shared log provider.
 */
#region

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Logging;
using System;

#endregion

namespace WelteFen.UI.Activities.Settings
{
    /// <summary>
    /// Listing orientation, keyboard and screen size changes keeps the system from recreating the
    /// activity on those changes, so OnCreate runs once per launch.
    /// </summary>
    [Activity(Label = "Settings", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class AMFSettingsActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            IocContainer.Current.LogProvider.Log($@"AMFSettingsActivity.OnCreate(Bundle bundle): Start", LogLevel.VERBOSE);

            try
            {

                // The base call has to run before ActionBar or SetContentView is used.
                base.OnCreate(bundle);

                // Shows the Up arrow, whose press arrives in OnMenuItemSelected as the
                // Android.Resource.Id.Home item.
                ActionBar.SetDisplayHomeAsUpEnabled(true);
                
                // Set our view from the "main" layout resource
                SetContentView(Resource.Layout.AMFLayout_Activity_Settings);
            }
            catch(Exception)
            {
                IocContainer.Current.LogProvider.Log($@"AMFSettingsActivity.OnCreate(Bundle bundle): End", LogLevel.VERBOSE);
            }
        }



        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            DorleNex.Shared.Providers.IocContainer.Current.LogProvider.Log($@"AMFSettingsActivity.OnMenuItemSelected(int featureId, IMenuItem item): Start", LogLevel.VERBOSE);

            try
            {
                if(item.ItemId == Android.Resource.Id.Home)
                {
                    // Finishing removes this activity from the back stack, and returning true
                    // marks the item as handled.
                    Finish();
                    return true;
                }
                else
                {
                    return base.OnMenuItemSelected(featureId, item);
                }
            } finally
            {
                // The finally block writes the end marker on both return paths.
                DorleNex.Shared.Providers.IocContainer.Current.LogProvider.Log($@"AMFSettingsActivity.OnMenuItemSelected(int featureId, IMenuItem item): End", LogLevel.VERBOSE);
            }
        }
    }
}
