using System;
using System.ComponentModel;
using System.Linq;

namespace DorleNex.Shared.ViewModels.Core
{
    using DorleNex.Shared.UI;
    using DorleNex.Shared.Models;
    using DorleNex.Shared.SharedUI.Models;
    using DorleNex.Shared.UI.Collections;
    using DorleNex.Shared.SharedUI.ViewModels.Core;
    using DorleNex.Shared.Logging;

    /// <summary>
    /// The base model for a layout that supports the menu
    /// </summary>
    /// <remarks>
    /// this class is used for presentations that have logic to show, hide,
    /// or change the directions of the menu, and also to update the menu with 
    /// new data.
    /// </remarks>
    public abstract class SharedMenuViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// The menu container for the expandable menu and all its sections
        /// </summary>
        protected AMFMenuContainer m_Menu;
        /// <summary>
        /// The set of extra sections that belong to the expandable menu
        /// </summary>
        /// <remarks>
        /// Sections can be added at run time using this collection
        /// </remarks>
        AMFMenuSectionCollection m_ExtraItems;
        /// <summary>
        /// The current path to an item in the current menu
        /// </summary>
        protected AMFMenuItemLocation m_CurrentPath;
        /// <summary>
        /// A value indicating how the user would like to flatten the menu
        /// </summary>
        protected AMFMenuFlattenMode m_FlattenMode;
        /// <summary>
        /// The collection of all of the items in the menu
        /// </summary>
        /// <remarks>
        ///  All the items in the menu
        /// </remarks>
        ItemCollection m_Items;
        /// <summary>
        /// A value indicating whether to exclude sections from the flattened menu, only content item types will be included
        /// </summary>
        protected bool m_ExcludeSections;
        #endregion

        #region Fields
        /// <summary>
        /// The function used to log data
        /// </summary>
        protected readonly ILogProvider _log;
        #endregion

