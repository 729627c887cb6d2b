/*
 * A process-wide service locator: one lazily created instance, reached through Current, hands out
 * shared services. Each service is built on first access and cached in its field. Some are
 * constructed here from other properties, which pulls in their dependencies recursively; KeyStore
 * and ConnectionStrings wrap shared instances; the rest come from NewContainer. NewContainer must
 * therefore be assigned before any of those is first read. For example, reading DeviceControl
 * first builds KeyStore, LogProvider, SecurityControl, ConnectionStrings, NetworkClient and
 * StorageProvider.
 */
using DorleNex.Shared;
using DorleNex.Shared.Bootstrapping;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Config;
using DorleNex.Shared.DTO.Network;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Messaging;
using DorleNex.Shared.Network;
using SimpleInjector;

namespace DorleNex.Shared.Providers
{
    public class IocContainer : IIocContainer
    {

        #region Private Variables

        /// <summary>
        /// The single instance, created on the first read of Current and returned from then on.
        /// </summary>
        private static IocContainer _container;

        private IKeyStore _keyStore;

        private IDeviceControl _deviceControl;

        private IAuthenticationClient _authenticationClient;

        private IErrorManagementControl _errorManagementControl;

        private IBadgeControl _badgeControl;

        private IResourceControl _resourceControl;
        
        private ISecurityControl _securityControl;

        private IServiceBus _serviceBus;

        private IAMFNetworkClient _networkClient;

        private IConnectionStrings _connectionStrings;

        private IUIProvider _uiProvider;

        private IHistoryProvider _historyProvider;

        private ICommsProvider _commsProvider;

        private IStorageProvider _storageProvider;

        private ILogProvider _logProvider;

        private IFileProvider _fileProvider;

        #endregion

        #region Constructors

        public static IocContainer Current
        {
            get
            {
                if(_container == null)
                {
                    _container = new IocContainer();
                }

                return _container;
            }
        }

        /// <summary>
        /// Private, so Current is the only way to obtain an instance.
        /// </summary>
        private IocContainer()
        {
        }

        #endregion

        #region IIocContainer

        public IKeyStore KeyStore
        {
            get
            {
                if (_keyStore == null)
                {
                    // Wraps the shared KeyStore instance rather than creating a new one.
                    _keyStore = DorleNex.Shared.DTO.Config.KeyStore.Shared;
                }

                return _keyStore;
            }
        }

        public IDeviceControl DeviceControl
        {
            get
            {
                if (_deviceControl == null)
                {
                    // Built from other container services, so the first access here also creates
                    // NetworkClient, SecurityControl and their own dependencies.
                    _deviceControl = new DeviceControl(this.KeyStore, this.NetworkClient, this.StorageProvider, this.SecurityControl, this.ConnectionStrings);
                }

                return _deviceControl;
            }
        }

        public IAuthenticationClient AuthenticationClient
        {
            get
            {
                if (_authenticationClient == null)
                {
                    // A new HttpHandler is created for this client. Authentication depends on
                    // DeviceControl and therefore on its whole dependency chain.
                    _authenticationClient = new AuthenticationClient(this.DeviceControl, new HttpHandler(), this.ConnectionStrings);
                }

                return _authenticationClient;
            }
        }

        public IErrorManagementControl ErrorManagementControl
        {
            get
            {
                if (_errorManagementControl == null)
                {
                    _errorManagementControl = new ErrorManagementControl();
                }

                return _errorManagementControl;
            }
        }
        
        public IBadgeControl BadgeControl
        {
            get
            {
                if(_badgeControl == null)
                {
                    // The threading control and the service bus are requested from NewContainer
                    // when this control is built; they are not cached in this container's fields.
                    _badgeControl = new BadgeControl(this.LogProvider, this.UIProvider, this.NetworkClient, this.NewContainer.Get<IThreadingControl>(), this.SecurityControl, this.NewContainer.Get<IServiceBus>());
                }

                return _badgeControl;
            }
        }

        public IResourceControl ResourceControl
        {
            get
            {
                if (_resourceControl == null)
                {
                    // The file provider is requested from NewContainer directly, not through the
                    // cached FileProvider property.
                    _resourceControl = new ResourceControl(this.LogProvider, this.StorageProvider, this.NewContainer.Get<IFileProvider>());
                }

                return _resourceControl;
            }
        }

        public ISecurityControl SecurityControl
        {
            get
            {
                if (_securityControl == null)
                {
                    _securityControl = new SecurityControl(this.LogProvider, this.KeyStore);
                }

                return _securityControl;
            }
        }

        public IStorageProvider StorageProvider
        {
            get
            {
                if(_storageProvider == null)
                {
                    // Resolved from NewContainer on first read and kept in the field afterwards.
                    // UIProvider, LogProvider and FileProvider follow the same pattern.
                    _storageProvider = this.NewContainer.Get<IStorageProvider>();
                }

                return _storageProvider;
            }
        }

        public IAMFNetworkClient NetworkClient
        {
            get
            {
                if (_networkClient == null)
                {
                    // The web client and connectivity objects are created here and passed in, and
                    // the integration provider is fetched from NewContainer at construction.
                    _networkClient = new NetworkClient(
                        this.LogProvider, 
                        new RestSharpWebClient(), 
                        new Connectivity(),
                        this.SecurityControl,
                        this.ConnectionStrings,
                        this.NewContainer.Get<IIntegrationProvider>()
                    );
                }

                return _networkClient;
            }
        }

        public IConnectionStrings ConnectionStrings
        {
            get
            {
                if (_connectionStrings == null)
                {
                    // Taken from the shared ConnectionStrings.Current instance.
                    _connectionStrings = DorleNex.Shared.Network.ConnectionStrings.Current;
                }

                return _connectionStrings;
            }
        }

        public IUIProvider UIProvider
        {
            get
            {
                if(_uiProvider == null)
                {
                    _uiProvider = this.NewContainer.Get<IUIProvider>();
                }

                return _uiProvider;
            }
        }

        public ILogProvider LogProvider
        {
            get
            {
                if (_logProvider == null)
                {
                    _logProvider = this.NewContainer.Get<ILogProvider>();
                }

                return _logProvider;
            }
        }
        
        public IFileProvider FileProvider
        {
            get
            {
                if(_fileProvider == null)
                {
                    _fileProvider = this.NewContainer.Get<IFileProvider>();
                }

                return _fileProvider;
            }
        }

        /// <summary>
        /// Must be set before reading any property that resolves from it; until then those reads
        /// fail with a null reference.
        /// </summary>
        public IContainer NewContainer { get; set; }

        #endregion
    }

}
