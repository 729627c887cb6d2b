/*
 * Defines the abstract base for the menu item types here and a subclass that carries arbitrary
 * content. Display properties raise PropertyChanged only when their value actually changes;
 * Identity, GUID and the expansion flags do not notify at all. Sub-items are created on first
 * access, can be found by instance ID, and supply the parent's badge total through
 * RecalculateBadgeCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DorleNex.Shared.Models;
using DorleNex.Shared.Logging;
using DorleNex.Shared.UI.Collections;


namespace DorleNex.Shared.UI
{
	
    public class AMFMenuContentItem : AMFMenuItem
    {
        private object m_Content;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, unlike the base
        /// class properties.
        /// </summary>
        public object Content
        {
            get
            {
                return m_Content;
            }
            set
            {
                m_Content = value;
                OnPropertyChanged("Content");
            }
        }

        public AMFMenuContentItem (ILogProvider log) : base(log)
        {
            
        }
	}
	
    public abstract class AMFMenuItem : INotifyPropertyChanged
    {
        private string m_Identity;

        /// <summary>
        /// Each item gets a new GUID in "N" format (32 hex digits, no hyphens), and IconID starts
        /// as an empty string rather than null.
        /// </summary>
        public AMFMenuItem(ILogProvider log)
        {
            this.IconID = "";
            GUID = Guid.NewGuid().ToString("N");
            _log = log;
        }

        private string m_Title;
        private string m_SubTitle;
        private AMFMenuItemType m_ItemType;
        private string m_IconID;
        private AMFMenuItemCollection m_SubItems;
        private int m_BadgeCount;
        private bool m_IsSelected;
        private ILogProvider _log;

        public string GUID { get; set; }
        public string Title {
            get
            {
                return this.m_Title;
            }
            set
            {
                if (m_Title != value)
                {
                    m_Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        public string SubTitle {
            get
            {
                return this.m_SubTitle;
            }
            set
            {
                if (m_SubTitle != value)
                {
                    m_SubTitle = value;
                    OnPropertyChanged("SubTitle");
                }
            }
        }
        public AMFMenuItemType ItemType {
            get
            {
                return this.m_ItemType;
            }
            set
            {
                if (m_ItemType != value)
                {
                    m_ItemType = value;
                    OnPropertyChanged("ItemType");
                }
            }
        }
        public string IconID {
            get
            {
                return this.m_IconID;
            }
            set
            {
                if (m_IconID != value)
                {
                    m_IconID = value;
                    OnPropertyChanged("IconID");
                }
            }
        }
        /// <summary>
        /// Created on first read, so callers can test Count without a null check; storing null just
        /// means the next read creates an empty collection.
        /// </summary>
        public AMFMenuItemCollection SubItems {
            get
            {
                if (m_SubItems == null)
                {
                    m_SubItems = new AMFMenuItemCollection();
                }
                return this.m_SubItems;
            }
            set
            {
                this.m_SubItems = value;
            }
        }

        public bool AutoDeselect { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsSubItem { get; set; }
        public string Identity
        {
            get
            {
                return this.m_Identity;
            }
            set
            {
                this.m_Identity = value;
            }
        }
        /// <summary>
        /// An expanded item always reads as unselected, but its stored flag is kept, so collapsing
        /// it can show an earlier selection again. The event fires only when the stored flag
        /// changes.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                if (this.IsExpanded)
                {
                    return false;
                }
                return this.m_IsSelected;
            }
            set
            {
                if (this.m_IsSelected != value)
                {
                    this.m_IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public int BadgeCount
        {
            get
            {
                return this.m_BadgeCount;
            }
            set
            {
                if (m_BadgeCount != value)
                {
                    m_BadgeCount = value;
                    OnPropertyChanged("BadgeCount");
                }
            }
        }

        public bool DontUpdateLastItem { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler aHandler = this.PropertyChanged;
            if (aHandler != null)
            {
                aHandler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Case-insensitive InstanceID match over sub-items of the instance type; returns the first
        /// match or null. A null InstanceID on a compared sub-item throws.
        /// </summary>
        public AMFMenuItem FindSubItem(string instanceID)
        {
            _log.Log("Shared: AMFMenuItem.FindSubItem(String instanceID) : Start", LogLevel.Verbose);
            try
            {
                if (this.SubItems.Count == 0)
                {
                    return null;
                }
                IEnumerable<AMFMenuInstanceContentItem> aItems = (from aItem in this.SubItems.GetItemList<AMFMenuInstanceContentItem>()
                                                                  where aItem.InstanceID.ToLower().Equals(instanceID.ToLower())
                                                                  select aItem);
                if (aItems.Count<AMFMenuInstanceContentItem>() == 0)
                {
                    return null;
                }
                return aItems.First<AMFMenuInstanceContentItem>();
            }
            finally
            {
                _log.Log("Shared: AMFMenuItem.FindSubItem(String instanceID) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Sets this item's badge to the sum of its direct sub-items' badges, for example 2 + 0 + 5
        /// = 7. With no sub-items the existing count is left as it is rather than reset.
        /// </summary>
        public void RecalculateBadgeCount()
        {
            _log.Log("Shared: AMFMenuItem.FindSubItem(String instanceID) : Start", LogLevel.Verbose);
            try
            {
                if (this.SubItems.Count == 0)
                {
                    return;
                }
                int aCount = 0;
                foreach (AMFMenuItem aItem in this.SubItems)
                {
                    aCount += aItem.BadgeCount;
                }
                this.BadgeCount = aCount;
            }
            finally
            {
                _log.Log("Shared: AMFMenuItem.FindSubItem(String instanceID) : End", LogLevel.Verbose);
            }

        }

        /// <summary>
        /// The SubItems collection's own text is embedded between line breaks.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[AMFMenuItem: Title={0}, SubTitle={1}, ItemType={2}, IconID={3}, Items=\r\n{4}\r\n, AutoDeselect={5}, IsExpanded={6}, IsSubItem={7}, Identity={8}, IsSelected={9}, BadgeCount={10}, GUID={11}]",
                this.Title,
                this.SubTitle,
                this.ItemType,
                this.IconID,
                this.SubItems,
                this.AutoDeselect,
                this.IsExpanded,
                this.IsSubItem,
                this.Identity,
                this.IsSelected,
                this.BadgeCount,
                this.GUID);
        }
    }
}
