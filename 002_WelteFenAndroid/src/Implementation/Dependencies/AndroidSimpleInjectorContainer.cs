/*
 * Builds the Android dependency container by binding each shared provider interface to its Android
 * implementation, then verifying the registrations.
 */
using WelteFen.Helpers;
using DorleNex.AndroidControls.Views;
using DorleNex.Shared.Bootstrapping;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Interfaces.Authentication;
using WelteFen.Implementation.Helpers;
using SimpleInjector;

namespace WelteFen.Implementation.Dependencies
{
    public class AndroidSimpleInjectorContainer : SimpleInjectorBaseContainer
    {
        public AndroidSimpleInjectorContainer()
        {
            // Each registration is a singleton, so one instance per interface is shared for the
            // container's lifetime.
            Container.Register<ICommsProvider, AndroidCommsProvider>(Lifestyle.Singleton);
            Container.Register<IUIProvider, AndroidUIProvider>(Lifestyle.Singleton);
            Container.Register<IFullScreenOverlay, FullScreenOverlay>(Lifestyle.Singleton);
            Container.Register<IAuthenticationProvider, AndroidAuthenticationProvider>(Lifestyle.Singleton);
            Container.Register<IIntegrationProvider, AndroidIntegrationProvider>(Lifestyle.Singleton);
            Container.Register<ICookieProvider, AndroidCookieProvider>(Lifestyle.Singleton);
			Container.Register<IFileProvider, AndroidFileProvider>(Lifestyle.Singleton);
			Container.Register<IStorageProvider, AndroidDatabaseStorageProvider>(Lifestyle.Singleton);
			Container.Register<ILogProvider, AndroidLogProvider>(Lifestyle.Singleton);
            Container.Register<IImagingProvider, AndroidImagingProvider>(Lifestyle.Singleton);
            // Verify runs after all registrations, so an implementation whose constructor
            // dependencies cannot be resolved fails here, while the container is being built,
            // rather than on first use.
            Container.Verify();
        }
    }
}
