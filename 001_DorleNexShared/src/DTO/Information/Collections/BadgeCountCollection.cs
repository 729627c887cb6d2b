/*
 * Keeps a list of badge counts that is persisted through the storage provider registered in
 * IocContainer. Load and LoadAsync read the list and record the file name it came from;
 * Synchronise and Reset later use that name to save or delete it. Call Load or LoadAsync first,
 * because a collection from the parameterless constructor has no file name. UpdateBadgeCount and
 * UpdateBadgeCounts change counts in place on items whose key and instance key both match, and
 * never add new items.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Collections.Generic;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Interfaces.Storage;

namespace DorleNex.Shared.DTO.Information.Collections
{
    public class BadgeCountCollection : Collection<BadgeCount>, IAMFPersistence
    {
        internal const string FileName = "badges.xml";
        private string m_RealFileName;

        #region Constructors

        public BadgeCountCollection()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// When clearExisting is true the list is emptied first; otherwise entries are appended
        /// without checking for duplicates. The same BadgeCount objects end up shared by both
        /// collections.
        /// </summary>
        public void AddRange(BadgeCountCollection data, bool clearExisting)
        {
            if (clearExisting == true)
                Clear();            

            foreach (var item in data.Items)
                Add(item);
        }

        public static BadgeCountCollection Load(string fileName)
        {
            var newData = IocContainer.Current.StorageProvider.Load<BadgeCountCollection>(fileName);
            newData.m_RealFileName = fileName;
            return newData;
        }
        
        public void UpdateBadgeCount(BadgeCount data)
        {
            // Every item and the incoming record must have a non-null Instance. When nothing
            // matches, the collection is left unchanged.
            foreach (var item in from i in Items where i.Key == data.Key where i.Instance.Key == data.Instance.Key select i)            
                item.Count = data.Count;
        }

        public void UpdateBadgeCounts(string instance, Dictionary<string, string> data)
        {
            foreach (string key in data.Keys)
            {
                var count = data[key];

                // Unparsable or non-positive text becomes 0. For example "abc" gives 0, "-3" gives
                // 0 and "5" gives 5.
                var countInt = 0;
                if (!int.TryParse(count, out countInt))
                    countInt = 0;

                if (countInt < 1)
                    countInt = 0;

                // Keys that have no item for this instance are ignored, so unknown badges are
                // never added.
                foreach (var item in Items.Where(p => p.Key == key).Where(p => p.Instance.Key == instance))
                    item.Count = countInt;
            }
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        public void Reset()
        {
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);
        }

        #endregion

        #region Async Methods

        public static async Task<BadgeCountCollection> LoadAsync(string fileName)
        {
            var newData = await IocContainer.Current.StorageProvider.LoadAsync<BadgeCountCollection>(fileName);
            newData.m_RealFileName = fileName;
            return newData;
        }

        public async Task SynchroniseAsync()
        {
            await IocContainer.Current.StorageProvider.SaveAsync(m_RealFileName, this);
        }

        public async Task ResetAsync()
        {
            await IocContainer.Current.StorageProvider.DeleteAsync(m_RealFileName);
        }
        #endregion
    }       
}
