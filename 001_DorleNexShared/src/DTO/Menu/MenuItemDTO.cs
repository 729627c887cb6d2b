/*
 * Represents one menu entry for a feature with all the instances it can open. SetDefaultInstance
 * and DefaultOrFirstInstance manage the single instance to open by default, and Sort orders the
 * instances by name.
 */
using DorleNex.Shared.DTO.Menu.Collections;
using DorleNex.Shared.DTO.Core;
using DorleNex.Shared.Providers;
using DorleNex.Shared.DTO.Menu.Application;
using Xamarin.Forms;

namespace DorleNex.Shared.DTO.Menu
{
    public class MenuItemDTO
    {
        #region Private Variables

        private MenuItemInstanceCollectionDTO m_Instances;
        #endregion

        #region Accessors

        public string FunctionKey { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        public string IconID { get; set; }

        public MenuItemInstanceCollectionDTO Instances
        {
            get { return m_Instances; }
            set { m_Instances = value; }
        }

        public int SortOrder { get; set; }
        public bool ShowSubTitle { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Instances starts empty and ShowSubTitle defaults to true. Process overwrites
        /// ShowSubTitle from the feature.
        /// </summary>
        public MenuItemDTO()
        {
            m_Instances = new MenuItemInstanceCollectionDTO();
            ShowSubTitle = true;
        }

        public MenuItemDTO(string Key):this()
        {
            FunctionKey = Key;
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Clears every flag first, so after the call at most the named instance is the default. An
        /// unknown id leaves no default, and instanceID must not be null because the lookup
        /// lowercases it.
        /// </summary>
        public void SetDefaultInstance(string instanceID)
        {
            // Reset any existing
            foreach(var instance in Instances)            
                instance.IsDefault = false;
                        
            var defaultInstance = Instances[instanceID];
            if (defaultInstance != null)
                defaultInstance.IsDefault = true;
        }

        /// <summary>
        /// Returns the first instance flagged as default, otherwise the first in the list, or null
        /// when there are none. For example [A, B(default)] gives B and [A, B] gives A. List order
        /// follows the last Sort, by InstanceName.
        /// </summary>
        public MenuItemInstanceDTO DefaultOrFirstInstance()
        {
            if (m_Instances.Count == 0)
                return null;

            foreach (var instance in m_Instances)
                if (instance.IsDefault)
                    return instance;

            return m_Instances[0];
        }

        public void Sort(bool UseDescending = false)
        {
            Instances.Sort(false);
        }
        #endregion

    }
}
