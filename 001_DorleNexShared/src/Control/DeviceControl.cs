/*
 * Owns the device's operation mode and its persistent device id, both kept in the key store. The
 * constructor loads the stored mode, defaulting to Live, and applies it to the connection strings,
 * then loads or creates the device id. SetOperationMode points the connection strings at the new
 * mode and wipes the network state, users and local database before saving the new mode.
 */
#region

using System;
using DorleNex.Shared.Constants;
using DorleNex.Shared.DTO.Config;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Network;
using DorleNex.Shared.Providers;

#endregion

namespace DorleNex.Shared.Control
{
    public class DeviceControl : IDeviceControl
    {
        #region Private Member Variables
      
        private readonly IKeyStore _keyStore;
        private readonly IAMFNetworkClient _networkClient;
        private readonly IStorageProvider _storageProvider;
        private readonly ISecurityControl _securityControl;
        private readonly IConnectionStrings _connectionStrings;

        #endregion

        #region Private Variables.

        private OperationMode _operationMode;
        private string _uniqueId;

        #endregion

        #region Constructors

        public DeviceControl(IKeyStore keyStore, IAMFNetworkClient networkClient, 
            IStorageProvider storageProvider, ISecurityControl securityControl,
            IConnectionStrings connectionStrings)
        {
            _keyStore = keyStore;
            _networkClient = networkClient;
            _storageProvider = storageProvider;
            _securityControl = securityControl;
            _connectionStrings = connectionStrings;

            InitialiseMode();
            InitialiseDeviceId();
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///     Initialise the operation mode
        /// </summary>
        public void InitialiseMode()
        {
            OperationMode mode;
            // The mode is stored as the enum's integer value in text form, as written by
            // StoreOperationMode; Enum.Parse accepts that numeric text as well as a member name.
            string modeAsInt = _keyStore[OptionKeys.kOperationMode] as string;
            if (string.IsNullOrWhiteSpace(modeAsInt))
            {
                // A missing or blank value means nothing has been stored yet: default to Live and
                // persist it so the next start reads it back.
                mode = OperationMode.Live;
                StoreOperationMode(OperationMode.Live);
            }
            else
            {
                mode = (OperationMode)Enum.Parse(typeof(OperationMode), modeAsInt);
            }

            _connectionStrings.ChangeMode(mode);
        }

        public void InitialiseDeviceId()
        {
            //Generate a unique id if there isn't one
            string id = _keyStore[OptionKeys.kDeviceId] as string;
            // Only a missing key triggers generation, so the id is created once and then stays the
            // same across launches as long as the key store is kept.
            if (id == null)
            {
                id = Guid.NewGuid().ToString();
                _keyStore[OptionKeys.kDeviceId] = id;
                _keyStore.Synchronise();
            }
            _uniqueId = id;
        }
        
        /// <summary>
        ///     Set the operation mode
        /// </summary>
        /// <param name="mode"></param>
        public void SetOperationMode(OperationMode mode)
        {
            // Steps run in this order: record and apply the mode, reset the network client, then
            // delete users and drop and recreate the database, so no data from the previous mode
            // survives; the mode is persisted last.
            _operationMode = mode;

            _connectionStrings.ChangeMode(mode);

            _networkClient.Reset();
            
            _securityControl.DeleteUsers();
            _storageProvider.DeleteDb();
            _storageProvider.CreateDb();
            StoreOperationMode(mode);
        }

        private void StoreOperationMode(OperationMode mode)
        {
            // E.g. a mode whose integer value is 1 is stored as the text "1".
            var modeAsInt = ((int)mode).ToString();
            _keyStore[OptionKeys.kOperationMode] = modeAsInt;
            _keyStore.Synchronise();
            _connectionStrings.ChangeMode(mode);
        }
        
        /// <summary>
        /// Read from the connection strings, not from _operationMode, so it reflects whichever mode
        /// was last applied there.
        /// </summary>
        public OperationMode Mode
        {
            get { return _connectionStrings.GetCurrentMode(); }
        }
        
        public string DeviceIdentity
        {
            get { return _uniqueId; }
        }
        #endregion
    }
}
