/*
 * Holds a menu as ordered sections of top-level items, where instance items may own sub-items.
 * Selection lives in each item's IsSelected flag: SelectedItem and SetSelectedItem clear every
 * other flag before setting the target's, and SelectedItemLocation turns the selected item into a
 * section/row pair. Flatten produces a list that puts a header item before each section's items,
 * and the URL and key searches run over it. ExpandableMenu builds a second container in which
 * expanded items are followed by their sub-items. Badge counts arrive as BadgeCount data and roll
 * up from sub-items into their parent.
 */
using System;
using DorleNex.Shared.UI.Collections;
using DorleNex.Shared.UI;
using DorleNex.Shared.Logging;
using DorleNex.Shared.DTO.Information;

namespace DorleNex.Shared.UI
{	
	/// <summary>
	/// A position in the menu; -1 in either field is the "not found" sentinel, and both fields
	/// start that way.
	/// </summary>
	public class AMFMenuItemLocation
	{
		public int Section{get;set;}
		public int Row{get;set;}

		/// <summary>
		/// True when either coordinate still holds -1, for example Section 0 with Row -1.
		/// </summary>
		public bool NotFound{
			get{
				if(Section == -1){ return true; }
				if(Row == -1){ return true; }
				return false;
			}
		}

		public AMFMenuItemLocation ()
		{
			Section = -1;
			Row = -1;
		}
	}

	public class AMFMenuContainer
	{
		/// <summary>
		/// Resolves a path in three steps: section by GroupKey, then item by Identity, then, if
		/// InstanceID is given, a sub-item. The top-level item is returned when InstanceID is blank
		/// or the item has no sub-items; null is returned when the instance ID matches no sub-item.
		/// </summary>
		public AMFMenuItem this[AMFMenuItemPath path]{
			get{
                _log.Log("Shared: AMFMenuContainer.this[MenuItemPath path].get : Start", LogLevel.Verbose);
                try
                {
                    AMFMenuSection aSection = Sections[path.GroupKey];
                    if (aSection == null) {
                        return null;
                    }
                    AMFMenuItem aItem = aSection.MenuItems[path.Identity];
                    if (aItem == null) {
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(path.InstanceID) || aItem.SubItems.Count == 0) {
                        return aItem; 
                    }
                    // Only sub-items of the instance type are compared, and the ID match is
                    // case-sensitive, unlike FindSubItem.
                    foreach (AMFMenuItem aSubItem in aItem.SubItems.GetItems<AMFMenuInstanceContentItem>())
                    {
                        AMFMenuInstanceContentItem aContentItem = aSubItem as AMFMenuInstanceContentItem;
                        if (aContentItem.InstanceID == path.InstanceID)
                        {
                            return aContentItem;
                        }
                    }
                    return null;
                }
                finally
                {
                    _log.Log("Shared: AMFMenuItem.this[MenuItemPath path].get : End", LogLevel.Verbose);
                }
			}
		}
		/// <summary>
		/// Order matters: an index in this collection is what SelectedItemLocation reports as
		/// Section.
		/// </summary>
		public AMFMenuSectionCollection Sections{get;set;}
        
		/// <summary>
		/// Returns the first selected item in section order, checking each instance item before its
		/// sub-items. Because IsSelected reads false for any expanded item, an expanded parent is
		/// never returned, though its sub-items can be.
		/// </summary>
		public AMFMenuItem SelectedItem{
			get{
                _log.Log("Shared: AMFMenuContainer.SelectedItem.get : Start", LogLevel.Verbose);
                try
                {
                    foreach (AMFMenuSection aSec in this.Sections)
                    {
                        foreach (AMFMenuItem aItem in aSec.MenuItems)
                        {
                            if (aItem.IsSelected)
                            {
                                return aItem;
                            }
                            if (aItem is AMFMenuInstanceContentItem)
                            {
                                foreach (AMFMenuItem aInnerItem in aItem.SubItems)
                                {
                                    if (aInnerItem.IsSelected)
                                    {
                                        return aInnerItem;
                                    }
                                }
                            }
                        }
                    }
                    return null;
                }
                finally
                {
                    _log.Log("Shared: AMFMenuContainer.SelectedItem.get : End", LogLevel.Verbose);
                }
			}
			// Same clearing pass as SetSelectedItem. If value is null, every flag is cleared first
			// and the final assignment throws.
			set{
                _log.Log("Shared: AMFMenuContainer.SelectedItem.set : Start", LogLevel.Verbose);
                try
                {
                    foreach (AMFMenuSection aSec in this.Sections)
                    {
                        foreach (AMFMenuItem aItem in aSec.MenuItems)
                        {
                            // Reference comparison; skipping the target avoids toggling it false
                            // and then true again, which would raise two PropertyChanged events.
                            if (aItem != value)
                            {
                                aItem.IsSelected = false;
                            }
                            if (aItem is AMFMenuInstanceContentItem)
                            {
                                foreach (AMFMenuItem aInnerItem in aItem.SubItems)
                                {
                                    if (aInnerItem != value)
                                    {
                                        aInnerItem.IsSelected = false;
                                    }
                                }
                            }
                        }
                    }
                    value.IsSelected = true;
                }
                finally
                {
                    _log.Log("Shared: AMFMenuContainer.SelectedItem.set : End", LogLevel.Verbose);
                }
			}
		}

