/*
 * Declares the UI provider, which holds the current context, dialog flag, menu and navigation
 * controllers, settings form, file browser and web views. It runs actions on the UI thread and
 * shows alerts, choosers, context menus, entry prompts, file dialogs, lookups, working dialogs and
 * overlays. It also stores and restores pages, updates menu badges, visibility and selection, and
 * reports screen size. Many calls come in pairs, one with an explicit context object and one
 * without.
 */
using DorleNex.Shared.Delegates;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Menu;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Interfaces.Menu;
using DorleNex.Shared.Interfaces.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorleNex.Shared.Providers
{
	public interface IUIProvider
	{
		/// <summary>
		/// The context is typed as object and is settable; the context overloads below accept the
		/// same untyped value.
		/// </summary>
		object CurrentContext { get; set; }
		bool IsDialogVisible { get; set; }
		IAMFMenuController MenuController { get; set; }
		MenuVisibility MenuState { get; }
		IAMFNavigationController NavController { get; set; }
		IAMFNativeForm SettingsForm { get; }
		IAMFFileBrowser StandardFileBrowser { get; }
		WebContentCollection WebViews { get; }

		/// <summary>
		/// The four overloads combine an optional context with an optional TimeSpan delay before
		/// the action runs.
		/// </summary>
		void BeginOnUiThread(Action action);
		void BeginOnUiThread(Action action, TimeSpan delay);
		void BeginOnUiThread(object context, Action action);
		void BeginOnUiThread(object context, Action action, TimeSpan delay);

		void HideMessages();
		void HideMessages(object context);

		void NavigateBackward();
		void PresentModalView(Page form);
		Page RestoreForm(string formId);
		void SetNetworkActivityIndicatorVisibility(bool visible);
		void ShowAboutScreen();

		/// <summary>
		/// Buttons, values and the handler default to null, so only type, title and message are
		/// required.
		/// </summary>
		void ShowAlert(NativeAlertType type, string title, string message, string[] buttons = null, string[] values = null, AMFAlertEventHandler action = null);
		void ShowAlert(object context, NativeAlertType type, string title, string message, string[] buttons = null, string[] values = null, AMFAlertEventHandler action = null);
		void ShowAlert(object context, string title, string message);
		void ShowAlert(string title, string message);
		void ShowChooser(string title, string[] items, Action<int> callBack);
		void ShowContextMenu(object sender, string title, List<MenuItemDTO> menuItems, AMFEventHandler action);
		/// <summary>
		/// This overload is awaitable and returns a string; the buttons are passed as a params
		/// array after the cancel and destruction labels.
		/// </summary>
		Task<string> ShowContextMenu(string title, string cancel, string destruction, params string[] buttons);
		void ShowDownloading();
		/// <summary>
		/// The completion callback receives a string array.
		/// </summary>
		void ShowEntryAlert(string title, string message, EntryAlertMode mode, string[] values, Action<string[]> completionCallBack);
		void ShowErrorLog();
		void ShowErrorNotifier(string title, string message);
		/// <summary>
		/// The selection callback receives two strings; fileTypes and fileName default to null.
		/// </summary>
		void ShowFileBrowser(string title, FileSelectionMode mode, Action<string, string> itemSelectedCallBack, string[] fileTypes = null, string fileName = null);
		void ShowLookupList(object context, string title, object currentValue, List<object> values, List<string> labels, AMFEventHandler completionAction);
		void ShowWorkingDialog(object context, string message);
		void ShowWorkingDialog(string message);

		/// <summary>
		/// StoreForm returns a Guid, while RestoreForm takes its form identifier as a string.
		/// </summary>
		Guid StoreForm(Page form);

		void UpdateMenuBadge(BadgeCount data);
		void UpdateMenuVisibility(bool visible);
		void UpdateSelectedMenuItem(string url, string functionID, string instanceId);
		void PresentChoice(string title, string[] items, Action<int> callBack);
		/// <summary>
		/// This overload takes the file types as a required argument placed before the callback;
		/// only fileName is optional.
		/// </summary>
		void ShowFileDialog(string title, FileSelectionMode mode, string[] fileTypes, Action<string, string> itemSelectedCallBack, string fileName = null);
		/// <summary>
		/// Returns the overlay object, so callers can later change its text or hide it.
		/// </summary>
		IFullScreenOverlay ShowFullScreenOverlay(string title, string text, int duration);
		/// <summary>
		/// Returns a tuple of three doubles, the shape the network client's device registration
		/// takes as screen size.
		/// </summary>
		Tuple<double, double, double> GetScreenDimension();
	}
}
