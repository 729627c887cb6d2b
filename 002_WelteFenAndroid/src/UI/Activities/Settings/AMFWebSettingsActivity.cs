/*
 * Shows a shared web view fragment in its own activity with an Up button. OnCreate reads the
 * instance key, URL, feature and title from the intent, then SetMainContent fetches or creates the
 * fragment for that key, detaches it from the navigation controller if it is the current view
 * there, points it at the URL and adds it to the container. Leaving through Up or Back calls
 * TearDown, which removes the fragment from this activity's fragment manager.
 */
using System;
using Android.App;
using Android.OS;
using WelteFen.UI.Fragments;
using DorleNex.Shared.Providers;
using Android.Views;

namespace WelteFen.UI.Activities.Settings
{
    [Activity(Label = "Web Settings")]
    public class AMFWebSettingsActivity : Activity
    {
        /// <summary>
        /// Fragment added by SetMainContent; TearDown removes it, so SetMainContent must have run
        /// first.
        /// </summary>
        Fragment m_Content;

        protected override void OnCreate(Bundle bundle)
        {
            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnCreate(Bundle bundle): Start", DorleNex.Shared.Logging.LogLevel.Info);

            try
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.activity_amf_webview);

                // Load variables from the intent extra
                string instance = this.Intent.GetStringExtra("instance");
                // A missing extra reads as null; the title is shown as given.
                string location = this.Intent.GetStringExtra("url");
                string feature = this.Intent.GetStringExtra("feature");
                string title = this.Intent.GetStringExtra("title");

                // Set up the action bar
                ActionBar actionBar = this.ActionBar;
                actionBar.Title = title;
                actionBar.SetDisplayHomeAsUpEnabled(true);

                SetMainContent(instance, title, location, feature);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnCreate(Bundle bundle): End", DorleNex.Shared.Logging.LogLevel.Info);
            }
        }

        /// <summary>
        /// Up removes the fragment before finishing; other items go to the base handler.
        /// </summary>
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnMenuItemSelected(int featureId, IMenuItem item): Start", DorleNex.Shared.Logging.LogLevel.Info);

            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    TearDown();
                    this.Finish();

                    return true;
                }

                return base.OnMenuItemSelected(featureId, item);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnMenuItemSelected(int featureId, IMenuItem item): End", DorleNex.Shared.Logging.LogLevel.Info);
            }
        }

        /// <summary>
        /// The base call finishes the activity; the fragment is removed afterwards.
        /// </summary>
        public override void OnBackPressed()
        {
            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnBackPressed(): Start", DorleNex.Shared.Logging.LogLevel.Info);

            base.OnBackPressed();

            TearDown();

            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.OnBackPressed(): End", DorleNex.Shared.Logging.LogLevel.Info);
        }

        /// <summary>
        /// FindOrCreate may return an existing fragment, so title and location are set on every
        /// call rather than only when the fragment is created.
        /// </summary>
        void SetMainContent(string instanceKey, string title, String url, String feature)
        {
            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.SetMainContent(string instanceKey, string title, String url, String feature): Start", DorleNex.Shared.Logging.LogLevel.Info);

            try
            {
                AMFWebViewFragment newContent = AMFApp.Container.Get<IUIProvider>().WebViews.FindOrCreate<AMFWebViewFragment>(instanceKey);

                // Clear old instance if it's the current one, we don't need to show it.
                if (AMFApp.Container.Get<IUIProvider>().NavController.GetCurrentView() == newContent)
                {
                    AMFApp.Container.Get<IUIProvider>().NavController.RemoveView(newContent);
                }

                // Stored so TearDown removes exactly this fragment.
                m_Content = newContent;
                newContent.Title = title;
                newContent.UpdateLocation(url, feature, instanceKey);

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                // Commit is asynchronous; the fragment attaches on a later pass of the main loop.
                transaction.Add(Resource.Id.amf_webview_container, newContent);
                transaction.Commit();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.SetMainContent(string instanceKey, string title, String url, String feature): End", DorleNex.Shared.Logging.LogLevel.Info);
            }
        }

        /// <summary>
        /// Removes the hosted fragment and runs pending transactions at once, so the removal is
        /// complete when TearDown returns rather than on a later pass.
        /// </summary>
        void TearDown()
        {
            IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.TearDown(): Start", DorleNex.Shared.Logging.LogLevel.Info);

            try
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Remove(m_Content);
                transaction.Commit();

                FragmentManager.ExecutePendingTransactions();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log("AMFWebSettingsActivity.TearDown(): End", DorleNex.Shared.Logging.LogLevel.Info);
            }
        }
    }
}