		/// <summary>
		/// Unlike SelectedItem this keeps scanning, so if several items are flagged the last one
		/// wins. With nothing selected it returns a NotFound location.
		/// </summary>
		public AMFMenuItemLocation SelectedItemLocation{
			get{
                _log.Log("Shared: AMFMenuContainer.SelectedItemLocation.get : Start", LogLevel.Verbose);
                try
                {
                    AMFMenuItemLocation aLocation = new AMFMenuItemLocation();
                    foreach (AMFMenuSection aSec in this.Sections)
                    {
                        foreach (AMFMenuItem aItem in aSec.MenuItems)
                        {
                            if (aItem.IsSelected)
                            {
                                aLocation.Section = Sections.IndexOf(aSec);
                                aLocation.Row = aSec.MenuItems.IndexOf(aItem);
                            }
                            if (aItem is AMFMenuInstanceContentItem)
                            {
                                foreach (AMFMenuItem aInnerItem in aItem.SubItems)
                                {
                                    if (aInnerItem.IsSelected)
                                    {
                                        aLocation.Section = Sections.IndexOf(aSec);
                                        int aRow = aSec.MenuItems.IndexOf(aItem);
                                        // Rows count in the expanded view: a parent at row 2 with
                                        // its sub-item at index 1 gives row 2 + 1 + 1 = 4. When
                                        // the parent is collapsed, the parent's own row is
                                        // reported.
                                        if (aItem.IsExpanded)
                                        {
                                            aRow = aRow + aItem.SubItems.IndexOf(aInnerItem) + 1;
                                        }
                                        aLocation.Row = aRow;
                                    }
                                }
                            }
                        }
                    }
                    return aLocation;
                }
                finally
                {
                    _log.Log("Shared: AMFMenuContainer.SelectedItemLocation.get : End", LogLevel.Verbose);
                }
			}
			
		}
        private ILogProvider _log;

		/// <summary>
		/// Every member logs through this provider, so it must be non-null; the menu starts with no
		/// sections.
		/// </summary>
		public AMFMenuContainer(ILogProvider log)
		{
            _log = log;
            _log.Log("Shared: AMFMenuContainer.ctor() : Start", LogLevel.Verbose);
            try
            {
                Sections = new AMFMenuSectionCollection();
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.ctor() : End", LogLevel.Verbose);
            }
        }

		/// <summary>
		/// Builds a new list with one freshly created header item per section, titled with the
		/// section label, followed by that section's top-level items. Sub-items are not included.
		/// For example, sections A{x, y} and B{z} give [A, x, y, B, z].
		/// </summary>
		public AMFMenuItemCollection Flatten(){
            _log.Log("Shared: AMFMenuContainer.Flatten() : Start", LogLevel.Verbose);
            try
            {
                AMFMenuItemCollection aReturnCol = new AMFMenuItemCollection();
                foreach (AMFMenuSection aSection in Sections)
                {
                    AMFMenuSectionItem aItem = new AMFMenuSectionItem(_log, aSection.Label);
                    aReturnCol.Add(aItem);
                    foreach (AMFMenuItem aIt in aSection.MenuItems)
                    {
                        aReturnCol.Add(aIt);
                    }
                }
                return aReturnCol;
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.Flatten() : End", LogLevel.Verbose);
            }
        }

