using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Menu.Collections
{
    public class MenuItemCollectionDTO : Collection<MenuItemDTO>
    {

        /// <summary>
        /// Method to find the menu item using its Feature Key
        /// </summary>
        /// <param name="ID">Feature Key for the menu item</param>
        /// <returns>The menu item or null</returns>
        public MenuItemDTO this[string ID]
        {
            get
            {
                // Blank or null keys never match, and items without a FunctionKey are skipped.
                if (string.IsNullOrWhiteSpace(ID))
                    return null;

                foreach (var item in Items)
                    if (!string.IsNullOrWhiteSpace(item.FunctionKey) && item.FunctionKey.ToLower().Equals(ID.ToLower()))
                        return item;

                return null;
            }
        }


        public void Sort(bool UseDescending = false)
        {
            ((List<MenuItemDTO>)this.Items).Sort(delegate(MenuItemDTO itemA, MenuItemDTO itemB)
            {
                // Ascending by SortOrder. List.Sort is not stable, so items with equal SortOrder
                // may change places.
                if (itemA.SortOrder != itemB.SortOrder)
                    return itemA.SortOrder >= itemB.SortOrder ? 1 : -1;
                else
                    return 0;
            });

            // Each item then sorts its own instances by name.
            foreach (var item in Items)
                item.Sort(false);
        }
    }
}
