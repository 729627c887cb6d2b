using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using DorleNex.Shared.Interfaces.Storage;
using DorleNex.Shared.Providers;
using System.Threading.Tasks;

namespace DorleNex.Shared.ErrorManagement.Collections
{
    public class ErrorNotificationCollection: ObservableCollection<ErrorNotification>, IAMFPersistence
    {
        #region Internal Constant
        internal const string FileName = "systemerrors.xml";
        #endregion

        #region Private Fields
        /// <summary>
        /// Variable to hold the filename used this object was last loaded/saved.Has to be cached as saving the device may
        /// change the current directory.
        /// </summary>
        private string m_RealFileName;
        #endregion

        #region Public Constructor
        /// <summary>
        /// Synchronise and Reset use the cached file name, so an instance built with this
        /// constructor rather than Load has no file name set.
        /// </summary>
        public ErrorNotificationCollection() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Load the locally stored data file and remember the file name used.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static ErrorNotificationCollection Load(string FileName)
        {
            // The file name is stored on whatever Load returns, so a null result throws here.
            ErrorNotificationCollection Data = IocContainer.Current.StorageProvider.Load<ErrorNotificationCollection>(FileName);
            Data.m_RealFileName = FileName;
            return Data;
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        /// <summary>
        /// Delete the locally saved data file and clear the items.
        /// </summary>
        public void Reset()
        {
            // The file is deleted before Clear, so if the delete throws the in-memory items are
            // left in place.
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);
            Clear();
        }

        public static async Task<ErrorNotificationCollection> LoadAsync(string FileName)
        {
            ErrorNotificationCollection Data = await IocContainer.Current.StorageProvider.LoadAsync<ErrorNotificationCollection>(FileName);
            Data.m_RealFileName = FileName;
            return Data;
        }

        public async Task SynchroniseAsync()
        {
            await IocContainer.Current.StorageProvider.SaveAsync(m_RealFileName, this);
        }

        public async Task ResetAsync()
        {
            await IocContainer.Current.StorageProvider.DeleteAsync(m_RealFileName);
            Clear();
        }

        /// <summary>
        ///  Sort the notification so that they appear under the most recent first.
        /// </summary>
        public void Sort()
        {
            ((List<ErrorNotification>)Items).Sort((aItem, bItem) => aItem.TimeStamp.CompareTo(bItem.TimeStamp));
            ((List<ErrorNotification>)Items).Reverse();
            // Sort and Reverse on the backing list raise no change events, so one Reset
            // notification tells bound views to refresh. Ascending then reversed gives newest
            // first.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        #endregion
    }
}
