/*
 * Describes one feature that is available within one instance. Tags, keyed by tag name such as
 * "Application" or "Group", carry the grouping, labels and ordering that MenuDefinitionDTO.Process
 * reads to build the menu.
 */
using System.Collections.Generic;
using DorleNex.Shared.DTO.Core;

namespace DorleNex.Shared.DTO.Menu.Application
{ 
    public class ApplicationFeatureDTO
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
        public string Url { get; set; }
        public string IconName { get; set; }
        public string IconUrl { get; set; }
        public SerializableDictionary<string, FeatureTagDTO> Tags { get; set; }
        public SerializableDictionary<string, string> Settings { get; set; }
        public int? Count { get; set; }
        public string CountUrl { get; set; }
        public InstanceDTO Instance { get; set; }
        public int Order { get; set; }
        public bool ShowInstanceName { get; set; }

        /// <summary>
        /// Tags starts empty and Settings stays null. ShowInstanceName defaults to true, and
        /// Process copies it into the menu item's ShowSubTitle.
        /// </summary>
        public ApplicationFeatureDTO()
        {
            Tags = new SerializableDictionary<string, FeatureTagDTO>();
            ShowInstanceName = true;
        }
    }
       
    /// <summary>
    /// A dictionary of tags keyed by string, with nothing added to Dictionary.
    /// </summary>
    public class FeatureDictionaryDTO:Dictionary<string, FeatureTagDTO>
    {

    }

    public class FeatureTagDTO
    {      
        public string Key { get; set; }
        public string DisplayName { get; set; }
        public string FeatureDisplayName { get; set; }
        public string IconName { get; set; }
        public string IconUrl { get; set; }
        /// <summary>
        /// Process uses Order as the group's sort order. It uses FeatureOrder for the item's
        /// position when grouping by "Group".
        /// </summary>
        public int Order { get; set; }
        public int FeatureOrder { get; set; }
    }

    /// <summary>
    /// Process matches Key against menu instance keys and badge records.
    /// </summary>
    public class InstanceDTO
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
    }   

    
}
