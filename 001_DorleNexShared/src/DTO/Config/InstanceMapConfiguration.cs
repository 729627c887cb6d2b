/*
 * Defines persisted configuration objects that share one pattern. A Load method asks the storage
 * provider to read the object from a named file and records that name, and Synchronise and Reset
 * (and their async forms) save to or delete that same file. InstanceMapConfiguration holds a
 * key/value collection, KeyStore a key/object store with a shared instance, MenuConfiguration the
 * side and settings menus, and SettingsMenuDefinitionDTO a menu definition that persists itself.
 * Objects created with new rather than loaded have no file name recorded, so they should come from
 * Load before being saved or reset.
 */
#region

using System.IO;
using System.Threading.Tasks;
using DorleNex.Shared.Constants;
using DorleNex.Shared.DTO.Core.Collections;
using DorleNex.Shared.DTO.Menu;
using DorleNex.Shared.Interfaces.Storage;
using DorleNex.Shared.Providers;

#endregion

namespace DorleNex.Shared.DTO.Config
{
    public class InstanceMapConfiguration : IAMFPersistence
    {
        /// <summary>
        /// Default file name for callers; Load takes the name as a parameter and the instance
        /// remembers whichever name was passed.
        /// </summary>
        internal const string FileName = "instancemap.xml";

        // The Mapped Collection
        private KeyValueItemCollection m_InstanceMap;

        // Cache Variables
        private string m_RealFileName;


        /// <summary>
        ///     The actual collection used to store the instance Id to Menu File Mapping
        /// </summary>
        public KeyValueItemCollection Items
        {
            get
            {
                // Created on demand so Items is never null for callers, even when the field has
                // not been set.
                if (m_InstanceMap == null)
                {
                    m_InstanceMap = new KeyValueItemCollection();
                }
                return m_InstanceMap;
            }
            set { m_InstanceMap = value; }
        }

        #region IAMFPersistence

        public static InstanceMapConfiguration Load(string FileName)
        {
            InstanceMapConfiguration retVal =
                IocContainer.Current.StorageProvider.Load<InstanceMapConfiguration>(FileName);
            // Recording the name is what lets Synchronise and Reset reach the same file later.
            retVal.m_RealFileName = FileName;
            return retVal;
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        /// <summary>
        /// Deletes only the stored file; the in-memory Items are left as they are.
        /// </summary>
        public void Reset()
        {
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);
        }

        #endregion

        #region IAMFPersistenceAsync Members

