/*
 * Declares the callbacks a web view raises as navigation to a URL, function and instance
 * progresses, completes or is cancelled. It also declares cache clearing, which returns a string,
 * and showing a network error page for a message and URL.
 */
namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFWebNavigationHandler
	{
		void NavigationInProgress(string URL, string FunctionID, string InstanceID);
		void NavigationCompleted(string URL, string FunctionID, string InstanceID);
		void NavigationCancelled(string URL, string FunctionID, string InstanceID);
		string ClearCache();
		void ShowNetworkErrorPage(string Message, string URL);
	}
}
