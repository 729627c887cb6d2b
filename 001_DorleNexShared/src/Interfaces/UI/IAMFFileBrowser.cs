/*
 * Extends the native form with data reload, showing an item and reacting to a selected
 * FileSystemItem.
 */
using DorleNex.Shared.Files;

namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFFileBrowser : IAMFNativeForm
	{
		void ReloadData();
		void ShowItem(FileSystemItem Item);
		void DidSelectItem(FileSystemItem Item);
	}
}