        #region Properties
        /// <summary>
        /// The set of extra sections that belong to the expandable menu
        /// </summary>
        public AMFMenuSectionCollection ExtraItems
        {
            get
            {
                if (m_ExtraItems == null)
                {
                    m_ExtraItems = new AMFMenuSectionCollection();
                }
                return m_ExtraItems;
            }
            set { m_ExtraItems = value; }
        }
        /// <summary>
        /// Gets the set of actual menu items that are currently in the selected menu
        /// </summary>
        /// <remarks>
        /// This collection is bound to a cell list on most pages
        /// when a new child menu item is selected the collection is cleared and then
        /// all new items are populated from the sub items of the selected menu item
        /// </remarks>
        public ItemCollection MenuItems
        {
            get
            {
                if (m_Items == null)
                {
                    m_Items = new ItemCollection();
                }
                return m_Items;
            }
            set
            {
                _log.Log("Shared: SharedMenuViewModel.MenuItems.set : Start", LogLevel.Verbose);
                try
                {
                    m_Items = value;
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.MenuItems.set : End", LogLevel.Verbose);
                }
            }
        }
        /// <summary>
        /// Gets or sets the root menu
        /// </summary>
        public AMFMenuContainer MenuContainer
        {
            get
            {
                _log.Log("Shared: SharedMenuViewModel.Menu.get : Start", LogLevel.Verbose);
                try
                {
                    // Any read while no menu is loaded triggers LoadMenuFromUser. It returns null
                    // if that call leaves m_Menu unset.
                    if(m_Menu == null)
                    {
                        LoadMenuFromUser();
                    }
                    return m_Menu;
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.Menu.get : End", LogLevel.Verbose);
                }

            }
            set
            {
                _log.Log("Shared: SharedMenuViewModel.Menu.set : Start", LogLevel.Verbose);
                try
                {
                    // Assignment only; no change notification is raised and the cached
                    // CurrentLocation is not reset.
                    if (m_Menu != value)
                    {
                        m_Menu = value;
                    }
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.Menu.set : End", LogLevel.Verbose);
                }
            }
        }
        /// <summary>
        /// Gets or sets the current path
        /// </summary>
        public AMFMenuItemLocation CurrentLocation
        {
            get
            {
                _log.Log("Shared: SharedMenuViewModel.CurrentLocation.get : Start", LogLevel.Verbose);
                try
                {
                    if(m_CurrentPath == null)
                    {
                       // Read once from the expandable menu on first access, which may itself
                       // trigger a menu load. After that the cached value stays until it is set
                       // again; setting null makes the next read fetch it afresh.
                       m_CurrentPath = MenuContainer.ExpandableMenu.SelectedItemLocation;
                    }
                    
                    return m_CurrentPath;
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.CurrentLocation.get : End", LogLevel.Verbose);
                }
            }
            set
            {
                _log.Log("Shared: SharedMenuViewModel.CurrentLocation.set : Start", LogLevel.Verbose);
                try
                {
                    m_CurrentPath = value;	
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.CurrentLocation.set : End", LogLevel.Verbose);
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether or not the Current view/class/presentation is working
        /// </summary>
        public bool IsWorking { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether or not the Current view/class/presentation has loaded data
        /// </summary>
        public bool IsDataLoaded { get; protected set; }
        /// <summary>
        /// Gets the index of the first menu item of type Content or lower in the menu item collection
        /// </summary>
        public int IndexOfFirstOrDefaultItem
        {
            get
            {
                _log.Log("Shared: SharedMenuViewModel.IndexOfFirstOrDefaultItem.get : Start", LogLevel.Verbose);
                try
                {
                    foreach (AMFMenuItem item in this.MenuItems)
                    {
                        // Uses a type test, so any AMFMenuContentItem subclass counts whatever its
                        // ItemType is. Returns -1 when none is found.
                        if (item is AMFMenuContentItem)
                        {
                            return this.MenuItems.IndexOf(item);
                        }
                    }
                    return -1;
                }
                finally
                {
                    _log.Log("Shared: SharedMenuViewModel.IndexOfFirstOrDefaultItem.get : End", LogLevel.Verbose);
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SharedMenuViewModel class
        /// </summary>
        protected SharedMenuViewModel(ILogProvider log)
        {
            // initializes a new instance of the class
            _log = log;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Finds the best match for the <paramref name="selectThisItem"/> within the menu items
        /// and flags it as the selected item for all containers
        /// </summary>
        /// <param name="selectThisItem">
        /// The item to set as selected
        /// </param>
        /// <remarks>
        /// Never call this with a null; the menu item passed in must
        /// exist in the menu items
        /// </remarks>
        public virtual void UpdateSelectedItem(AMFMenuItem selectThisItem)
        {
            _log.Log("Shared: SharedMenuViewModel.UpdateSelectedItem(AMFMenuItem selectThisItem) : Start", LogLevel.Verbose);
            try
            {
                // Null and section items are ignored silently rather than throwing.
                if (selectThisItem == null) { return; }

                if (selectThisItem is AMFMenuSectionItem) { return; }

                if (MenuItems.Count != 0)
                {
                    // Get out the selected items and store
                    foreach (AMFMenuItem item in MenuItems)
                    {
                        // When a sub item is chosen, the parent that contains it is marked
                        // selected and takes its SubTitle and, for instance items, its InstanceID.
                        // Every other entry is deselected.
                        if (selectThisItem.IsSubItem && item.SubItems.Count > 0)
                        {
                            if (item.SubItems.Contains(selectThisItem))
                            {
                                item.IsSelected = true;
                                item.SubTitle = selectThisItem.SubTitle;
                                if (item is AMFMenuInstanceContentItem && selectThisItem is AMFMenuInstanceContentItem)
                                {
                                    ((AMFMenuInstanceContentItem)item).InstanceID = ((AMFMenuInstanceContentItem)selectThisItem).InstanceID;
                                }
                            }
                            else
                            {
                                item.IsSelected = false;
                            }
                        }
                        else { item.IsSelected = false; }

                    }
                }

                // Same rule for every section of the container, except that all direct sub items
                // are cleared here too.
                foreach (AMFMenuSection section in MenuContainer.Sections)
                {
                    // Update each section item and it's subitems
                    foreach (AMFMenuItem item in section.MenuItems)
                    {
                        if (selectThisItem.IsSubItem && item.SubItems.Count > 0)
                        {
                            if (item.SubItems.Contains(selectThisItem))
                            {
                                item.IsSelected = true;
                                item.SubTitle = selectThisItem.SubTitle;
                                if (item is AMFMenuInstanceContentItem && selectThisItem is AMFMenuInstanceContentItem)
                                {
                                    ((AMFMenuInstanceContentItem)item).InstanceID = ((AMFMenuInstanceContentItem)selectThisItem).InstanceID;
                                }
                            }
                            else
                            {
                                item.IsSelected = false;
                            }
                        }
                        else { item.IsSelected = false; }

                        foreach (AMFMenuItem subItem in item.SubItems)
                        {
                            subItem.IsSelected = false;
                        }
                    }

                }
                // This must come after the loops above: they clear all direct sub items, which
                // would undo the flag if it were set earlier.
                selectThisItem.IsSelected = true;
                foreach (AMFMenuItem subItem in selectThisItem.SubItems)
                {
                    // Children that are instance items are selected only when their InstanceID
                    // equals the chosen item's. A null InstanceID on a child throws.
                    if (subItem is AMFMenuInstanceContentItem && selectThisItem is AMFMenuInstanceContentItem)
                    {
                        subItem.IsSelected = ((AMFMenuInstanceContentItem)subItem).InstanceID.Equals(((AMFMenuInstanceContentItem)selectThisItem).InstanceID);
                    }
                }
            }
            finally
            {
                _log.Log("Shared: SharedMenuViewModel.UpdateSelectedItem(AMFMenuItem selectThisItem) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Updates the <see cref="MenuItems"/> collection every time the data in the menu changes
        /// </summary>
        public virtual void RefreshViewModelWithMenuData()
        {
            _log.Log("Shared: SharedMenuViewModel.RefreshViewModelWithMenuData() : Start", LogLevel.Verbose);
            try
            {
                // The bound list is cleared and refilled in place, so views bound to the same
                // collection instance see the new content.
                this.MenuItems.Clear();
                foreach (AMFMenuItem item in this.MenuContainer.ExpandableMenu.Flatten())
                {
                    if (m_ExcludeSections)
                    {
                        // With m_ExcludeSections set, only items whose ItemType is Content are
                        // kept; all others are dropped.
                        if (item.ItemType == AMFMenuItemType.Content)
                        {
                            this.MenuItems.Add(item);
                        }
                    }
                    else
                    {
                        this.MenuItems.Add(item);
                    }
                }
            }
            finally
            {
                _log.Log("Shared: SharedMenuViewModel.RefreshViewModelWithMenuData() : End", LogLevel.Verbose);
            }
        }


        /// <summary>
        /// Gets, searches, and recursively looks for the menu item at the specified menu path in the menu container
        /// </summary>
        /// <param name="ItemPath">The item ID to serarch for; if values is null, search for first item with type of content</param>
        /// <returns>The menu item found</returns>
        public AMFMenuItem GetMenuItem(AMFMenuItemPath ItemPath)
        {
            _log.Log("Shared: SharedMenuViewModel.GetMenuItem(MenuItemPath ItemPath) : Start", LogLevel.Verbose);
            try
            {
                if (ItemPath == null)
                {
                    // With no path, the answer comes from the current flattened MenuItems, not
                    // from the container. The result is the first item of type Content, or null.
                    foreach (AMFMenuItem testitem in this.MenuItems)
                    {
                        if (testitem.ItemType == AMFMenuItemType.Content)
                        {
                            return testitem;
                        }
                    }

                    return null;
                }
                return this.MenuContainer[ItemPath];
            }
            finally
            {
                _log.Log("Shared: SharedMenuViewModel.GetMenuItem(MenuItemPath ItemPath) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Loads the AMF Menu Container and component items visible to the current user from XML Configuration
        /// </summary>
        public abstract void LoadMenuFromUser();

        /// <summary>
        /// Appends the standard dorlenex query string parameters to the specified URL
        /// </summary>
        public static string BuildEntryUrl(string Url)
        {
            // Device type is always Phone here. Ticket and installation ID come from the current
            // user.
            string paramstring = BuildEntryPointQuery(Providers.IocContainer.Current.SecurityControl.CurrentUser.SecurityTicket, DTO.Enums.DeviceType.Phone, Providers.IocContainer.Current.SecurityControl.CurrentUser.InstallationID);
            return AppendQueryStringToExistingUrl(Url, paramstring);
        }

        /// <summary>
        /// Builds the query string for the entrypoint
        /// </summary>
        public static string BuildEntryPointQuery(string userTicket, DorleNex.Shared.DTO.Enums.DeviceType deviceType, string installId)
        {
            string dtype = "unknown";
            switch (deviceType)
            {
                case DorleNex.Shared.DTO.Enums.DeviceType.Phone:
                    dtype = "phone";
                    break;
                case DorleNex.Shared.DTO.Enums.DeviceType.Tablet:
                    dtype = "tablet";
                    break;
                case DorleNex.Shared.DTO.Enums.DeviceType.Desktop:
                    dtype = "desktop";
                    break;
                default:
                    // Unrecognised device types map to "unknown".
                    dtype = "unknown";
                    break;
            }
            // Values are inserted as given, in this fixed order. For example, ticket "abc",
            // install "42" and Tablet give "__ticket=abc&installid=42&devicetype=tablet".
            return $"__ticket={userTicket}&installid={installId}&devicetype={dtype}";
        }
        /// <summary>
        /// Appends a query string to an existing URL
        /// </summary>
        /// <param name="AppendQueryString">The query string should only include the actual query parameters and values; it should not include a path</param>
        public static string AppendQueryStringToExistingUrl(string ExistingUrl, string AppendQueryString)
        {
            string paremPrefix = "?";
            if (string.IsNullOrWhiteSpace(ExistingUrl))
            {
                // A blank URL yields an empty string, and the query is discarded.
                return string.Empty;
            }
            // Any '?' anywhere in the URL switches the separator. So "/home?x=1" plus "a=b" gives
            // "/home?x=1&a=b", while "/home" gives "/home?a=b".
            if (ExistingUrl.Contains(paremPrefix))
            {
                paremPrefix = "&";
            }
            return ExistingUrl + paremPrefix + AppendQueryString;
        }

        #endregion
    }


}
