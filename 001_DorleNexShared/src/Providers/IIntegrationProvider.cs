/*
 * Declares read-only device information and opening an external URL.
 */
using DorleNex.Shared.DTO.Information;

namespace DorleNex.Shared.Providers
{
	public interface IIntegrationProvider
	{
		DeviceInfo DeviceInformation { get; }
		void OpenExternalLink(string url);
	}
}