		/// <summary>
		/// Builds a new container whose sections copy the label and identity but hold the same item
		/// objects. An expanded instance item that has sub-items is followed by those sub-items, so
		/// [a (expanded, s1, s2), b] becomes [a, s1, s2, b]. Every other item is added as it is.
		/// </summary>
		public AMFMenuContainer ExpandableMenu{
			get{
                _log.Log("Shared: AMFMenuContainer.ExpandableMenu() : Start", LogLevel.Verbose);
                try
                {
                    AMFMenuContainer aReturnCont = new AMFMenuContainer(_log);
                    foreach (AMFMenuSection aSection in Sections)
                    {
                        AMFMenuSection aExpandedSection = new AMFMenuSection();
                        aExpandedSection.Label = aSection.Label;
                        aExpandedSection.Identity = aSection.Identity;
                        foreach (AMFMenuItem aItem in aSection.MenuItems)
                        {
                            if (aItem is AMFMenuInstanceContentItem)
                            {
                                AMFMenuInstanceContentItem aIt = (aItem as AMFMenuInstanceContentItem);
                                if (aIt.SubItems.Count == 0)
                                {
                                    aExpandedSection.MenuItems.Add(aIt);
                                    continue;
                                }
                                if (aIt.IsExpanded)
                                {
                                    aExpandedSection.MenuItems.Add(aIt);
                                    foreach (AMFMenuItem aInnerIt in aIt.SubItems)
                                    {
                                        // This flag is set on the shared sub-item objects
                                        // themselves, so it stays true in this container too.
                                        aInnerIt.IsSubItem = true;
                                        aExpandedSection.MenuItems.Add(aInnerIt);
                                    }
                                    continue;
                                }
                                aExpandedSection.MenuItems.Add(aIt);
                                continue;
                            }
                            aExpandedSection.MenuItems.Add(aItem);
                        }
                        aReturnCont.Sections.Add(aExpandedSection);
                    }
                    return aReturnCont;
                }
                finally
                {
                    _log.Log("Shared: AMFMenuContainer.ExpandableMenu() : End", LogLevel.Verbose);
                }
			}
			
		}
		
		/// <summary>
		/// Case-insensitive substring match on Url, checked only for top-level instance items in
		/// Flatten order; returns the first match or null. A null Url on an instance item throws
		/// when it is reached.
		/// </summary>
		public AMFMenuItem FindItemWithUrl(string url){
            _log.Log("Shared: AMFMenuContainer.FindItemWithUrl(string url) : Start", LogLevel.Verbose);
            try
            {
                foreach (AMFMenuItem aItem in Flatten())
                {
                    if ((aItem is AMFMenuInstanceContentItem) && (aItem as AMFMenuInstanceContentItem).Url.ToLower().Contains(url.ToLower()))
                    {
                        return aItem;
                    }
                }
                return null;
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.FindItemWithUrl(string url) : End", LogLevel.Verbose);
            }
			
		}
		
		/// <summary>
		/// Checks top-level items, then direct sub-items, through AMFMenuSection.Contains; returns
		/// the first matching section or null.
		/// </summary>
		public AMFMenuSection FindSectionContainingItem( AMFMenuItem item)
		{
            _log.Log("Shared: AMFMenuContainer.FindSectionContainingItem(AMFMenuItem item) : Start", LogLevel.Verbose);
            try
            {
                foreach (AMFMenuSection aSection in Sections)
                {
                    if (aSection.Contains(item))
                    {
                        return aSection;
                    }
                }
                return null;
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.FindSectionContainingItem(AMFMenuItem item) : End", LogLevel.Verbose);
            }
        }
		
