/*
 * Extends the native form with a settable visibility flag and a data reload; Title is inherited.
 */
namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFErrorLogViewer : IAMFNativeForm
	{
		bool IsVisible { get; set; }

		void ReloadData();
	}
}
