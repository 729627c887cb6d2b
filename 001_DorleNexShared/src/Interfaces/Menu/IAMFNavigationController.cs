/*
 * Declares navigation over untyped view objects: get and set the current view, open state,
 * closing, content, back presses, removal and titles.
 */
namespace DorleNex.Shared.Interfaces.Menu
{
	public interface IAMFNavigationController
	{
		object GetCurrentView();
		void SetCurrentView(object value);
		bool IsOpen { get; set; }

		void Close(bool animated);
		void SetContent(object content);
		void DidPressBack();
		void RemoveView(object view);
		void SetCurrentTitle(string title);
	}
}
