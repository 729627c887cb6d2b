/*
 * Declares the service container, which exposes read-only accessors for authentication, controls,
 * key store, network client and UI provider.
 */
using DorleNex.Shared.Bootstrapping;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Config;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Network;

namespace DorleNex.Shared.Providers
{
	public interface IIocContainer
	{
		IAuthenticationClient AuthenticationClient { get; }
		IBadgeControl BadgeControl { get; }
		IDeviceControl DeviceControl { get; }
		IErrorManagementControl ErrorManagementControl { get; }

		IKeyStore KeyStore { get; }
		IAMFNetworkClient NetworkClient { get; }
		IResourceControl ResourceControl { get; }
		ISecurityControl SecurityControl { get; }
		IUIProvider UIProvider { get; }

		/// <summary>
		/// NewContainer is the only settable member; every other service here is get-only.
		/// </summary>
		IContainer NewContainer { get; set; }
	}
}
