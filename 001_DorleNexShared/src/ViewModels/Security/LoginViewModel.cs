/*
 * Drives the mobile login flow as three stages that the UI can track through Stage, Status, IsBusy
 * and IsComplete. ConnectAsync checks a stored security ticket for the typed username, while
 * ConnectUsingAccessIdentityAsync matches an access-token claim against the server's mobile users,
 * then logs in, registers the device when needed and fetches the menu. Both paths finish through
 * UpdateCompleteStatusAsync, which sets stage 3, records whether login succeeded, and remembers or
 * clears the last username that ShowLogin later checks. A hidden tap counter cycles the device's
 * operation mode, and VersionString reflects that mode.
 */
using DorleNex.Shared.Constants;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Responses;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorleNex.Shared.ViewModels.Security
{
    public class LoginViewModel : ViewModelBase
    {
        private string m_Status = string.Empty;

        private string m_Username = string.Empty;

        private int m_CurrentStage = 0;

        private int m_DebugTapCount = 0;

        private readonly ISecurityControl _securityControl;

        private readonly IIntegrationProvider _integrationProvider;

        /// <summary>
        /// Matches the stages the flow sets: 1 logging in, 2 registering the device, 3 complete.
        /// </summary>
        public int NumberOfStages => 3;

        public string Username
        {
            get
            {
                return m_Username;
            }

            // Null is ignored, so Username stays a non-null string; assigning a null LastUsername
            // keeps the empty default.
            set
            {
                if (value != null)
                {
                    m_Username = value;
                }
            }
        }

        public string Status
        {
            get
            {
                return m_Status;
            }

            internal set
            {
                if (m_Status != value)
                {
                    m_Status = value;
                }
            }
        }

        public int Stage
        {
            get
            {
                return m_CurrentStage;
            }

            // Only a real change raises PropertyChanged and then StageChanged; setting the same
            // stage twice is silent.
            internal set
            {
                if (m_CurrentStage != value)
                {
                    m_CurrentStage = value;

                    OnPropertyChanged("Stage");

                    StageChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Static and resolved through IocContainer rather than the injected control. Returns false
        /// only when the last username names a stored user whose security ticket is non-empty; a
        /// blank name, a missing user or an empty ticket all mean the login screen is needed.
        /// </summary>
        public static bool ShowLogin
        {
            get
            {
                var username = IocContainer.Current.SecurityControl.LastUsername;

                if (string.IsNullOrWhiteSpace(username))
                {
                    return true;
                }

                var user = IocContainer.Current.SecurityControl.LoadUser(username);

                if (user == null)
                {
                    return true;
                }

                if (string.IsNullOrEmpty(user.SecurityTicket))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Starts with an empty delegate so the Stage setter can call Invoke without checking for
        /// subscribers.
        /// </summary>
        public event EventHandler StageChanged = delegate { };

        /// <summary>
        /// Any exception from reading LastUsername is swallowed, leaving Username empty while both
        /// dependencies are already assigned.
        /// </summary>
        public LoginViewModel(ISecurityControl securityControl, IIntegrationProvider integrationProvider)
        {
            try
            {
                _securityControl = securityControl;
                _integrationProvider = integrationProvider;

                Username = _securityControl.LastUsername;
            }
            catch { }
        }

        /// <summary>
        /// A new empty list is built on every read.
        /// </summary>
        public List<string> Errors
        {
            get
            {
                return new List<string>();
            }
        }

        public LoginFormMode LoginMode { get; set; }

        /// <summary>
        /// Chains to the main constructor first, so LoginMode is set after the username has been
        /// restored.
        /// </summary>
        public LoginViewModel(LoginFormMode Mode, ISecurityControl securityControl, IIntegrationProvider integrationProvider) : this(securityControl, integrationProvider)
        {
            LoginMode = Mode;
        }

        public async Task<NetworkResult> VerifyUserAsync()
        {
            return await ConnectAsync(true);
        }

        /// <summary>
        /// Reuses the stored user for Username or creates one, makes it CurrentUser, then checks
        /// its ticket through LoginAsync when VerifyTicketMode is true.
        /// </summary>
        public async Task<NetworkResult> ConnectAsync(bool VerifyTicketMode)
        {
            IsBusy = true;
            IsComplete = false;

            Status = NetworkConstants.kStatusLoggingIn;
            Stage = 1;

            NetworkResult result = null;

            IUser user;

            if (_securityControl.Exists(Username))
            {
                user = _securityControl.LoadUser(Username);
            }
            else
            {
                user = _securityControl.Create(Username);
            }

            _securityControl.CurrentUser = user;

            // Verify existing User
            if (VerifyTicketMode)
            {
                result = await IocContainer
                    .Current
                    .NetworkClient
                    .LoginAsync(_securityControl.CurrentUser.SecurityTicket, System.Threading.CancellationToken.None);
            }

            // Handle Errors
            if (!result.Success)
            {
                // A failed login still completes the flow at stage 3, but with IsLoggedIn false
                // and LastUsername cleared.
                await UpdateCompleteStatusAsync(false);

                return result;
            }

            // Exit Log In here for User Verification
            if (LoginMode == LoginFormMode.UserVerify)
            {
                // UserVerify mode stops after the ticket check and never reaches stage 2.
                await UpdateCompleteStatusAsync(true);

                return result;
            }

            // Only the status and stage advance here; this path makes no device registration or
            // menu request before completing.
            Status = NetworkConstants.kStatusRegisteringDevice;
            Stage = 2;

            await UpdateCompleteStatusAsync(true);

            return result;
        }

        /// <summary>
        /// Signs in with an access token and the user id claim from it rather than a stored
        /// username. Each failing network step ends the flow through
        /// UpdateCompleteStatusAsync(false) and returns that step's result; on success the returned
        /// result is the last network call made.
        /// </summary>
        public async Task<NetworkResult> ConnectUsingAccessIdentityAsync(string accessToken, Guid acidClaim)
        {
            IsBusy = true;
            IsComplete = false;

            Status = NetworkConstants.kStatusLoggingIn;
            Stage = 1;

            // Get Mobile Users
            var authenticationResult = await IocContainer.Current.AuthenticationClient.GetMobileUsersAsync(accessToken);

            // Find User
            IUser user = null;
            foreach (Item item in authenticationResult.Items)
            {
                // An unparseable Id leaves acid as Guid.Empty, so such an entry can match only
                // when acidClaim is itself Guid.Empty; for example, Id "abc" is skipped for any
                // non-empty claim.
                Guid.TryParse(item.Id, out Guid acid);

                // Found the user
                if (acid == acidClaim)
                {
                    // Setting Username here lets UpdateCompleteStatusAsync record the matched
                    // email as LastUsername.
                    Username = item.EmailAddress;

                    // A fresh User is built from the server entry instead of loading a stored one;
                    // Organisation stays null when the entry has no organisation user or
                    // organisation.
                    user = new DorleNex.Shared.Security.User
                    {
                        UserID = acid,
                        Email = item.EmailAddress,
                        DisplayName = $"{item.FirstName} {item.LastName}",
                        SecurityTicket = item.Ticket,
                        AccessToken = accessToken,
                        Organisation = item.OrganisationUser?.Organisation?.Name
                    };

                    _securityControl.CurrentUser = user;
                    break;
                }
            }

            // Both the current user's ticket and the matched user's ticket must be non-blank. When
            // no server entry matched, user is null, user?.SecurityTicket is null, and the flow
            // fails with the authorisation message.
            NetworkResult result = null;

            // Check that we can authorise the user
            if (string.IsNullOrWhiteSpace(_securityControl.CurrentUser.SecurityTicket) ||
                string.IsNullOrWhiteSpace(user?.SecurityTicket))
            {
                result = new NetworkResult();
                result.Message = "Authorisation failure - unable to retrieve the security ticket.";
                result.Success = false;
                await UpdateCompleteStatusAsync(false);
                return result;
            }

            if (user != null)
            {
                // Login with the User
                result = await IocContainer
                .Current
                .NetworkClient
                .LoginAsync(user.SecurityTicket, System.Threading.CancellationToken.None);
            }

            // Handle Errors
            if (!result.Success)
            {
                await UpdateCompleteStatusAsync(false);

                return result;
            }

            // Exit Log In here for User Verification
            if (LoginMode == LoginFormMode.UserVerify)
            {
                await UpdateCompleteStatusAsync(true);

                return result;
            }

            // Register Device
            Status = NetworkConstants.kStatusRegisteringDevice;
            Stage = 2;

            // If this is a new device
            if (string.IsNullOrWhiteSpace(_securityControl.CurrentUser.InstallationID))
            {
                // A blank InstallationID marks a device not yet registered; registration sends the
                // device details and the screen dimensions from the UI provider.
                DeviceInfo deviceInfo = _integrationProvider.DeviceInformation;

                var resolution = IocContainer.Current.UIProvider.GetScreenDimension();

                result = await IocContainer.Current.NetworkClient.RegisterDeviceAsync(deviceInfo, resolution);

                if (!result.Success)
                {
                    await UpdateCompleteStatusAsync(false);
                    return result;
                }
            }

            // Update Menu if Necessary
            if (_securityControl.CurrentUser.Features.IsEmpty)
            {
                // The menu is fetched only when the user has no features yet, so a user who
                // already has features skips this call.
                result = await IocContainer.Current.NetworkClient.UpdateMenuAsync();

                if (!result.Success)
                {
                    await UpdateCompleteStatusAsync(false);
                    return result;
                }
            }

            await UpdateCompleteStatusAsync(true);

            return result;
        }

        /// <summary>
        /// Runs on both success and failure: stage 3 and IsComplete are set either way and IsBusy
        /// is cleared. On success the username is remembered and the security control synchronised;
        /// on failure LastUsername is blanked, which makes ShowLogin return true next time.
        /// </summary>
        public async Task UpdateCompleteStatusAsync(bool loginSuccessful)
        {
            Status = NetworkConstants.kStatusComplete;
            Stage = 3;

            IsComplete = true;
            IsBusy = false;

            _securityControl.IsLoggedIn = loginSuccessful;

            if (loginSuccessful)
            {
                _securityControl.LastUsername = Username;
                await _securityControl.SynchroniseAsync();
            }
            else
            {
                _securityControl.LastUsername = string.Empty;
            }
        }

        /// <summary>
        /// Throws with the first error when Errors has any entries; otherwise returns true.
        /// </summary>
        public bool Validate()
        {
            if (Errors.Count > 0)
            {
                throw new Exception(Errors[0]);
            }

            return true;
        }

        /// <summary>
        /// Each call adds one tap. The seventh tap (count above 6) moves to the next mode in the
        /// cycle Live, PreProd, Demo, Staging, Live, shows an alert and resets the count; for
        /// example, six taps do nothing visible and the seventh in Live switches to PreProd.
        /// </summary>
        public void HandleDebugModeTap()
        {
            m_DebugTapCount++;

            if (m_DebugTapCount > 6)
            {
                string newMode = "";

                switch (IocContainer.Current.DeviceControl.Mode)
                {
                    case OperationMode.Live:

                        IocContainer.Current.DeviceControl.SetOperationMode(OperationMode.PreProd);

                        newMode = "Now in PREPROD mode";

                        break;
                    case OperationMode.PreProd:

                        IocContainer.Current.DeviceControl.SetOperationMode(OperationMode.Demo);

                        newMode = "Now in DEMO mode";
                        break;
                    case OperationMode.Demo:

                        IocContainer.Current.DeviceControl.SetOperationMode(OperationMode.Staging);

                        newMode = "Now in STAGING mode";
                        break;
                    case OperationMode.Staging:

                        IocContainer.Current.DeviceControl.SetOperationMode(OperationMode.Live);

                        newMode = "Now in LIVE mode";
                        break;
                    // An unrecognised mode returns to Live; newMode stays empty, so the alert
                    // shows a blank message.
                    default:

                        IocContainer.Current.DeviceControl.SetOperationMode(OperationMode.Live);

                        break;
                }

                IocContainer.Current.UIProvider.ShowAlert("Operating Mode Changed", newMode);

                m_DebugTapCount = 0;
            }
        }

        /// <summary>
        /// Builds the label from GeneralHelper.AMFVersionString plus a suffix naming any non-live
        /// mode; Live and unrecognised modes get no suffix, and PreProd gives "Version:
        /// &lt;version&gt; PREPROD".
        /// </summary>
        public string VersionString
        {
            get
            {
                var versionString = $"Version: {GeneralHelper.AMFVersionString}";

                switch (IocContainer.Current.DeviceControl.Mode)
                {
                    case OperationMode.Live:

                        break;
                    case OperationMode.PreProd:

                        versionString += " PREPROD";

                        break;
                    case OperationMode.Demo:

                        versionString += " DEMO";

                        break;
                    case OperationMode.Staging:

                        versionString += " STAGING";

                        break;
                    default:

                        break;
                }

                return versionString;
            }
        }
    }
}
