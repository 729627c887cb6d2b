/*
 * Base class for platform authentication providers: it handles logging out, with an optional
 * Yes/No confirmation, and leaves reauthentication and the post-logout step to subclasses. A
 * logout invalidates the menu, clears the security state and cancels running tasks, and only then
 * calls DidLogOut, so subclasses see a fully cleared session.
 */
using DorleNex.Shared.Constants;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.Interfaces.Authentication;
using System;
namespace DorleNex.Shared.Providers
{
    public abstract class AuthenticationProvider : IAuthenticationProvider
    {
        public abstract void ReauthenticateUser(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);

        public abstract void DidLogOut();

        protected readonly IThreadingControl _threadingControl;
        protected readonly IUIProvider _uiProvider;

        protected AuthenticationProvider(IUIProvider uiProvider, IThreadingControl threadingControl)
        {
            _threadingControl = threadingControl;
            _uiProvider = uiProvider;
        }

        /// <summary>
        /// force skips the dialog. Otherwise only the first button, "Yes", logs out. An error
        /// raised while showing the dialog, or during a forced logout, is shown in an alert.
        /// </summary>
        public void LogOut(bool force = false)
        {
            try
            {
                if (force)
                    DoLogOut();
                else
                    _uiProvider.ShowAlert(NativeAlertType.ConfirmationDialog, Messages.Titles.kConfirmation, Messages.Labels.kLogoutConfirm, new string[2] { "Yes", "No" }, null, (sender, Result) =>
                     {
                         if (Result.SelectedIndex == 0)
                             DoLogOut();
                     });
            }
            catch (Exception e)
            {
                IocContainer.Current.UIProvider.ShowAlert("Error", e.Message);
            }

        }

        void DoLogOut()
        {
            _uiProvider.MenuController.Invalidated = true;
            _uiProvider.MenuController.ViewModel.MenuContainer = null;
            IocContainer.Current.SecurityControl.IsLoggedIn = false;
            IocContainer.Current.SecurityControl.Clear();
            _threadingControl.CancelTasks();
            DidLogOut();
        }
    }
}
