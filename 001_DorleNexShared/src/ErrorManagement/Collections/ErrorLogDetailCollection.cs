/*
 * A list of error log details that can also take a list of menu feature errors.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DorleNex.Shared.ErrorManagement.Collections
{
    public class ErrorLogDetailCollection : Collection<ErrorLogDetail>
    {
        #region Public Constructor
        public ErrorLogDetailCollection()
        {
        }
        #endregion

        #region Public Methods
        public void Add(List<DTO.Network.Menu.ApplicationFeatureError> Errors)
        {
            // Each error becomes a detail through ErrorLogDetail's implicit conversion. Adding
            // through Items skips Collection's InsertItem hook, and a null list throws.
            foreach (DTO.Network.Menu.ApplicationFeatureError Error in Errors)
                Items.Add(Error);
        }
        #endregion
    }
}
