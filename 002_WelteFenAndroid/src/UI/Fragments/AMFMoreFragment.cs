/*
 * Shows the app's "more" menu in an Android list fragment, and also acts as the menu controller
 * that other code drives through IAMFMenuController. OnActivityCreated builds a MenuViewModel once
 * a user is signed in, styles the list, and hooks pull-to-refresh and the model's MenuUpdated and
 * BadgesUpdated events before awaiting a first refresh. Those handlers post their work to the
 * view's UI queue, where they re-select the user's last item path and make the adapter redraw.
 * Taps and outside calls go through the private SelectItem, which finds the item's section and
 * hands the choice to the view model. OnDestroy removes the resource handler and resets the shared
 * web views.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.Res;

using Android.Webkit;
using Microsoft.AppCenter.Crashes;
using AndroidX.Browser.CustomTabs;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Extensions;
using DorleNex.Shared.ViewModels.Menu;
using DorleNex.Shared.UI;
using DorleNex.Shared.Security;
using DorleNex.Shared.Resources;
using DorleNex.Shared.Models;
using PullToRefresharp.Android.Views;
using DorleNex.Shared.Interfaces.Menu;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.SharedUI.Models;
using DorleNex.Shared.DTO.Information;

namespace WelteFen.UI.Fragments
{
    public class AMFMoreFragment : ListFragment, IAMFMenuController
    {
        private bool m_Invalidated = true;
        /// <summary>
        /// Setting true detaches both view-model handlers, so later menu or badge changes no longer
        /// redraw this list. Setting false only stores the flag and does not re-attach them. Either
        /// way ViewModel must already exist, and it is only created in OnActivityCreated.
        /// </summary>
        public bool Invalidated
        {
            get { return m_Invalidated; }
            set
            {
                m_Invalidated = value;
                if (value)
                {
                    ViewModel.MenuUpdated -= new EventHandler(MenuUpdated);
                    ViewModel.BadgesUpdated -= new EventHandler(HandleBadgesUpdated);
                }
            }
        }

        /// <summary>
        /// Set only when the ListView implements the pull-to-refresh interface, and cleared in
        /// CleanUp, so every posted callback checks it for null.
        /// </summary>
        private IPullToRefresharpView m_PullToRefreshView;
        private MenuViewModel m_ViewModel;
        /// <summary>
        /// Keeps the exact lambda that was subscribed, so CleanUp can unsubscribe the same delegate
        /// instance.
        /// </summary>
        private ResourcesUpdatedDelegete m_ResourcesUpdated;
        public MenuViewModel ViewModel
        {
            get
            {
                return m_ViewModel;
            }
        }

        /// <summary>
        /// Null until OnActivityCreated assigns the adapter, or when the list holds an adapter of
        /// another type.
        /// </summary>
        private AMFMoreListAdapter Adapter
        {
            get { return ListAdapter as AMFMoreListAdapter; }
        }

        public AMFMoreFragment()
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + ".ctor() : Start");
            try
            {
                // The subscription is made at construction, before any view exists; View?.Post
                // drops the redraw while there is no view.
                ResourceLocater.SharedInstance.OnResourcesUpdated += m_ResourcesUpdated = (sender) =>
                {
                    IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + ".ctor().OnResourcesUpdated : Start");
                    View?.Post(() =>
                    {
                        Adapter.NotifyDataSetChanged();
                    });
                    IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + ".ctor().OnResourcesUpdated : End");
                };
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + ".ctor() : End");
            }
        }

        /// <summary>
        /// Looks the item up in the UI provider's menu controller view model, not necessarily this
        /// fragment's own. It yields 0 when the controller or its view model is null, and -1 from
        /// IndexOf when the item is not in the list.
        /// </summary>
        public int GetPosition(AMFMenuItem item)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreListAdapter) + "." + nameof(GetPosition) + " : Start");
            try
            {
                return AMFApp.Container.Get<IUIProvider>().MenuController?.ViewModel?.MenuItems.IndexOf(item) ?? 0;
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreListAdapter) + "." + nameof(GetPosition) + " : End");
            }
        }

        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnActivityCreated) + "() : Start");
            try
            {
                base.OnActivityCreated(savedInstanceState);

                // With no signed-in user it returns early. ViewModel then stays null, no adapter
                // is set and no handlers are attached, so later calls that use ViewModel or
                // Adapter would fail.
                if (IocContainer.Current.SecurityControl.CurrentUser == null)
                {
                    return;
                }

                m_ViewModel = new MenuViewModel(AMFApp.Container.Get<ILogProvider>(), AMFApp.Container.Get<IServiceBus>(), AMFApp.Container.Get<IHistoryProvider>(), AMFMenuFlattenMode.Standard);

                View.FindViewById<TextView>(WelteFen.Resource.Id.more_list_title).Do(x => { x.Text = m_ViewModel.Title; });

                // On KitKat and later the divider's height becomes the DisplayBuffer dimension.
                // GetDimension returns pixels as a float and the cast truncates, so 24.6 becomes
                // 24.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                {
                    var divider = View.FindViewById<FrameLayout>(Resource.Id.divider);

                    divider.Do(x =>
                    {
                        var bufferHeight = (int)Resources.GetDimension(Resource.Dimension.DisplayBuffer);
                        var layoutParameters = x.LayoutParameters;
                        layoutParameters.Height = bufferHeight;
                        x.LayoutParameters = layoutParameters;
                    });
                }

                // The null check stops the refresh handler from being attached a second time if
                // the activity is created again for this same instance.
                if (m_PullToRefreshView == null && ListView is IPullToRefresharpView)
                {
                    m_PullToRefreshView = (IPullToRefresharpView)ListView;
                    m_PullToRefreshView.RefreshActivated += HandleRefreshActivated;
                }

                // The adapter is created before the events are subscribed, so handlers posted
                // later find it in place.
                ListAdapter = new AMFMoreListAdapter(Activity);

                var listView = ListView;

                listView.SetBackgroundResource(WelteFen.Resource.Color.more_list_background);
                listView.ChoiceMode = ChoiceMode.Single;
                listView.CacheColorHint = Color.Transparent;
                listView.LongClickable = true;

                // Subscribing before the first refresh means a MenuUpdated raised during
                // RefreshAsync is already handled.
                ViewModel.MenuUpdated += new EventHandler(MenuUpdated);
                ViewModel.BadgesUpdated += new EventHandler(HandleBadgesUpdated);

                // catch exceptions - we dont want the refresh to crash the app.
                try
                {
                    // UpdateMenu runs only when RefreshAsync completes without throwing. A failure
                    // shows a notifier and is reported to App Center with class and method
                    // attributes instead of escaping this async void method.
                    await ViewModel.RefreshAsync();
                    ViewModel.UpdateMenu();
                }
                catch (Exception ex)
                {
                    AMFApp.Container.Get<IUIProvider>().ShowErrorNotifier("Refresh Issue", "There was an error updating your badges. Please try again.");
                    var attributes = new Dictionary<string, string>();
                    attributes.Add("Class", "AMFMoreFragment");
                    attributes.Add("Method", "OnActivityCreated");
                    attributes.Add("AdditionalInfo", "Error when calling RefreshAsync() to obtain badge count");
                    Crashes.TrackError(ex, attributes);
                }

                // Attached only after the first refresh finishes, so taps made earlier are not
                // handled. The tapped row position indexes the menu controller's item list, which
                // must line up with the adapter's rows, and errors from SelectItem are not caught.
                listView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) => {
                    var item = AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.MenuItems[e.Position];

                    try
                    {
                        SelectItem(item, true);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                };
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnActivityCreated) + "() : End");
            }
        }

        public override void OnDestroy()
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnDestroy) + "() : Start");
            try
            {
                base.OnDestroy();

                // Runs after the base teardown; it does not detach the view-model events, which
                // the Invalidated setter handles.
                CleanUp();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnDestroy) + "() : End");
            }
        }

        private void MenuUpdated(object sender, EventArgs e)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(MenuUpdated) + "() : Start");
            try
            {
                // The whole update is queued on the view's UI thread, and nothing happens when no
                // view exists. Without a pull-to-refresh view it returns before re-selecting or
                // redrawing.
                View?.Post(() =>
                {
                    if (m_PullToRefreshView == null)
                    {
                        IocContainer.Current.LogProvider.Log(nameof(m_PullToRefreshView) + " is null");
                        return;
                    }

                    // Stops the spinner first, so a refresh that ends in a menu update always
                    // clears the indicator even if no user is signed in.
                    m_PullToRefreshView.OnRefreshCompleted();

                    if (IocContainer.Current.SecurityControl.CurrentUser == null)
                    {
                        IocContainer.Current.LogProvider.Log("SecurityControl.CurrentUser is null");
                        return;
                    }

                    if (IocContainer.Current.SecurityControl.CurrentUser != null)
                    {
                        if (IocContainer.Current.SecurityControl.CurrentUser.LastItemPath == null)
                        {
                            IocContainer.Current.LogProvider.Log("SecurityControl.CurrentUser.LastItemPath is null");
                        }
                        // Passes false for updateContext, unlike a tap, which passes true. A null
                        // LastItemPath is passed through as is.
                        SetCurrentItem(IocContainer.Current.SecurityControl.CurrentUser.LastItemPath, false);

                        if (Adapter == null)
                        {
                            IocContainer.Current.LogProvider.Log("Adapter is null");
                        }
                        Adapter.NotifyDataSetChanged();
                    }
                });
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(MenuUpdated) + "() : End");
            }
        }

        private void HandleBadgesUpdated(object sender, EventArgs e)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HandleBadgesUpdated) + "() : Start");
            try
            {
                // Rebuilds the adapter's menu and then restores the highlighted item. The
                // null-conditional on CurrentUser passes a null path when nobody is signed in.
                if (View != null)
                {
                    View.Post(() =>
                    {
                        Adapter.RefreshMenu();
                        SetCurrentItem(IocContainer.Current.SecurityControl.CurrentUser?.LastItemPath, false);
                    });
                }
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HandleBadgesUpdated) + "() : End");
            }
        }

        private async void HandleRefreshActivated(object sender, EventArgs e)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HandleRefreshActivated) + "() : Start");
            try
            {
                // When a refresh is already running, it only stops the spinner that the pull
                // gesture started and does not issue a second request.
                if (ViewModel.IsWorking)
                {
                    View.Post(() =>
                    {
                        if (m_PullToRefreshView != null)
                        {
                            m_PullToRefreshView.OnRefreshCompleted();
                        }
                    });
                    return;
                }

                // On success the spinner is left running here; MenuUpdated is the handler that
                // calls OnRefreshCompleted. On failure, or when an exception is caught below, it
                // is stopped directly.
                var result = await ViewModel.RefreshAsync();

                if (!result.Success)
                {
                    View?.Post(() =>
                    {
                        if (m_PullToRefreshView != null)
                        {
                            m_PullToRefreshView.OnRefreshCompleted();
                        }
                    });
                    return;
                }
            }
            catch (Exception ex)
            {
                View?.Post(() => m_PullToRefreshView?.OnRefreshCompleted());
                Crashes.TrackError(ex);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HandleRefreshActivated) + "() : End");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnCreateView) + "() : Start");
            try
            {
                // The layout is inflated without attaching it to the container; the returned view
                // becomes the fragment's view.
                return inflater.Inflate(WelteFen.Resource.Layout.more_layout, null);
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(OnCreateView) + "() : End");
            }
        }

        public void ForceReloadMenu()
        {
            try
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(ForceReloadMenu) + "() : Start");
                // The rebuild is marshalled onto the UI thread so callers may be on any thread,
                // but it needs an attached Activity.
                Activity.RunOnUiThread(() => {
                    Adapter.RefreshMenu();
                });
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(ForceReloadMenu) + "() : End");
            }
        }

        public object GetDefaultView()
        {
            try
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(GetDefaultView) + "() : Start");
                // The type argument chooses the fragment type the view model builds for its
                // default entry, and the result may be null, which is logged.
                var defaultView = ViewModel.GetDefaultView<AMFWebViewFragment>();
                if (defaultView == null)
                {
                    IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(GetDefaultView) + "() : IsNull:true");
                }
                else
                {
                    IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(GetDefaultView) + "() : IsNull:false");
                }
                return defaultView;
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(GetDefaultView) + "() : End");
            }
        }

        public void SetCurrentItem(AMFMenuItemPath lastItemPath, bool updateContext)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SetCurrentItem) + "() : Start");
                try
                { 
                    // Resolves the path through the UI provider's menu controller view model. When
                    // no item matches, nothing is selected and no redraw happens.
                    var menuItem = AMFApp.Container.Get<IUIProvider>().MenuController.ViewModel.GetMenuItem(lastItemPath);
                    
                    if (menuItem != null)
                    {
                        SelectItem(menuItem, updateContext);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SetCurrentItem) + "() : End");
                }
        }

        /// <summary>
        /// The public overload swallows every exception from the selection, whereas the item-click
        /// path calls the private overload and lets errors through.
        /// </summary>
        public void SelectItem(AMFMenuItem item)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SelectItem) + "(AMFMenuItem item) : Start");
            try
            {
                SelectItem(item, true);
            }
            catch (Exception)
            {
                // Ignore Errors
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SelectItem) + "(AMFMenuItem item) : End");
            }
        }

        private void SelectItem(AMFMenuItem item, bool updateContext = true)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SelectItem) + "(AMFMenuItem item, bool updateContext = true) : Start");
            try
            {
                var section = ViewModel.MenuContainer.Sections[item];

                // an item of an earlier menu (the history keeps them): find it again in this one
                foreach (AMFMenuSection aSection in ViewModel.MenuContainer.Sections)
                {
                    // The path is built from the section identity, the item identity and, for
                    // instance items only, the InstanceID. Because of the section == null guard,
                    // the first section that matches wins: if the item is found in section A,
                    // section B is not searched.
                    if (section == null && ViewModel.MenuContainer[new AMFMenuItemPath { GroupKey = aSection.Identity, Identity = item.Identity, InstanceID = (item as AMFMenuInstanceContentItem)?.InstanceID }] is AMFMenuItem found)
                    {
                        item = found;
                        section = aSection;
                    }
                }

                // If the item exists in no current section, it returns without selecting or
                // redrawing.
                if (section == null)
                {
                    return;
                }

                try
                {
                    ViewModel.HandleMenuSelection<AMFWebViewFragment>(item, section, updateContext);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The redraw is in finally, so the highlight state refreshes even when
                    // HandleMenuSelection throws.
                    Adapter.NotifyDataSetChanged();
                }
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(SelectItem) + "(AMFMenuItem item, bool updateContext = true) : End");
            }
        }

        public void UpdateMenuState(MenuVisibility State)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(UpdateMenuState) + "() : Start");
            try
            {
                // The web views' menu-state change is handed to the UI provider to run on the UI
                // thread, along with a 0.1-second TimeSpan.
                AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() => { 
                    AMFApp.Container.Get<IUIProvider>().WebViews.UpdateMenuState(State);
                }, TimeSpan.FromSeconds(0.1));
                
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(UpdateMenuState) + "() : End");
            }
        }

        public void UpdateMenuBadge(BadgeCount Data)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(UpdateMenuBadge) + "() : Start");
            try
            {
                // Needs an initialized ViewModel. The redraw in finally runs even when the badge
                // update throws, though the exception still propagates.
                ViewModel.MenuContainer.UpdateBadgeCount(Data);
            }
            finally
            {
                Adapter.NotifyDataSetChanged();
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(UpdateMenuBadge) + "() : End");
            }
        }

        public void LoadCurrentItem()
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(LoadCurrentItem) + "() : Start");
            try
            {
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(LoadCurrentItem) + "() : End");
            }
        }

        public void HighlightItem(string Url, string FunctionID, string InstanceID)
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HighlightItem) + "() : Start");
            try
            {
                // A FunctionID that is null, empty or whitespace falls back to a URL lookup; for
                // example, " " searches by Url.
                var item = string.IsNullOrWhiteSpace(FunctionID) ? ViewModel.MenuContainer.FindItemWithUrl(Url) : ViewModel.MenuContainer.FindItem(FunctionID);
                if (item != null)
                {
                    // Highlights the sub-item for InstanceID when one is given and found,
                    // otherwise the item itself. When no item is found, the current highlight is
                    // left unchanged.
                    Adapter.UpdateSelectedItem((string.IsNullOrWhiteSpace(InstanceID) ? null : item.FindSubItem(InstanceID)) ?? item);
                }
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(HighlightItem) + "() : End");
            }
        }

        private void CleanUp()
        {
            IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(CleanUp) + "() : Start");
            try
            {
                // Nulling the view lets callbacks that were already posted skip OnRefreshCompleted
                // after destruction. The stored delegate is needed to remove the resource handler.
                m_PullToRefreshView = null;
                ResourceLocater.SharedInstance.OnResourcesUpdated -= m_ResourcesUpdated;
                AMFApp.Container.Get<IUIProvider>().WebViews.Reset();
            }
            finally
            {
                IocContainer.Current.LogProvider.Log(nameof(AMFMoreFragment) + "." + nameof(CleanUp) + "() : End");
            }
        }
    }
}
