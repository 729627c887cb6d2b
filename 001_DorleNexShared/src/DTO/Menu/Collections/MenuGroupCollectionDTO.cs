using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Menu.Collections
{
    public class MenuGroupCollectionDTO : Collection<MenuGroupDTO>
    {

        /// <summary>
        /// Method to find a menu group
        /// </summary>
        /// <param name="ID">Identity of the group being searched for</param>
        /// <returns>Group with the identity, or null if it was not found</returns>
        public MenuGroupDTO this[string ID]
        {
            get
            {
                // A blank ID and no match both give null. Matching ignores case, and groups with a
                // blank Identity never match.
                if (string.IsNullOrWhiteSpace(ID))
                    return null;

                foreach(var item in Items)
                    if (!string.IsNullOrWhiteSpace(item.Identity) && item.Identity.ToLower().Equals(ID.ToLower()))
                        return item;
                                    
                return null;
            }
        }


        /// <summary>
        /// Orders groups by ascending SortOrder, then sorts each group's items. List.Sort is
        /// unstable, so groups with equal SortOrder may swap places.
        /// </summary>
        public void Sort(bool UseDescending = false)
        {
            ((List<MenuGroupDTO>)this.Items).Sort(delegate(MenuGroupDTO groupA, MenuGroupDTO groupB)
            {
                if (groupA.SortOrder != groupB.SortOrder)
                    return groupA.SortOrder >= groupB.SortOrder ? 1 : -1;
                else
                    return 0;
            });

            foreach (var group in this.Items)
                group.Sort(false);
        }
    }
}
