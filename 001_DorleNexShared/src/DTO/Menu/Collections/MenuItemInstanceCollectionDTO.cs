using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Menu.Collections
{
    public class MenuItemInstanceCollectionDTO: Collection<MenuItemInstanceDTO>
    { 
        /// <summary>
        /// Method to find an instance in the collection
        /// </summary>
        /// <param name="ID">Identity to look for</param>
        /// <returns>The item or null</returns>
        public MenuItemInstanceDTO this[string ID]
        {
            get
            {
                // Case-insensitive match on InstanceKey, first match returned. ID and every
                // InstanceKey must be non-null.
                foreach (var item in Items)
                    if (item.InstanceKey.ToLower().Equals(ID.ToLower()))
                        return item;

                return null;
            }
        }

        public void Sort(bool UseDescending = false)
        {
            ((List<MenuItemInstanceDTO>)this.Items).Sort(delegate(MenuItemInstanceDTO x, MenuItemInstanceDTO y)
            {
                // Culture-sensitive comparison of InstanceName, where a null name sorts first.
                return string.Compare(x.InstanceName, y.InstanceName);
            });
        }
    }
}
