/*
 * Keeps the persisted list of error notifications, loading it lazily from its file on first use.
 * Adding an error sorts the list, saves it and raises OnErrorsFound; clearing only touches storage
 * once the list has been loaded.
 */
#region

using System.Threading.Tasks;
using DorleNex.Shared.ErrorManagement;
using DorleNex.Shared.ErrorManagement.Collections;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Providers;

#endregion

namespace DorleNex.Shared.Control
{
    public class ErrorManagementControl : IErrorManagementControl
    {
        #region Delegates

        /// <summary>
        /// Initialised with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event DorleNex.Shared.Delegates.ErrorsFoundHandler OnErrorsFound = delegate { };

        #endregion

        #region Public Properties

        private ErrorNotificationCollection m_Errors;

        public ErrorNotificationCollection Errors
        {
            get
            {
                if (m_Errors == null)
                {
                    m_Errors = ErrorNotificationCollection.Load(ErrorNotificationCollection.FileName);
                }
                return m_Errors;
            }
        }

        /// <summary>
        /// Loads asynchronously when nothing is cached yet, so the Errors getter below does not
        /// fall back to its synchronous load.
        /// </summary>
        public async Task AddAsync(ErrorNotification Error)
        {
            if (m_Errors == null)
            {
                m_Errors = await ErrorNotificationCollection.LoadAsync(ErrorNotificationCollection.FileName);
            }

            Errors.Add(Error);
            Errors.Sort();

            await m_Errors.SynchroniseAsync();

            //Fire Event
            OnErrorsFound();
        }

        /// <summary>
        /// If the list was never loaded in this session, nothing is reset.
        /// </summary>
        public async Task ClearErrors()
        {
            if (m_Errors != null)
            {
                await Errors.ResetAsync();
            }
        }

        public void Sort()
        {
            Errors.Sort();
        }

        #endregion
    }
}
