/*
 * Hosts a Xamarin.Forms page inside a native activity. OnCreate initialises Forms and maps once
 * per process, registers the activity as the UI provider's current context, restores the page
 * named by the "formid" extra and wraps it in a NavigationPage. The action bar shows the page
 * title with an Up button that finishes the activity, and OnResume registers the activity as
 * current context again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Logging;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.Providers;

namespace WelteFen.UI.Activities.Core
{
    /// <summary>
    /// Minimal Forms application that only holds the restored page; OnStart adds nothing to the
    /// base behaviour.
    /// </summary>
    class App : Xamarin.Forms.Application
    {
        public App()
        {
        }

        protected override void OnStart()
        {
            base.OnStart();
        }
    }

    [Activity(Label = "FormActivity",  
        Theme = "@style/AccessThemeBar",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = (ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.Orientation))]
    public class AMFFormActivity : FormsApplicationActivity
    {
        /// <summary>
        /// Returning false keeps the options menu from being shown.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return false;
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // Init runs only once per process; later form activities reuse the existing Forms
                // and maps setup.
                if (!Forms.IsInitialized)
                    Forms.Init(this, bundle);

                if (!FormsMaps.IsInitialized)
                    FormsMaps.Init(this, bundle);

                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnCreate() : Start", LogLevel.Debug);

                // Set before RestoreForm, so providers used while the page is built see this
                // activity.
                AMFApp.Container.Get<IUIProvider>().CurrentContext = this;

                string formid = this.Intent.GetStringExtra("formid");
                Xamarin.Forms.Page page = AMFApp.Container.Get<IUIProvider>().RestoreForm(formid);

                LoadApplication(new App() { MainPage = new NavigationPage(page) });

                // Create an action bar button in the style of the standard Back button
                ActionBar actionBar = this.ActionBar;
                actionBar.Title = page.Title;
                // The icon is made transparent so only the title and the Up arrow show.
                actionBar.SetIcon(Android.Resource.Color.Transparent);
                actionBar.SetDisplayHomeAsUpEnabled(true);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnCreate() : End", LogLevel.Debug);
            }
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            try
            {
                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnMenuItemSelected() : Start", LogLevel.Info);

                // Home is the Up arrow enabled in OnCreate; it closes only this activity.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    this.Finish();
                    return true;
                }

                return base.OnMenuItemSelected(featureId, item);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnMenuItemSelected() : End", LogLevel.Info);
            }
        }

        protected override void OnResume()
        {
            try
            {
                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnResume() : Start", LogLevel.Debug);

                base.OnResume();

                // Another activity may have become current while this one was paused, so it is set
                // again on return.
                AMFApp.Container.Get<IUIProvider>().CurrentContext = this;
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFFormActivity.OnResume() : End", LogLevel.Debug);
            }
        }
    }
}
