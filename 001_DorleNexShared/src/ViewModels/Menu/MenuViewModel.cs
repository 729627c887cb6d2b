/*
 * Builds a menu of sections and items from the signed-in user's features, instances and badge
 * counts, and routes menu selections to web views or fixed content. Loading runs through
 * LoadMenuFromUser, which makes a new container on every call and adds a general section with
 * Files and Settings entries. Badge-update events from the service bus start a reload on the UI
 * thread, and RefreshAsync pulls a new menu from the network before rebuilding. Selecting an item
 * updates the selected item, switches the navigation view, adds to history and stores the user's
 * last item path, which GetDefaultView and DefaultMenuItem later read back.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using DorleNex.Shared.Constants;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Menu;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Models;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Security;
using DorleNex.Shared.SharedUI.Models;
using DorleNex.Shared.UI;
using DorleNex.Shared.ViewModels.Core;

namespace DorleNex.Shared.ViewModels.Menu
{
    public class MenuViewModel:SharedMenuViewModel
    {
        #region Constructors/Destructors
        /// <summary>
        /// Reading BadgeUpdateHandler here creates the handler and stores it in its field, so
        /// CleanUp has an instance to deregister. This overload does not load the menu; only the
        /// FlattenMode overload does.
        /// </summary>
        public MenuViewModel(ILogProvider log, IServiceBus serviceBus, IHistoryProvider historyProvider):base(log)
        {
            _serviceBus = serviceBus;
            _historyProvider = historyProvider;
            _log.Log("Shared: MenuViewModel.ctor() : Start", LogLevel.Verbose);
            try
            {
                this._objectDumper = new JsonObjectDumper();
                _serviceBus.Register(BadgeUpdateHandler);
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.ctor() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// The flatten mode is stored before LoadMenuFromUser runs because the load reads it to
        /// decide whether to call RefreshViewModelWithMenuData.
        /// </summary>
        public MenuViewModel(ILogProvider log, IServiceBus serviceBus, IHistoryProvider historyProvider, AMFMenuFlattenMode FlattenMode) : this(log,serviceBus,historyProvider)
        {
            _log.Log("Shared: MenuViewModel.ctor(AMFMenuFlattenMode FlattenMode) : Start", LogLevel.Verbose);
            try
            {
                m_FlattenMode = FlattenMode;
                LoadMenuFromUser();
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.ctor(AMFMenuFlattenMode FlattenMode) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Deregisters the badge handler through CleanUp when the object is finalized.
        /// </summary>
        ~MenuViewModel()
        {
            _log.Log("Shared: MenuViewModel.~() : Start", LogLevel.Verbose);
            try
            {
                this.CleanUp();
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.~() : End", LogLevel.Verbose);
            }
        }

        #endregion
        #region Properties
        private ServiceBusEventHandler m_BadgeUpdateHandler = null;
        private readonly IObjectDumper _objectDumper = null;
        private readonly IServiceBus _serviceBus = null;
        private readonly IHistoryProvider _historyProvider;
        /// <summary>
        /// Built once and cached, so the same handler instance is registered in the constructor and
        /// deregistered in CleanUp. Its action queues the reload on the UI thread but raises
        /// BadgesUpdated at once, so subscribers may be notified before the rebuilt menu is in
        /// place.
        /// </summary>
        private ServiceBusEventHandler BadgeUpdateHandler
        {
            get
            {
                if (m_BadgeUpdateHandler == null)
                {
                    m_BadgeUpdateHandler = new ServiceBusEventHandler
                    {
                        EventId = BadgeControl.kBadgesUpdated,
                        EventAction = (sender, data) =>
                        {
                            IocContainer.Current.UIProvider.BeginOnUiThread(() => {

                                this.LoadMenuFromUser();
                                
                            });
                            BadgesUpdated(this, new EventArgs());
                        }
                    };
                }
                return m_BadgeUpdateHandler;
            }    
        }
        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event EventHandler MenuUpdated = delegate { };
        public event EventHandler BadgesUpdated = delegate { };
        

        /// <summary>
        /// Reads the current user on every access, so it throws if no user is set.
        /// </summary>
        public string Title
        {
            get
            {
                return IocContainer.Current.SecurityControl.CurrentUser.DisplayName;
            }
        }

        public AMFMenuItem DefaultMenuItem
        {
            get
            {
                return GetMenuItem(IocContainer.Current.SecurityControl.CurrentUser.LastItemPath);
            }
        }

        #endregion
        #region Methods
        
        /// <summary>
        /// Reloads the menu and then raises MenuUpdated, whereas UpdateMenu only raises the event
        /// without reloading.
        /// </summary>
        public void RebuildFromUser()
        {
            _log.Log("Shared: MenuViewModel.RebuildFromUser() : Start", LogLevel.Verbose);
            try
            {
                this.LoadMenuFromUser();
                MenuUpdated(this, new EventArgs());
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.RebuildFromUser() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Updates the menu,  This is primarily used to refresh
        /// the menu following a language change.
        /// </summary>
        public void UpdateMenu()
        {
            this.MenuUpdated(this, new EventArgs());
        }

        /// <summary>
        /// Any exception thrown here, including the one for a missing user, is caught and logged
        /// below. In that case MenuContainer and IsDataLoaded keep their earlier values.
        /// </summary>
        public override void LoadMenuFromUser()
        {
            _log.Log("Shared: MenuViewModel.LoadMenuFromUser() : Start", LogLevel.Verbose);
            try
            {
                IUser user = IocContainer.Current.SecurityControl.CurrentUser;
                if (user == null)
                {
                    throw new NullReferenceException("IocContainer.Current.SecurityControl.CurrentUser is null");
                }

                // The query string is built once and appended to the URL of every item and every
                // instance below.
                var queryString = BuildEntryPointQuery(user.SecurityTicket, DeviceType.Phone, user.InstallationID);

                MenuDefinitionDTO menu = new MenuDefinitionDTO();
                menu.Process(user.Features, user.MenuGroupMode, true);
                menu.UpdateBadgeCounts(user.BadgeCounts);

                AMFMenuContainer container = new AMFMenuContainer(this._log);

                // Each group becomes a section, and each item becomes a top-level entry that uses
                // its default or first instance. Every instance, including that default one, is
                // also added as a sub item. An item with three instances therefore gives one
                // parent and three sub items.
                foreach (MenuGroupDTO aGroup in menu.Groups)
                {
                    var section = new AMFMenuSection(aGroup.Label);
                    section.Identity = aGroup.Identity;
                    foreach (MenuItemDTO aMenuItem in aGroup.Items)
                    {
                        var item = new AMFMenuInstanceContentItem(this._log);
                        MenuItemInstanceDTO aMenuItemInstance
                            = aMenuItem.DefaultOrFirstInstance();

                        string sUrl = AppendQueryStringToExistingUrl(
                            aMenuItemInstance.URL, queryString);

                        item.ItemType = AMFMenuItemType.View;
                        item.Title = aMenuItem.Label;
                        // The instance name is shown as the subtitle only when the item asks for
                        // it; otherwise the subtitle is empty.
                        item.SubTitle = (aMenuItem.ShowSubTitle ? aMenuItemInstance.InstanceName : string.Empty);
                        item.IconID = aMenuItem.IconID;
                        item.Url = sUrl;
                        item.InstanceID = aMenuItemInstance.InstanceKey;
                        item.ApplicationID = aMenuItemInstance.ApplicationKey;
                        item.Identity = aMenuItem.FunctionKey;
                        foreach (MenuItemInstanceDTO anInstanceMenuItem in aMenuItem.Instances)
                        {
                            var instanceItem = new AMFMenuInstanceContentItem(this._log);

                            instanceItem.ItemType = AMFMenuItemType.View;
                            instanceItem.Title = aMenuItem.Label;
                            instanceItem.IconID = aMenuItem.IconID;
                            instanceItem.Identity = aMenuItem.FunctionKey;
                            // The badge count is set only when the instance has one; otherwise the
                            // new item keeps its initial value.
                            if (anInstanceMenuItem.BadgeCount.HasValue)
                            {
                                instanceItem.BadgeCount = anInstanceMenuItem.BadgeCount.Value;
                            }

                            sUrl = AppendQueryStringToExistingUrl(anInstanceMenuItem.URL, queryString);
                            instanceItem.Url = sUrl;

                            instanceItem.InstanceID = anInstanceMenuItem.InstanceKey;
                            instanceItem.ApplicationID = anInstanceMenuItem.ApplicationKey;
                            instanceItem.SubTitle = anInstanceMenuItem.InstanceName;
                            instanceItem.IsSubItem = true;

                            item.SubItems.Add(instanceItem);
                        }

                        // Called after all sub items have been added, so the recalculation sees
                        // the complete list.
                        item.RecalculateBadgeCount();

                        section.MenuItems.Add(item);
                    }

                    container.Sections.Add(section);
                }

                // Extra sections are merged after the user's groups have been added, so they can
                // add to sections built from features.
                foreach (var aSection in this.ExtraItems)
                {
                    container.Sections.MergeSection(aSection);
                }

                // The lookup returns null when no section has the settings identity. In that case
                // a new section labelled GENERAL is created with that identity and added at the
                // end.
                var generalSection = container.Sections[FeatureConstants.Sections.kSettings];

                if (generalSection == null)
                {
                    generalSection = new AMFMenuSection("GENERAL")
                    {
                        Identity = FeatureConstants.Sections.kSettings
                    };

                    container.Sections.Add(generalSection);
                }

                // The container is new on each load, so these two fixed entries are added once per
                // load and do not pile up across reloads.
                var filesItem = new AMFMenuContentItem(this._log);
                filesItem.Title = "Files";
                filesItem.Identity = FeatureConstants.kFiles;
                filesItem.IconID = "folder-close";
                filesItem.Content = IocContainer.Current.UIProvider.StandardFileBrowser;
                generalSection.MenuItems.Add(filesItem);

                var settingsItem = new AMFMenuContentItem(this._log);
                settingsItem.Title = "Settings";
                settingsItem.Identity = FeatureConstants.kSettingForm;
                settingsItem.IconID = "cog-narrow";
                // Selecting Settings never changes the stored last item path, so the app does not
                // reopen on the settings form. The item also stays selected after it is chosen.
                settingsItem.DontUpdateLastItem = true;
                settingsItem.AutoDeselect = false;
                settingsItem.Content = IocContainer.Current.UIProvider.SettingsForm;

                generalSection.MenuItems.Add(settingsItem);

                this.MenuContainer = container;
                // Only Standard flatten mode pushes the new container into the view model here;
                // other modes still get the container but no refresh.
                if (this.m_FlattenMode == AMFMenuFlattenMode.Standard)
                {
                    this.RefreshViewModelWithMenuData();
                }
                     
                this.IsDataLoaded = true;

            }
            catch (Exception ex)
            {
                // The exception is logged at Information level and not rethrown, so callers cannot
                // tell that the load failed.
                IocContainer.Current.LogProvider.Log(string.Format("Exception occurred: {0}", ex), LogLevel.Information);
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.LoadMenuFromUser() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Login is checked before the network call and again after it, because the user may sign
        /// out while the call is in progress. On either failure the finally block still clears
        /// IsWorking and hides the network indicator. A result that is not successful is returned
        /// without any rebuild.
        /// </summary>
        public async Task<NetworkResult> RefreshAsync()
        {
            _log.Log("Shared: MenuViewModel.RefreshAsync() : Start", LogLevel.Verbose);
            try
            {
                if(!IocContainer.Current.SecurityControl.IsLoggedIn)
                {
                    throw new Exception("User is not logged in.  RefreshAsync cannot be called unless the user is logged in!");
                }

                this.IsWorking = true;

                // The current location is saved before the refresh starts.
                this.m_CurrentPath = this.CurrentLocation;

                IocContainer.Current.UIProvider.SetNetworkActivityIndicatorVisibility(true);

                var result = await IocContainer.Current.NetworkClient.UpdateMenuAsync();

                if (result.Success)
                {
                    if (!IocContainer.Current.SecurityControl.IsLoggedIn)
                    {
                        throw new Exception("User is not logged in.  RefreshAsync cannot be called unless the user is logged in!");
                    }

                    // These synchronise calls run before RebuildFromUser, which reads the user's
                    // features.
                    IocContainer.Current.SecurityControl.CurrentUser.SettingsMenu.Synchronise();
                    IocContainer.Current.SecurityControl.CurrentUser.Features.Synchronise();

                    this.RebuildFromUser();

                    // IsWorking is cleared before the badge update is awaited, so the view is not
                    // shown as busy while badges load. The finally block clears it again on every
                    // path.
                    this.IsWorking = false;

                    await IocContainer.Current.BadgeControl.UpdateBadgesAsync();
                }

                return result;
            }
            finally
            {
                this.IsWorking = false;
                IocContainer.Current.UIProvider.SetNetworkActivityIndicatorVisibility(false);
                _log.Log("Shared: MenuViewModel.RefreshAsync() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Updates badge counts on the container only; UpdateMenuBadge below also refreshes the
        /// view model afterwards.
        /// </summary>
        public void UpdateBadgeCount(BadgeCount Data)
        {
            _log.Log("Shared: MenuViewModel.UpdateBadgeCount(BadgeCount Data) : Start", LogLevel.Verbose);
            try
            {
                MenuContainer.UpdateBadgeCount(Data);
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.UpdateBadgeCount(BadgeCount Data) : End", LogLevel.Verbose);
            }
        }

        public void UpdateMenuBadge(BadgeCount Data)
        {
            _log.Log("Shared: MenuViewModel.UpdateMenuBadge(BadgeCount Data) : Start", LogLevel.Verbose);
            try
            {
                this.UpdateBadgeCount(Data);
                this.RefreshViewModelWithMenuData();
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.UpdateMenuBadge(BadgeCount Data) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Runs UpdateMenuBadge once per badge count, so the view model is refreshed once for each
        /// badge rather than once overall.
        /// </summary>
        public void UpdateMenuBadges()
        {
            _log.Log("Shared: MenuViewModel.UpdateMenuBadges() : Start", LogLevel.Verbose);
            try
            {
                foreach(var aBadge in IocContainer.Current.SecurityControl.CurrentUser.BadgeCounts)
                {
                    this.UpdateMenuBadge(aBadge);
                }               
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.UpdateMenuBadges() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Deregisters only when the handler field has been set. It is set when the constructor
        /// reads BadgeUpdateHandler.
        /// </summary>
        public void CleanUp()
        {
            _log.Log("Shared: MenuViewModel.CleanUp() : Start", LogLevel.Verbose);
            try
            {
                if (m_BadgeUpdateHandler != null)
                {
                    _serviceBus.DeRegister(m_BadgeUpdateHandler);
                }
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.CleanUp() : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Both arguments are checked before anything is written. Items flagged DontUpdateLastItem
        /// are skipped completely. An instance item records its identity-to-instance mapping and a
        /// path that includes the instance ID, and then saves both the security control and the
        /// instance map. Any other item is recorded only if its identity is not blank, and its path
        /// has no instance ID.
        /// </summary>
        public void UpdateLastItem(AMFMenuItem Item, AMFMenuSection Section)
        {
            _log.Log("Shared: MenuViewModel.UpdateLastItem(AMFMenuItem Item, AMFMenuSection Section) : Start", LogLevel.Verbose);
            try
            {
                if(Item == null)
                {
                    throw new ArgumentNullException("Item", "Item cannot be null");
                }
                if (Section == null)
                {
                    throw new ArgumentNullException("Section", string.Format("Section cannot be null for item: {0}",Item.ToString()));
                }

                if (!Item.DontUpdateLastItem)
                {
                    if (Item is AMFMenuInstanceContentItem)
                    {
                        var asInstanceContentItem = Item as AMFMenuInstanceContentItem;
                        IocContainer.Current.SecurityControl.CurrentUser.InstanceMap.Items.AddOrUpdate(
                            asInstanceContentItem.Identity, asInstanceContentItem.InstanceID);
                        IocContainer.Current.SecurityControl.CurrentUser.LastItemPath = new AMFMenuItemPath
                        {
                            GroupKey = Section.Identity,
                            Identity = asInstanceContentItem.Identity,
                            InstanceID = asInstanceContentItem.InstanceID
                        };

                        IocContainer.Current.SecurityControl.Synchronise();
                        IocContainer.Current.SecurityControl.CurrentUser.InstanceMap.Synchronise();
                    }
                    else if(!string.IsNullOrWhiteSpace(Item.Identity))
                    {
                        IocContainer.Current.SecurityControl.CurrentUser.LastItemPath = new AMFMenuItemPath
                        {
                            GroupKey = Section.Identity,
                            Identity = Item.Identity
                        };

                        IocContainer.Current.SecurityControl.Synchronise();
                    }
                }
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.UpdateLastItem(AMFMenuItem Item, AMFMenuSection Section) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// When both arguments are null the general ArgumentException is thrown first, before the
        /// per-argument checks. When only the section is missing, the error message includes the
        /// dumper's output for this view model.
        /// </summary>
        public void HandleMenuSelection<T>(AMFMenuItem Item, AMFMenuSection Section, bool updateContext = true) where T : IAMFWebContent, new()
        {
            _log.Log("Shared: MenuViewModel.HandleMenuSelection<T>(AMFMenuItem Item, AMFMenuSection Section, bool updateContext = true) : Start", LogLevel.Verbose);
            try
            {
                if (Item == null && Section == null)
                {
                    throw new ArgumentException("ItemAndSection", "ItemAndSection should not be null");
                }

                if (Item == null)
                {
                    throw new ArgumentNullException("Item", "Item cannot be null");
                }

                if (Section == null)
                {
                    throw new ArgumentNullException("Section", string.Format("Section cannot be null for item: {0}.  Menu Items:{1}", Item.ToString(), this._objectDumper.WriteToString(this)));
                }

                // The item is marked as selected before dispatch, so action items that are not
                // buttons are still selected even though nothing else happens for them.
                this.UpdateSelectedItem(Item);

                if (Item.ItemType == AMFMenuItemType.Action)
                {
                    if (Item is AMFMenuButtonItem)
                    {
                        var asButton = Item as AMFMenuButtonItem;
                        if (asButton.Command != null)
                        {
                            asButton.Command();
                        }
                        this.UpdateLastItem(Item, Section);
                    }
                }
                else if (Item.ItemType == AMFMenuItemType.View)
                {
                    if (Item is AMFMenuInstanceContentItem)
                    {
                        var asInstanceContentItem = Item as AMFMenuInstanceContentItem;

                        // The usage-logging task is not awaited, so navigation goes on without
                        // waiting for it.
                        IocContainer.Current.NetworkClient.LogAppUsageAsync(asInstanceContentItem, "FeatureNavigation");

                        // Web views are looked up by instance ID, so returning to an instance
                        // reuses its existing view. When updateContext is false, the view keeps
                        // its current location.
                        T content = IocContainer.Current.UIProvider.WebViews.FindOrCreate<T>(asInstanceContentItem.InstanceID);
                        content.Title = asInstanceContentItem.Title;
                        if (updateContext)
                        {
                            content.UpdateLocation(asInstanceContentItem.Url, asInstanceContentItem.Identity, asInstanceContentItem.InstanceID);
                        }

                        // The view is switched, the navigation panel closed and the item added to
                        // history only when the view is not already current. Re-selecting the
                        // current view just closes the panel, and only when updateContext is true.
                        if (!content.Equals(IocContainer.Current.UIProvider.NavController.GetCurrentView()))
                        {
                            IocContainer.Current.UIProvider.NavController.SetCurrentView(content);

                            IocContainer.Current.UIProvider.NavController.Close(false);

                            this._historyProvider.Add(Item);
                        }
                        else if (updateContext)
                        {
                            IocContainer.Current.UIProvider.NavController.IsOpen = false;
                        }

                        if (updateContext)
                        {
                            IocContainer.Current.UIProvider.MenuController.UpdateMenuState(MenuVisibility.Closed);
                        }

                        this.UpdateLastItem(asInstanceContentItem, Section);
                    }
                    else if (Item is AMFMenuContentItem)
                    {
                        var asContentItem = Item as AMFMenuContentItem;

                        // Plain content items are compared by reference, while instance views
                        // above are compared with Equals. The menu state is not changed on this
                        // path.
                        if (asContentItem.Content != IocContainer.Current.UIProvider.NavController.GetCurrentView())
                        {
                            IocContainer.Current.UIProvider.NavController.SetCurrentView(asContentItem.Content);

                            IocContainer.Current.UIProvider.NavController.Close(false);

                            this._historyProvider.Add(Item);
                        }
                        else if (updateContext)
                        {
                            IocContainer.Current.UIProvider.NavController.IsOpen = false;
                        }

                        this.UpdateLastItem(Item, Section);
                    }
                }
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.HandleMenuSelection<T>(AMFMenuItem Item, AMFMenuSection Section, bool updateContext = true) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// The item comes from the stored last path, or from GetMenuItem(null) when that finds
        /// nothing. It is added to history before its view is resolved. Instance items are checked
        /// before ItemType, so they always return a web view set to their URL. Other View items
        /// return their Content, and anything else returns null.
        /// </summary>
        public object GetDefaultView<T>() where T : IAMFWebContent, new()
        {
            _log.Log("Shared: MenuViewModel.GetDefaultView<T>() : Start", LogLevel.Verbose);
            try
            {
                var lastPath = IocContainer.Current.SecurityControl.CurrentUser.LastItemPath;
                var defaultItem =
                    this.GetMenuItem(lastPath);                
                if (defaultItem == null)
                {
                    defaultItem = this.GetMenuItem(null);
                }

                if (defaultItem != null)
                {
                    _log.Log("Shared: MenuViewModel.GetDefaultView<T>() : ITEM NOT NULL", LogLevel.Verbose);
                    this._historyProvider.Add(defaultItem);
                    if (defaultItem is AMFMenuInstanceContentItem)
                    {
                        _log.Log("Shared: MenuViewModel.GetDefaultView<T>() : INSTANCE CONTENT ITEM", LogLevel.Verbose);
                        var instanceItem = defaultItem as AMFMenuInstanceContentItem;
                        T content = IocContainer.Current.UIProvider.WebViews.FindOrCreate<T>(instanceItem.InstanceID);
                        content.Title = instanceItem.Title;
                        content.UpdateLocation(instanceItem.Url, instanceItem.Identity, instanceItem.InstanceID);

                        return content;
                    }
                    else if (defaultItem.ItemType == AMFMenuItemType.View)
                    {
                        if (defaultItem is AMFMenuContentItem)
                        {
                            _log.Log("Shared: MenuViewModel.GetDefaultView<T>() : NOT INSTANCE CONTENT ITEM", LogLevel.Verbose);
                            return (defaultItem as AMFMenuContentItem).Content;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // The exception message is logged and the exception is thrown again to the caller.
                _log.Log(string.Format("Shared: MenuViewModel.GetDefaultView<T>() : {0}", ex.Message), LogLevel.Verbose);
                throw ex;
            }
            finally
            {
                _log.Log("Shared: MenuViewModel.GetDefaultView<T>() : End", LogLevel.Verbose);
            }
        }
        #endregion
    }

    public class JsonObjectDumper:IObjectDumper
    {
        public string WriteToString(Object objectToDump)
        {
            return "";
        }
    }
}
