using DorleNex.Shared.DTO;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Menu;
using DorleNex.Shared.Delegates;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Interfaces.Menu;
using DorleNex.Shared.Interfaces.UI;
using DorleNex.Shared.UI;
using DorleNex.Shared.UI.AMFForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorleNex.Shared.Providers
{
    /// <summary>
    /// Base for platform UI providers. The context-taking overloads forward to the context-free
    /// abstract members, so a platform only has to implement the abstract set.
    /// </summary>
    public abstract class UIProvider: IAMFProvider, IUIProvider
    {
        #region Private Fields
        private IHistoryProvider _historyProvider;
        #endregion

        #region Public Properties
        /// <summary>
        /// Reference to the UI framework Menu controller.
        /// </summary>
        public IAMFMenuController MenuController { get; set; }

        /// <summary>
        /// Reference to the UI framework navigation controller for push and pop pages.
        /// </summary>
        public IAMFNavigationController NavController { get; set; }

        /// <summary>
        /// Reference to the UI framework currant context of operations.
        /// </summary>
        public abstract object CurrentContext { get; set; }

        /// <summary>
        /// Reference to the UI framework current Menu visibility state
        /// </summary>
        public MenuVisibility MenuState
        {
            // A provider without a navigation controller always reports the menu as Closed.
            get
            {
                if (NavController == null)
                    return MenuVisibility.Closed;
                else
                    return NavController.IsOpen ? MenuVisibility.Open : MenuVisibility.Closed;
            }
        }

        public bool IsDialogVisible { get; set; }

        /// <summary>
        /// Manage the dictionary of the current web views
        /// </summary>
        public WebContentCollection WebViews
        {
            get
            {
                // Created on first read and then reused, so every caller shares one collection.
                if (m_WebViews == null)
                    m_WebViews = new WebContentCollection();
                return m_WebViews;
            }
        }
        private WebContentCollection m_WebViews = null;

        /// <summary>
        /// Manage the dictionary of the current Forms 
        /// </summary>
        internal Dictionary<Guid, object> FormStore
        {
            get
            {
                return m_FormStore;
            }
        }
        private Dictionary<Guid, object> m_FormStore = new Dictionary<Guid, object>();
        #endregion

        #region ctor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="historyProvider"></param>
        public UIProvider(IHistoryProvider historyProvider)
        {
            // NavigateBackward reads History without a null check, so a provider that navigates
            // back needs a non-null history provider.
            _historyProvider = historyProvider;
        }
        #endregion

        #region Public Virtual Methods
        /// <summary>
        /// Hide up to two displayed messages - working dialog and alert dialog.
        /// </summary>
        /// <param name="context"></param>
        public virtual void HideMessages(object context)
        {
            // The base ignores the context; overrides that need it must replace this method.
            HideMessages();
        }

        /// <summary>
        /// Show the working dialog (e.g Synchronising)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message"></param>
        public virtual void ShowWorkingDialog(object context, string message)
        {
            ShowWorkingDialog(message);
        }

        /// <summary>
        /// Show an alert dialog with a message
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttons"></param>
        /// <param name="values"></param>
        /// <param name="action"></param>
        public virtual void ShowAlert(object context, NativeAlertType type, string title,
                                        string message, string[] buttons = null, string[] values = null,
                                        AMFAlertEventHandler action = null)
        {
            ShowAlert(type, title, message, buttons, values, action);
        }

        /// <summary>
        /// Show/hide network activity progress on the system status bar. This is only valid on some 
        /// platforms - iOS.
        /// </summary>
        /// <param name="visible"></param>
        public virtual void SetNetworkActivityIndicatorVisibility(bool visible)
        {
            // to be overriden by specific provider
        }

        /// <summary>
        /// By default no menu is shown: a non-null action runs at once with a null third argument,
        /// and a null action means nothing happens.
        /// </summary>
        public virtual void ShowContextMenu(object sender, string title,
                                            List<MenuItemDTO> menuItems, AMFEventHandler action)
        {
            if (action != null)
                action(this, new EventArgs(), null);
        }

        public virtual Task<string> ShowContextMenu(string title, string cancel, string destruction, params string[] buttons)
        {
            // By default this completes with an empty string on a pool thread and shows nothing,
            // so callers see the same result as a cancelled choice.
            return Task.Factory.StartNew(() =>
            {
                return string.Empty;
            });
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Show the AMF about screen.
        /// </summary>
        public void ShowAboutScreen()
        {
            PresentModalView(new AboutScreen());
        }

        /// <summary>
        /// Show the Logged error screen.
        /// </summary>
        public void ShowErrorLog()
        {
            PresentModalView(new ErrorLogView());
        }

        /// <summary>
        /// Show a custom pop-up alert message, with an OK button that removes the message when pressed. 
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void ShowAlert(string title, string message)
        {
            // Hiding first keeps a working dialog from staying on screen behind the alert.
            HideMessages();
            ShowAlert(NativeAlertType.Alert, title, message, null, null, null);
        }

        /// <summary>
        /// Show a custom pop-up alert message, with an OK button that removes the message when pressed. 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void ShowAlert(object context, string title, string message)
        {
            // Same order as the context-free overload: hide, then alert.
            HideMessages(context);
            ShowAlert(context, NativeAlertType.Alert, title, message, null, null, null);
        }

        /// <summary>
        /// Update the menu badge item for a selected menu item. 
        /// </summary>
        /// <param name="data"></param>
        public void UpdateMenuBadge(BadgeCount data)
        {
            // With no menu controller attached, badge and highlight updates are dropped.
            MenuController?.UpdateMenuBadge(data);
        }

        /// <summary>
        /// Update the menu item that is currently active to be higlighted in the menu.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="functionId"></param>
        /// <param name="instanceId"></param>
        public void UpdateSelectedMenuItem(string url, string functionId, string instanceId)
        {
            MenuController?.HighlightItem(url, functionId, instanceId);
        }

        /// <summary>
        /// Show or hide the menu, based upon the latest value.
        /// </summary>
        public void UpdateMenuVisibility(bool Visible)
        {
            // Without a navigation controller nothing changes. MenuState is read after IsOpen is
            // assigned, so the menu controller gets the new state.
            if (NavController != null)
            {
                NavController.IsOpen = Visible;
                MenuController.UpdateMenuState(MenuState);
            }
        }

        /// <summary>
        /// For various ways of passing a form from native app to another, we can request that the form is 
        /// stored against a randomly generated token, and then retrieved clearing the store.
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public Guid StoreForm(Page form)
        {
            // Each call makes a new key, so the same form can sit in the store under several keys.
            Guid Key = Guid.NewGuid();
            FormStore.Add(Key, form);
            return Key;
        }

        /// <summary>
        /// For when you need to retrieve the stored form, removing it from the dictionary.
        /// </summary>
        /// <param name="formId"></param>
        /// <returns></returns>
        public Page RestoreForm(string formId)
        {
            // Guid parsing throws on a null or badly formed id. An unknown or already restored id
            // returns null, so a token works once: StoreForm gives K, the first
            // RestoreForm(K.ToString()) returns the page and a second returns null.
            Guid Key = new Guid(formId);
            if (!FormStore.ContainsKey(Key)) return null;
            object Form = FormStore[Key];
            FormStore.Remove(Key);
            // FormStore holds objects, so an entry that is not a Page comes back as null, yet it
            // is still removed.
            return Form as Page;
        }

        public void BeginOnUiThread(Action action)
        {
            // Both short overloads pass a null context, so the abstract overloads must accept
            // null.
            BeginOnUiThread(null, action);
        }

        public void BeginOnUiThread(Action action, TimeSpan delay)
        {
            BeginOnUiThread(null, action, delay);
        }

        /// <summary>
        /// Show the "downloading" message on the UI.
        /// </summary>
        public void ShowDownloading()
        {
            ShowWorkingDialog("Downloading...");
        }
        #endregion

        #region Public Abstract Methods
        public abstract IAMFNativeForm SettingsForm { get; }
        public abstract IAMFFileBrowser StandardFileBrowser { get; }
        public abstract void ShowAlert(NativeAlertType type, string title,string message, string[] buttons = null, string[] values = null, AMFAlertEventHandler action = null);
        public abstract void ShowWorkingDialog(string message);
        public abstract void HideMessages();
        public void NavigateBackward()
        {
            // An empty history does nothing. With no menu controller the last entry is still
            // removed without any item being selected.
            if(_historyProvider.History.Count != 0)
            {
                var lastIndex = _historyProvider.History.Count-1;
                var item = _historyProvider.History[lastIndex];
                MenuController?.SelectItem(item);
                // selecting pushed the page we left; drop it with the item
                _historyProvider.History.RemoveRange(lastIndex, _historyProvider.History.Count-lastIndex);
            }
        }

        public void PresentChoice(string title, string[] items, Action<int> callBack)
        {
            ShowChooser(title, items, callBack);
        }
        public abstract void ShowEntryAlert(string title, string message, EntryAlertMode mode, string[] values, Action<string[]> completionCallBack);
        public abstract void BeginOnUiThread(object context, Action action);
        public abstract void BeginOnUiThread(object context, Action action, TimeSpan delay);
        public abstract void ShowChooser(string title, string[] items, Action<int> callBack);
        public void ShowFileDialog(string title, FileSelectionMode mode, string[] fileTypes, Action<string, string> itemSelectedCallBack, string fileName = null)
        {
            // ShowFileBrowser takes the callback before the file types, so the arguments are
            // reordered here.
            ShowFileBrowser(title, mode, itemSelectedCallBack, fileTypes, fileName);
        }
        public abstract void ShowFileBrowser(string title, FileSelectionMode mode, Action<string, string> itemSelectedCallBack, string[] fileTypes = null, string FileName = null);
        public abstract void ShowLookupList(object context, string title, object currentValue, List<object> values, List<string> labels, AMFEventHandler completionAction);
        public abstract void ShowErrorNotifier(string title, string message);

        public abstract IFullScreenOverlay ShowFullScreenOverlay(string title, string text, int duration);

        public abstract void PresentModalView(Page form);

        public abstract Tuple<double, double, double> GetScreenDimension();
        #endregion 
    }
}
