using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Menu.Application.Collections;
using DorleNex.Shared.DTO.Network.Menu;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Responses
{
    /// <summary>
    /// Holds the features in a user's menu, and any settings the environment needs to know (e.g Citrix).
    /// </summary>
    public class ApplicationMenuConfiguration
    {
        #region ctor
        /// <summary>
        /// Features and Errors start empty so callers can add to them directly; Settings and User
        /// stay null until assigned.
        /// </summary>
        public ApplicationMenuConfiguration()
        {
            Features = new ApplicationFeatureCollectionDTO();
            Errors = new List<ApplicationFeatureError>();
        }
        #endregion

        #region Public Properties
        public ApplicationFeatureCollectionDTO Features { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        public MobileUser User { get; set; }
        public List<ApplicationFeatureError> Errors { get; set; }
        #endregion

    }
}
