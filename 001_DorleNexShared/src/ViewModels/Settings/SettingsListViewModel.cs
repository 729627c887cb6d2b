/*
 * Builds the settings menu from two sources: fixed local sections for information and options,
 * skipped when m_WebOnly is set, and the current user's server-supplied settings groups. Each
 * server item becomes a view entry whose URL carries a query built from the user's ticket and
 * installation id, with one sub-entry per instance. Option items are edited through ProcessOption
 * or ToggleFlagValue, both of which funnel into UpdateValue, which writes the user's data store
 * and triggers reloads. RefreshViewModelWithMenuData flattens the container into the MenuItems
 * list the view binds to.
 */
using DorleNex.Shared.Constants;
using DorleNex.Shared.Logging;
using System;
using System.Collections.Generic;

using DorleNex.Shared.UI;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Models;
using DorleNex.Shared.DTO.Menu;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.SharedUI.Models;
using DorleNex.Shared.ViewModels.Core;

namespace DorleNex.Shared.ViewModels.Settings
{
    public class SettingsListViewModel : SharedMenuViewModel
    {
        /// <summary>
        /// When true, only server-supplied groups appear in the menu.
        /// </summary>
        readonly bool m_WebOnly;

        // Top Level Options                            
        public AMFMenuOptionItem<int> GroupingMenuItem
        {
            // Each read returns a new item; the selectable values 0 and 1 pair by position with
            // the two labels.
            get
            {
                return new AMFMenuOptionItem<int>(_log)
                {
                    Title = "Grouping Mode",
                    OptionKey = OptionKeys.kGroupMode,
                    DefaultValue = 0,
                    SelectableValues = new List<object>() { 0, 1 },
                    Labels = new List<string>() { NameConstants.OptionNames.kApplicationModeName, NameConstants.OptionNames.kGroupModeName },
                    Mode = OptionMode.MultipleChoice,
                    ValueChangedEventId = Events.Options.kMenuGroupingModechanged
                };
            }
        }

        public AMFMenuOptionItem<int> ErrorVerbosityItem
        {
            // Flag mode with default 0; its value is flipped through ToggleFlagValue.
            get
            {
                return new AMFMenuOptionItem<int>(_log)
                {
                    Title = "Enable Verbose Errors",
                    OptionKey = OptionKeys.kVerboseErrors,
                    DefaultValue = 0,
                    Mode = OptionMode.Flag,
                    ValueChangedEventId = Events.Options.kShowVerboseErrorsChanged
                };
            }
        }

        public AMFMenuButtonItem ErrorLogItem
        {
            get
            {
                return new AMFMenuButtonItem(_log)
                {
                    Title = "View Error Log",
                    Command = () => IocContainer.Current.UIProvider.ShowErrorLog(),
                    IsDrillDown = true
                };
            }
        }

        public AMFMenuButtonItem AboutItem
        {
            get
            {
                var name = "About Workspace Mobile";
                return new AMFMenuButtonItem(_log)
                {
                    Title = name,
                    Command = () => IocContainer.Current.UIProvider.ShowAboutScreen(),
                    IsDrillDown = true
                };
            }
        }

        /// <summary>
        /// This overload builds no menu; the other constructors call LoadMenuFromUser after storing
        /// their settings.
        /// </summary>
        public SettingsListViewModel(ILogProvider log) : base(log)
        {
        }

        public SettingsListViewModel(ILogProvider log, AMFMenuFlattenMode FlattenMode) : this(log)
        {
            m_FlattenMode = FlattenMode;
            LoadMenuFromUser();
        }

        /// <summary>
        /// The flags are stored before LoadMenuFromUser runs, because the load reads m_WebOnly and
        /// m_FlattenMode and the refresh it may trigger reads m_ExcludeSections.
        /// </summary>
        public SettingsListViewModel(ILogProvider log, bool WebOnly, AMFMenuFlattenMode FlattenMode = AMFMenuFlattenMode.Standard, bool ExcludeSection = false) : this(log)
        {
            m_WebOnly = WebOnly;
            m_FlattenMode = FlattenMode;
            m_ExcludeSections = ExcludeSection;
            LoadMenuFromUser();
        }

        public override void UpdateSelectedItem(AMFMenuItem Item)
        {
            // Section headers cannot be selected; selecting one leaves the current selection
            // untouched.
            if (Item is AMFMenuSectionItem)
            {
                return;
            }

            foreach (var item in MenuItems)
            {
                item.IsSelected = false;
            }

            // A null Item clears every selection without marking a new one.
            if (Item != null)
            {
                Item.IsSelected = true;
            }
        }

