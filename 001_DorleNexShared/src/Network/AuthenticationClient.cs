/*
 * Holds the sign-in state for the identity server and calls the web service with a bearer token.
 * The client id and secret are looked up again on every read, from resources keyed by the device's
 * operation mode, so a mode change takes effect at once. GetMobileUsersAsync sets up the shared
 * HTTP handler before its request. GetSignOutUrl depends on IdToken, which Reset empties.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Responses;
using DorleNex.Shared.Resources;
using DorleNex.Shared.Interfaces.Network;
using Newtonsoft.Json;

namespace DorleNex.Shared.Network
{
    public class AuthenticationClient : IAuthenticationClient
    {
        private readonly IDeviceControl _deviceControl;
        private readonly IHttpHandler _httpHandler;
        private readonly IConnectionStrings _connectionStrings;

        public AuthenticationClient(IDeviceControl deviceControl, IHttpHandler httpHandler, IConnectionStrings connectionStrings)
        {
            _deviceControl = deviceControl;
            _httpHandler = httpHandler;
            _connectionStrings = connectionStrings;
        }

        /// <summary>
        /// Computed on each access rather than cached; see GetClientId and GetClientSecret.
        /// </summary>
        public string ClientId => GetClientId();
        public string ClientSecret => GetClientSecret();
        public string IdToken { get; set; }
        public string RefreshToken { get; set; }
        public bool HasPerformedLogout { get; set; }
        public DateTime? ImpersonatingExpiryDateTime { get; set; }

        public async Task<UserAuthenticationResponse> GetMobileUsersAsync(string accessToken)
        {
            // The base address and Authorization header are set on the shared handler, so they
            // stay in place for any later request made through it.
            _httpHandler.SetBaseAddress(_connectionStrings.WebServiceUri);
            var header = new AuthenticationHeaderValue("Bearer", accessToken);
            _httpHandler.AddAuthorisationHeader(header);

            HttpResponseMessage response;

            try
            {
                response =
                    await _httpHandler.GetAsync("/api/v1/mobile/users?extendTicketExpiry=true");
            }
            catch (Exception)
            {
                throw;
            }

            // The body is read and deserialized whatever the status code of the response.
            var json = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<UserAuthenticationResponse>(json);
        }

        public string GetSignOutUrl()
        {
            var identityUrl = _connectionStrings.IdentityServerUri;
            var signOutUrl = string.Empty;

            // With no IdToken, for example after Reset, the result stays an empty string. The
            // identity URI is joined by plain string concatenation, so it needs a trailing slash
            // before connect/endsession.
            if (!string.IsNullOrWhiteSpace(IdToken))
                signOutUrl = $"{identityUrl?.ToString()}connect/endsession?id_token_hint=" + IdToken + $"&post_logout_redirect_uri=zalratia://io.identitymodel.native/signout";

            return signOutUrl;
        }

        public void Reset()
        {
            IdToken = string.Empty;
            RefreshToken = string.Empty;
        }

        private string GetClientId()
        {
            // Any mode not listed falls back to the Live client id.
            switch (_deviceControl.Mode)
            {
                case OperationMode.Live:
                    return Resource.LiveClientId;
                case OperationMode.PreProd:
                    return Resource.PreProdClientId;
                case OperationMode.Demo:
                    return Resource.DemoClientId;
                case OperationMode.Staging:
                    return Resource.StagingClientId;
                default:
                    return Resource.LiveClientId;
            }
        }

        private string GetClientSecret()
        {
            // As in GetClientId, an unlisted mode yields the Live secret.
            switch (_deviceControl.Mode)
            {
                case OperationMode.Live:
                    return Resource.LiveClientSecret;
                case OperationMode.PreProd:
                    return Resource.PreProdClientSecret;
                case OperationMode.Demo:
                    return Resource.DemoClientSecret;
                case OperationMode.Staging:
                    return Resource.StagingClientSecret;
                default:
                    return Resource.LiveClientSecret;
            }
        }
    }
}
