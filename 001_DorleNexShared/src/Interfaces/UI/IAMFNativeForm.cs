/*
 * Declares the base form contract, which holds only a settable Title string.
 */
namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFNativeForm
	{
		string Title { get; set; }
	}
}
