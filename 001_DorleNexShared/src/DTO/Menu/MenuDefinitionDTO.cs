/*
 * Builds a three-level menu of groups, items and instances from the user's application features,
 * and later applies badge counts to it. Process merges each feature into m_Groups. It finds or
 * creates the group by tag key, the item by feature key and the instance by instance key, then
 * sorts the whole tree. Because m_Groups is extended rather than replaced, calling Process again
 * merges into the existing menu. UpdateBadgeCounts uses FindItems to reach every item with a given
 * key across all groups.
 */
using DorleNex.Shared.Constants;
using DorleNex.Shared.DTO.Core;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Menu.Application.Collections;
using DorleNex.Shared.DTO.Menu.Collections;
using DorleNex.Shared.DTO.Information.Collections;
using DorleNex.Shared.Providers;
namespace DorleNex.Shared.DTO.Menu
{
    public class MenuDefinitionDTO
    {
        #region Private Variables

        private MenuGroupCollectionDTO m_Groups;
        #endregion

        #region Accessors

        public MenuGroupCollectionDTO Groups
        {
            get { return m_Groups; }
            set { m_Groups = value; }
        }

        /// <summary>
        /// Returns true when there are no groups or every group has no items. Instance counts are
        /// not checked.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Groups.Count == 0)
                    return true;

                foreach (var group in Groups)
                {
                    if (group.Items.Count != 0)
                        return false;
                }
                return true;
            }
        }
        #endregion

        #region Constructors

        public MenuDefinitionDTO()
        {
            m_Groups = new MenuGroupCollectionDTO();
        }
        #endregion

        #region Public Methods

        public void Process(ApplicationFeatureCollectionDTO Data, MenuGroupIngType Grouping, bool IgnoreEmpty = false)
        {
            // An empty feature list throws unless IgnoreEmpty is set. In that case the method only
            // re-sorts the existing groups.
            if (Data.Count == 0 && !IgnoreEmpty)
                throw new System.Exception(Messages.kNoAccessProvided);

            foreach (var featureItem in Data)
            {
                // This is the user's chosen default instance for the feature. Its Value is
                // compared with the feature's instance key further down to set IsDefault.
                var defaultInstance = IocContainer.Current.SecurityControl.CurrentUser.InstanceMap.Items[featureItem.Key];

                // Get the group
                var groupTag = Grouping == MenuGroupIngType.Application ? "Application" : "Group";
                // Application grouping reads the "Application" tag. Any other grouping reads the
                // "Group" tag.
                var groupDetails = featureItem.Tags[groupTag];

                // Groups are matched by key ignoring case. The first feature with a new group key
                // supplies the group's label, icon and order.
                var group = m_Groups[groupDetails.Key];
                if (group == null)
                {
                    group = new MenuGroupDTO(groupDetails.Key);
                    group.Label = groupDetails.DisplayName;
                    group.IconID = groupDetails.IconName;
                    group.SortOrder = groupDetails.Order;
                    m_Groups.Add(group);
                }

                // Items are matched by feature key ignoring case within the group. The label comes
                // from the tag's FeatureDisplayName. The order is the feature's own Order under
                // Application grouping and the tag's FeatureOrder otherwise.
                var item = group.Items[featureItem.Key];
                if (item == null)
                {
                    item = new MenuItemDTO(featureItem.Key);
                    item.Label = groupDetails.FeatureDisplayName;
                    item.IconID = featureItem.IconName;
                    item.SortOrder = Grouping == MenuGroupIngType.Application ? featureItem.Order : groupDetails.FeatureOrder;
                    item.ShowSubTitle = featureItem.ShowInstanceName;
                    group.Items.Add(item);
                }

                // Instances are matched by key ignoring case, so the feature's Instance and its
                // Key must not be null.
                var instance = item.Instances[featureItem.Instance.Key];
                if (instance == null)
                {
                    instance = new MenuItemInstanceDTO(featureItem.Instance.Key);
                    item.Instances.Add(instance);
                }

                // These fields are overwritten on every pass, so a later feature with the same
                // item and instance key replaces the URL, count and name.
                instance.URL = featureItem.Url;
                instance.BadgeCount = featureItem.Count;
                instance.InstanceName = featureItem.Instance.DisplayName;
                // IsDefault is set only when the map has an entry whose Value equals this instance
                // key, using an exact comparison.
                instance.IsDefault = defaultInstance != null && defaultInstance.Value == featureItem.Instance.Key;

                // The "Application" tag is read whatever grouping is used, and its key becomes the
                // instance's ApplicationKey.
                var appTag = featureItem.Tags["Application"];
                instance.ApplicationKey = appTag.Key;
            }
            
            // Sorts groups by SortOrder, then each group's items by SortOrder, then each item's
            // instances by name.
            Groups.Sort(false);
        }

        /// <summary>
        /// For each record, every item with the record's key gets the count on its matching
        /// instance, and a null count is copied as null too. Records whose instance is not in the
        /// menu are skipped.
        /// </summary>
        public void UpdateBadgeCounts(BadgeCountCollection badgeCountData)
        {
            foreach (var badgeRecord in badgeCountData)
            {
                foreach (var item in FindItems(badgeRecord.Key))
                {
                    var instance = item.Instances[badgeRecord.Instance.Key];
                    if (instance != null)
                        instance.BadgeCount = badgeRecord.Count;
                }
            }
        }

        /// <summary>
        /// Returns at most one item per group, the first key match ignoring case. A feature placed
        /// in two groups therefore yields two items.
        /// </summary>
        public MenuItemCollectionDTO FindItems(string FeatureKey)
        {
            var retList = new MenuItemCollectionDTO();
            foreach (var group in Groups)
            {
                var item = group.Items[FeatureKey];
                if (item != null)
                    retList.Add(item);
            }

            return retList;
        }
        
        #endregion
    }
}
