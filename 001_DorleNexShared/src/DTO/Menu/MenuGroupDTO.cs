/*
 * Represents one menu group with an identity, label, icon, sort order and its items. Sort hands
 * off to the item collection, which orders the items by SortOrder and then sorts each item's
 * instances.
 */
using DorleNex.Shared.DTO.Menu.Collections;
using DorleNex.Shared.DTO.Menu.Application;
using DorleNex.Shared.DTO.Core;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.DTO.Menu
{
    public class MenuGroupDTO
    {
        #region Private Variables

        private MenuItemCollectionDTO m_Items;
        #endregion

        #region Accessors

        public string Identity { get; set; }

        public string Label { get; set; }

        public string IconID { get; set; }

        public MenuItemCollectionDTO Items
        {
            get { return m_Items; }
            set { m_Items = value; }
        }

        public int SortOrder { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Items starts empty so that Process can add to it directly.
        /// </summary>
        public MenuGroupDTO()
        {
            m_Items = new MenuItemCollectionDTO();
        }

        /// <summary>
        /// Sets the identity that MenuGroupCollectionDTO matches by, ignoring case.
        /// </summary>
        public MenuGroupDTO(string ID): this()
        {
            Identity = ID;
        }

        #endregion


        #region Public Methods

        public void Sort(bool UseDescending = false)
        {
            Items.Sort(false);
        }

        #endregion
    }
}