		/// <summary>
		/// Case-insensitive equality on Identity, limited to top-level instance items because it
		/// searches Flatten; header items and other types are skipped.
		/// </summary>
		public AMFMenuItem FindItem(string functionKey)
		{
            _log.Log("Shared: AMFMenuContainer.FindItem(String functionKey) : Start", LogLevel.Verbose);
            try
            {
                foreach (AMFMenuItem aItem in Flatten())
                {
                    if ((aItem is AMFMenuInstanceContentItem) && aItem.Identity.ToLower().Equals(functionKey.ToLower()))
                    {
                        return aItem;
                    }
                }
                return null;
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.FindItem(String functionKey) : Start", LogLevel.Verbose);
            }
		}
		
		
		/// <summary>
		/// Same single-selection pass as the SelectedItem setter: every other item and every
		/// sub-item of an instance item is cleared, then anItem is flagged; a null anItem throws at
		/// the end.
		/// </summary>
		public void SetSelectedItem(AMFMenuItem anItem)
		{
            _log.Log("Shared: AMFMenuContainer.SetSelectedItem(AMFMenuItem anItem) : Start", LogLevel.Verbose);
            try
            {
                foreach (AMFMenuSection aSec in Sections)
                {
                    foreach (AMFMenuItem aItem in aSec.MenuItems)
                    {
                        if (aItem != anItem)
                        {
                            aItem.IsSelected = false;
                        }
                        if (aItem is AMFMenuInstanceContentItem)
                        {
                            foreach (AMFMenuItem aInnerItem in aItem.SubItems)
                            {
                                if (aInnerItem != anItem)
                                {
                                    aInnerItem.IsSelected = false;
                                }
                            }
                        }
                    }
                }
                anItem.IsSelected = true;
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.SetSelectedItem(AMFMenuItem anItem) : End", LogLevel.Verbose);
            }
        }
		
		/// <summary>
		/// Finds the top-level instance item by data.Key. If it has sub-items, only the one
		/// matching data.Instance.Key gets the count, and the parent becomes their sum; for
		/// example, sub-items 2 and 5 with the first updated to 3 give a parent count of 8. If no
		/// sub-item matches, nothing changes. A missing count is stored as 0.
		/// </summary>
		public void UpdateBadgeCount(BadgeCount data)
		{
            _log.Log("Shared: AMFMenuContainer.UpdateBadgeCount(BadgeCount data) : Start", LogLevel.Verbose);
            try
            {
                AMFMenuItem aMenuItem = FindItem(data.Key);
                if (aMenuItem != null)
                {
                    if (aMenuItem.SubItems.Count != 0)
                    {
                        AMFMenuItem aItem = aMenuItem.FindSubItem(data.Instance.Key);
                        if (aItem != null)
                        {
                            if (data.Count.HasValue)
                            {
                                aItem.BadgeCount = data.Count.Value;
                            }
                            else
                            {
                                aItem.BadgeCount = 0;
                            }
                            aMenuItem.RecalculateBadgeCount();
                            return;
                        }
                    }
                    else
                    {
                        aMenuItem.BadgeCount = data.Count.HasValue ? data.Count.Value : 0;
                    }
                }
            }
            finally
            {
                _log.Log("Shared: AMFMenuContainer.UpdateBadgeCount(BadgeCount data) : End", LogLevel.Verbose);
            }
        }
	}

	/// <summary>
	/// A labelled, identified group of top-level menu items; both constructors start it with an
	/// empty items collection.
	/// </summary>
	public class AMFMenuSection
	{
		public override string ToString()
		{
            return string.Format("[AMFMenuSection: Label={0}, \r\nItems={1}\r\n\r\n, Identity={2}]", new object[] {
                this.Label,
                this.MenuItems,
                this.Identity
            });
		}

		
		public AMFMenuSection ()
		{
			MenuItems = new AMFMenuItemCollection();
		}
		
		public AMFMenuSection (string label) : this()
		{
			Label = label;
		}
			
		public string Label{get;set;}
		public AMFMenuItemCollection MenuItems{get;set;}
		public string Identity {get;set;}

		/// <summary>
		/// Searches one level down only: top-level items, then each item's direct sub-items.
		/// </summary>
		public bool Contains(AMFMenuItem checkItem){
			bool aResult = MenuItems.Contains(checkItem);
			if(!aResult)
            {
				foreach (AMFMenuItem aItem in MenuItems) {
					if (aItem.SubItems.Contains(checkItem)) {
						return true;
					}

				}
			}
	        return aResult;
        }
	}

	/// <summary>
	/// The address used by the container's indexer: section key, item identity, and an optional
	/// instance ID that picks a sub-item.
	/// </summary>
	public class AMFMenuItemPath
	{
		public string GroupKey {get;set;}
		public string Identity {get;set;}
		public string InstanceID{get;set;}

		public override string ToString()
		{
            return string.Format("[MenuItemPath: GroupKey={0}, Identity={1}, InstanceID={2}]", GroupKey, Identity, InstanceID);
		}
	}
}
