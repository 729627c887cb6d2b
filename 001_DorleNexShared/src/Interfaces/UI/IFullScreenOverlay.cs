/*
 * Declares a full-screen overlay that shows a title, text and integer duration, updates its text,
 * and hides now or after a delay.
 */
namespace DorleNex.Shared.Interfaces.UI
{
	public interface IFullScreenOverlay
	{
		void Show(string title, string text, int duration);
		void Hide();

		void SetTitle(string title);
		void SetMessage(string message);
		void HideIn(int milliseconds);
	}
}