        public override void LoadMenuFromUser()
        {
            var user = IocContainer.Current.SecurityControl.CurrentUser;
            // The same query string is appended to every item and instance URL built below.
            var urlQueryString = BuildEntryPointQuery(user.SecurityTicket, DeviceType.Phone, user.InstallationID);

            // Create container
            AMFMenuContainer container = new AMFMenuContainer(_log);

            // The local Information and Options sections come before the server groups.
            if (!m_WebOnly)
            {
                AMFMenuSection infoSection = new AMFMenuSection("Information");
                infoSection.MenuItems.Add(AboutItem);
                container.Sections.Add(infoSection);

                AMFMenuSection options = new AMFMenuSection("Options");
                options.MenuItems.Add(GroupingMenuItem);
                options.MenuItems.Add(ErrorLogItem);
                container.Sections.Add(options);
            }

            foreach (var group in user.SettingsMenu.Groups)
            {
                AMFMenuSection section = new AMFMenuSection(group.Label);
                section.Identity = group.Identity;

                foreach (MenuItemDTO item in group.Items)
                {
                    AMFMenuInstanceContentItem newMenuItem = new AMFMenuInstanceContentItem(_log);

                    // The top-level entry opens the default or first instance; every instance,
                    // including that one, is also added as a sub-entry with its own URL and its
                    // instance name as subtitle.
                    var menuItemInstance = item.DefaultOrFirstInstance();

                    var instanceUrl = AppendQueryStringToExistingUrl(menuItemInstance.URL, urlQueryString);

                    newMenuItem.ItemType = AMFMenuItemType.View;
                    newMenuItem.Title = item.Label;
                    newMenuItem.IconID = item.IconID;
                    newMenuItem.Url = instanceUrl;
                    newMenuItem.InstanceID = menuItemInstance.InstanceKey;
                    newMenuItem.ApplicationID = menuItemInstance.ApplicationKey;
                    newMenuItem.Identity = item.FunctionKey;

                    foreach (var instance in item.Instances)
                    {
                        AMFMenuInstanceContentItem instanceItem = new AMFMenuInstanceContentItem(_log);

                        instanceItem.ItemType = AMFMenuItemType.View;
                        instanceItem.Title = item.Label;
                        instanceItem.IconID = item.IconID;
                        instanceItem.Identity = item.FunctionKey;
                        instanceItem.Url = AppendQueryStringToExistingUrl(instance.URL, urlQueryString);
                        instanceItem.InstanceID = instance.InstanceKey;
                        instanceItem.ApplicationID = menuItemInstance.ApplicationKey;
                        instanceItem.SubTitle = instance.InstanceName;
                        instanceItem.IsSubItem = true;

                        newMenuItem.SubItems.Add(instanceItem);
                    }

                    section.MenuItems.Add(newMenuItem);
                }

                container.Sections.Add(section);
            }

            MenuContainer = container;

            // Other flatten modes only replace the container and leave MenuItems as they were.
            if (m_FlattenMode == AMFMenuFlattenMode.Standard)
            {
                RefreshViewModelWithMenuData();
            }
        }

        /// <summary>
        /// Only MultipleChoice options open a lookup list, whose callback passes the chosen value
        /// to UpdateValue; other modes do nothing here.
        /// </summary>
        public void ProcessOption(AMFMenuOptionItem item, object Context, Action ReloadAction)
        {
            if (item.Mode == OptionMode.MultipleChoice)
            {
                IocContainer.Current.UIProvider.ShowLookupList(Context, item.Title, item.Value, item.SelectableValues, item.Labels, (sender, args, value) =>
                {
                    UpdateValue(item, value, ReloadAction);
                });
            }
        }

        /// <summary>
        /// Acts only when newValue differs from the stored value: it writes and synchronises the
        /// data store, rebuilds the main menu if the grouping option changed, then calls
        /// reloadAction. A missing stored value is treated as "-1", so a first choice of 0 or 1
        /// counts as a change.
        /// </summary>
        public void UpdateValue(AMFMenuOptionItem item, object newValue, Action reloadAction)
        {
            var user = IocContainer.Current.SecurityControl.CurrentUser;

            var currentValue = user.DataStore[item.OptionKey];

            if (currentValue == null)
            {
                currentValue = "-1";
            }

            // Equals compares the stored object with newValue by type as well as value, so a
            // stored int 1 and a boolean true are not equal.
            if (!currentValue.Equals(newValue))
            {
                user.DataStore[item.OptionKey] = newValue;
                user.DataStore.Synchronise();

                // GroupingMenuItem builds a new item here only so its option key can be read.
                if (item.OptionKey == GroupingMenuItem.OptionKey)
                {
                    IocContainer.Current.UIProvider.MenuController.ViewModel.RebuildFromUser();
                }

                reloadAction?.Invoke();
            }
        }

        public void ToggleFlagValue(AMFMenuOptionItem item, Action reloadAction)
        {
            // Convert.ToBoolean turns 0 into false and any other number into true; UpdateValue
            // stores the negated bool.
            var existingFlag = Convert.ToBoolean(item.Value);
            UpdateValue(item, !existingFlag, reloadAction);
        }

        public override void RefreshViewModelWithMenuData()
        {
            // Clearing first keeps repeated refreshes from duplicating entries.
            MenuItems.Clear();

            foreach (var item in MenuContainer.ExpandableMenu.Flatten())
            {
                // With m_ExcludeSections set, section headers are dropped and only their items
                // remain in the flat list.
                if (m_ExcludeSections)
                {
                    if (item.ItemType != AMFMenuItemType.Section)
                    {
                        MenuItems.Add(item);
                    }
                }
                else
                {
                    MenuItems.Add(item);
                }
            }
        }
    }
}
