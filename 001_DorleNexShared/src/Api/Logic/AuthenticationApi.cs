/*
 * Serves the reauthentication request by handing it to the authentication provider on the UI
 * thread after a one-second delay, and falls back to logging out.
 */
using System;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Interfaces.Authentication;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Logic
{
    public class AuthenticationApi : IAuthenticationApi
    {
        private readonly IUIProvider _uiProvider;
        private readonly IAuthenticationProvider _authenticationProvider;

        public AuthenticationApi(IUIProvider uiProvider, IAuthenticationProvider authenticationProvider)
        {
            _uiProvider = uiProvider;
            _authenticationProvider = authenticationProvider;
        }

        public void HandleRequestAuthentication(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            try
            {
                // The catch only covers failures while scheduling. An exception thrown later
                // inside ReauthenticateUser happens in the queued action and is not handled here.
                _uiProvider.BeginOnUiThread(() =>
                {
                    _authenticationProvider.ReauthenticateUser(handler, parameters);
                }, new TimeSpan(0, 0, 1));
            }
            catch (Exception)
            {
                // If scheduling reauthentication fails, the user is logged out instead, also one
                // second later on the UI thread.
                _uiProvider.BeginOnUiThread(() =>
                {
                    _authenticationProvider.LogOut(true);
                }, new TimeSpan(0, 0, 1));
            }
        }
    }
}
