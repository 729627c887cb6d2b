/*
 * Keeps the feature list persisted through the storage provider in IocContainer. Load and
 * LoadAsync record the file name, which IsEmpty, Synchronise and Reset all depend on, so load
 * through them before calling the others. AddRange only appends, and Synchronise writes the whole
 * in-memory list back under the recorded name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DorleNex.Shared.Interfaces.Storage;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.DTO.Menu.Application.Collections
{
    public class ApplicationFeatureCollectionDTO: Collection<ApplicationFeatureDTO>, IAMFPersistence
    {
        internal const string FileName = "features.xml";

        private string m_RealFileName;
        #region Accessors

        /// <summary>
        /// Checks whether the stored file exists, not whether the list has items. A collection that
        /// holds items but has never been saved still reports true.
        /// </summary>
        public bool IsEmpty
        {
            get { return !IocContainer.Current.StorageProvider.Exists(m_RealFileName); }
        }
        #endregion

        #region Constructors

        public ApplicationFeatureCollectionDTO()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Appends the items without clearing the list or checking for duplicate keys.
        /// </summary>
        public void AddRange(System.Collections.Generic.List<ApplicationFeatureDTO> data)
        {
            foreach (var item in data)
                Items.Add(item);
        }

        /// <summary>
        /// Appends the items without clearing the list or checking for duplicate keys.
        /// </summary>
        public void AddRange(ApplicationFeatureCollectionDTO data)
        {
            foreach (var item in data)
                Items.Add(item);
        }

        public static ApplicationFeatureCollectionDTO Load(string fileName)
        {
            var newData = IocContainer.Current.StorageProvider.Load<ApplicationFeatureCollectionDTO>(fileName);
            newData.m_RealFileName = fileName;

            return newData;
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        /// <summary>
        /// Deletes the stored file but leaves the items in memory. IsEmpty becomes true afterwards.
        /// </summary>
        public void Reset()
        {
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);
        }

        #endregion

        #region Async Methods

        public static async Task<ApplicationFeatureCollectionDTO> LoadAsync(string fileName)
        {
            var newData = await IocContainer.Current.StorageProvider.LoadAsync<ApplicationFeatureCollectionDTO>(fileName);
            newData.m_RealFileName = fileName;

            return newData;
        }

        public async Task SynchroniseAsync()
        {
            await IocContainer.Current.StorageProvider.SaveAsync(m_RealFileName, this);
        }

        /// <summary>
        /// Deletes the stored file but leaves the items in memory, like Reset.
        /// </summary>
        public async Task ResetAsync()
        {
            await IocContainer.Current.StorageProvider.DeleteAsync(m_RealFileName);
        }


        #endregion
    }
}