        public static async Task<InstanceMapConfiguration> LoadAsync(string FileName)
        {
            InstanceMapConfiguration retVal =
                await
                    IocContainer.Current.StorageProvider.LoadAsync<InstanceMapConfiguration>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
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

    /// <summary>
    /// Key/object store persisted to a file, with a lazily loaded shared instance.
    /// </summary>
    public class KeyStore : IKeyStore
    {
        private string m_RealFileName;

        #region Statics
        
        private static KeyStore m_Current;
        internal const string FileName = "keystore.xml";

        /// <summary>
        /// Loaded from keystore.xml on first access and cached for the rest of the process.
        /// </summary>
        public static KeyStore Shared
        {
            get
            {
                if (m_Current == null)
                    m_Current = Load(FileName);
                return m_Current;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Valid index accessor method
        /// </summary>
        /// <param name="key">key to retrieve value for</param>
        /// <returns></returns>
        public object this[string key]
        {
            get
            {              
                // Missing keys read as null rather than throwing.
                if (!Items.ContainsKey(key))
                    return null;
                return Items[key].Value;
            }
            set
            {
                // Changes stay in memory until Synchronise or SynchroniseAsync writes the file.
                Items.AddOrUpdate(key, value);           
            }
        }

        private KeyObjectItemCollection m_Items;

        public KeyObjectItemCollection Items
        {
            get { return m_Items; }
            set { m_Items = value; }
        }
        #endregion

        /// <summary>
        /// Items starts as an empty collection so the indexer works before anything is loaded.
        /// </summary>
        public KeyStore()
        {
            m_Items = new KeyObjectItemCollection();
        }

        #region IAMFPersistence

        public static KeyStore Load(string FileName)
        {
            KeyStore retVal =
                IocContainer.Current.StorageProvider.Load<KeyStore>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        public void Reset()
        {
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);
        }

        public T GetValue<T>(string Key)
        {
            // A plain cast: a missing key gives null, which throws for value types, and a stored
            // value type must be exactly T; e.g. the int 0 stored by Initalize, read as long,
            // throws InvalidCastException.
            return (T)this[Key];
        }

        public void Initalize()
        {
            // Seeds the group mode option with 0 only when it is absent, and only in memory;
            // nothing is saved here.
            if (!Items.ContainsKey(OptionKeys.kGroupMode))
                this[OptionKeys.kGroupMode] = 0;
        }

        public void AddOrUpdate(string Key, object Value)
        {
            Items.AddOrUpdate(Key, Value);
        }
        #endregion


        #region Async

        public async Task SynchroniseAsync()
        {
            await IocContainer.Current.StorageProvider.SaveAsync(m_RealFileName, this);
        }
        #endregion
    }

    /// <summary>
    /// Persisted menu set; SideMenu starts empty and SettingsMenu starts null.
    /// </summary>
    public class MenuConfiguration : IAMFPersistence
    {
        internal const string FileName = "menuconfig.xml";

        // Cache Variables
        private string m_RealFileName;

        public MenuDefinitionDTO SideMenu { get; set; }

        public MenuDefinitionDTO SettingsMenu { get; set; }

        public bool IsEmpty
        {
            // Answers whether the backing file exists, not whether the menus have content, using
            // the name recorded by Load.
            get { return !IocContainer.Current.StorageProvider.Exists(m_RealFileName); }
        }

        public MenuConfiguration()
        {
            SideMenu = new MenuDefinitionDTO();
        }

        #region IAMFPersistence

        public static MenuConfiguration Load(string FileName)
        {
            MenuConfiguration retVal =
                IocContainer.Current.StorageProvider.Load<MenuConfiguration>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
        }

        public void Synchronise()
        {
            IocContainer.Current.StorageProvider.Save(m_RealFileName, this);
        }

        /// <summary>
        /// Deletes the file and also restores the constructor's defaults in memory, unlike
        /// ResetAsync, which only deletes the file.
        /// </summary>
        public void Reset()
        {
            IocContainer.Current.StorageProvider.Delete(m_RealFileName);

            SideMenu = new MenuDefinitionDTO();
            SettingsMenu = null;
        }

        #endregion

        #region IAMFPersistenceAsync Members

        public static async Task<MenuConfiguration> LoadAsync(string FileName)
        {
            MenuConfiguration retVal =
                await
                    IocContainer.Current.StorageProvider.LoadAsync<MenuConfiguration>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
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

    /// <summary>
    /// Menu definition that persists itself; the storage provider is captured once at construction
    /// from the container.
    /// </summary>
    public class SettingsMenuDefinitionDTO : MenuDefinitionDTO, IAMFPersistence
    {
        private readonly IStorageProvider _storageProvider;
        internal const string FileName = "settingsmenuconf.xml";

        // Cache Variables
        private string m_RealFileName;

        public SettingsMenuDefinitionDTO()
        {
            _storageProvider = IocContainer.Current.StorageProvider;
        }

        public void Clear()
        {
            // Clears only the inherited Groups; nothing is saved until Synchronise.
            Groups.Clear();
        }

        #region IAMFPersistence

        /// <summary>
        /// Instance method that returns a separate, newly loaded object; the instance it is called
        /// on is not changed.
        /// </summary>
        public SettingsMenuDefinitionDTO Load(string FileName)
        {
            SettingsMenuDefinitionDTO retVal = _storageProvider.Load<SettingsMenuDefinitionDTO>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
        }

        public async Task<SettingsMenuDefinitionDTO> LoadAsync(string FileName)
        {
            SettingsMenuDefinitionDTO retVal = await
                _storageProvider.LoadAsync<SettingsMenuDefinitionDTO>(FileName);
            retVal.m_RealFileName = FileName;
            return retVal;
        }

        public void Synchronise()
        {
            _storageProvider.Save(m_RealFileName, this);
        }

        public void Reset()
        {
            _storageProvider.Delete(m_RealFileName);
        }

        public async Task SynchroniseAsync()
        {
            await _storageProvider.SaveAsync(m_RealFileName, this);
        }

        public async Task ResetAsync()
        {
            await _storageProvider.DeleteAsync(m_RealFileName);
        }


        #endregion
    }
}
