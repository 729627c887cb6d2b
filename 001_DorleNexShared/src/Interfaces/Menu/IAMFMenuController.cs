/*
 * Declares the menu controller, which owns a MenuViewModel and a settable Invalidated flag. It
 * loads, selects and highlights items, updates badges and visibility state, and can force a
 * reload.
 */
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.UI;
using DorleNex.Shared.ViewModels.Menu;

namespace DorleNex.Shared.Interfaces.Menu
{
	public interface IAMFMenuController
	{
		bool Invalidated { get; set; }

		MenuViewModel ViewModel { get; }

		void LoadCurrentItem();
		void UpdateMenuBadge(BadgeCount Data);
		void SelectItem(AMFMenuItem Item);
		/// <summary>
		/// Besides the saved item path, it takes a flag that chooses whether the context is updated
		/// too.
		/// </summary>
		void SetCurrentItem(AMFMenuItemPath lastItemPath, bool updateContext);
		object GetDefaultView();

		void UpdateMenuState(MenuVisibility State);
		void HighlightItem(string Url, string FunctionID, string InstanceID);
		void ForceReloadMenu();
	}
}
