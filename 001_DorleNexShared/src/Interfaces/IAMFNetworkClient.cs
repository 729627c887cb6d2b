/*
 * Declares the network client that logs in with a security ticket, registers the device, and
 * refreshes the menu and badge counts. It also fetches image resources, turns speech into text and
 * logs app usage. Most operations return a NetworkResult task, and Reset takes no arguments.
 */
using DorleNex.Shared.DTO.Imaging;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Results;
using DorleNex.Shared.UI;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DorleNex.Shared.Interfaces
{
	public interface IAMFNetworkClient : IAMFProvider
	{
		string Host { get; }

		Task<NetworkResult> LoginAsync(string securityTicket, CancellationToken cancelToken);
		/// <summary>
		/// The screen size travels as a tuple of three doubles, the same shape that
		/// IUIProvider.GetScreenDimension returns.
		/// </summary>
		Task<NetworkResult> RegisterDeviceAsync(DeviceInfo DeviceDetails, Tuple<double, double, double> screenSize);
		Task<NetworkResult> UpdateMenuAsync();
		Task<ImageObject> FetchResourceAsync(string Key, int colorSet);
		Task<NetworkResult> UpdateBadgeCountsAsync();
		/// <summary>
		/// The audio is passed as a string, and the result comes back as a GoogleCloudResult rather
		/// than a NetworkResult.
		/// </summary>
		Task<GoogleCloudResult> GetTextFromSpeechAsync(string audio, string apiKey, string language);
		Task LogAppUsageAsync(AMFMenuInstanceContentItem item, string eventName);
		void Reset();
	}
}
