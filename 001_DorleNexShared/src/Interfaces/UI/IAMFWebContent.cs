/*
 * Declares web content with a settable identity and title and a read-only URL. It can move to a
 * URL for a function and instance, respond to device resume, clear down, and take menu visibility.
 */
using DorleNex.Shared.DTO.Enums;

namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFWebContent
	{
		string Identity { get; set; }
		string URL { get; }
		string Title { get; set; }

		void UpdateLocation(string TargetUrl, string FunctionID, string InstanceID);
		void OnDeviceResume();
		void ClearDown();
		void UpdateMenuState(MenuVisibility State);
	}
}
