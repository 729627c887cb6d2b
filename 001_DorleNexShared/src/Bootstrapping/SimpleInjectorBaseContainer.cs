/*
 * Builds a Simple Injector container with a singleton registration for each shared API, provider
 * and control service, and resolves services from it through Get<T>.
 */
using System;
using SimpleInjector;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Control;
using DorleNex.Shared.Api.Logic;
using System.Runtime.CompilerServices;
using DorleNex.Shared.Interfaces.Authentication;
using DorleNex.Shared.Messaging;

namespace DorleNex.Shared.Bootstrapping
{
    public class SimpleInjectorBaseContainer : IContainer
    {
        /// <summary>
        /// Exposed to subclasses so they can add their own registrations. Simple Injector locks the
        /// container on the first resolve, so every registration must happen before the first Get
        /// call.
        /// </summary>
        protected Container Container { get; }

        public SimpleInjectorBaseContainer()
        {
            this.Container = new Container();
            // The singleton lifestyle means each interface resolves to one shared instance for the
            // lifetime of the container.
            this.Container.Register<ICommsApi, CommsApi>(Lifestyle.Singleton);
            this.Container.Register<IUIApi, UIApi>(Lifestyle.Singleton);
            this.Container.Register<Interfaces.Capability.ICapabilityApi, CapabilityApi>(Lifestyle.Singleton);
            this.Container.Register<ICapabilityProvider, CapabilityProvider>(Lifestyle.Singleton);
            this.Container.Register<IAuthenticationApi, AuthenticationApi>(Lifestyle.Singleton);
            this.Container.Register<Interfaces.Direct.IIntegrationApi, IntegrationApi>(Lifestyle.Singleton);
            this.Container.Register<IHistoryProvider, HistoryProvider>(Lifestyle.Singleton);
            this.Container.Register<Interfaces.Storage.IFileApi, FileApi>(Lifestyle.Singleton);
            this.Container.Register<IThreadingControl, ThreadingControl>(Lifestyle.Singleton);
            this.Container.Register<IServiceBus, ServiceBus>(Lifestyle.Singleton);
        }

        public T Get<T>() where T : class
        {
            if (this.Container == null)
                throw new InvalidOperationException("Cannot resolve dependencies before the container has been initialised.");

            // For a type that is neither registered nor resolvable, Simple Injector throws an
            // activation exception instead of returning null.
            return this.Container.GetInstance<T>();
        }
    }
}
