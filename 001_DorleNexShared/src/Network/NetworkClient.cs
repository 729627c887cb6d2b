/*
 * Wraps the mobile web service calls behind IAMFNetworkClient: login by ticket, device
 * registration, menu and badge-count refresh, icon download and usage logging, plus a
 * speech-recognition call to a separate host. Each of these web service calls goes through the
 * lazily built Client, except the speech call, which builds its own client. The ticket that
 * LoginAsync stores on _securityControl.CurrentUser is what later requests put in their query
 * string, so those calls rely on a successful login. Non-OK responses become a failed
 * NetworkResult through ProcessFailure, which reads the server's fault JSON when it can. Menu data
 * is split into settings and features and written onto the current user.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DorleNex.Shared.Constants;
using DorleNex.Shared.Interfaces.Network;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Imaging;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Information.Collections;
using DorleNex.Shared.DTO.Menu.Application;
using DorleNex.Shared.DTO.Menu.Application.Collections;
using DorleNex.Shared.DTO.Network;
using DorleNex.Shared.DTO.Requests;
using DorleNex.Shared.DTO.Responses;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.ErrorManagement;
using DorleNex.Shared.Extensions;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Resources;
using DorleNex.Shared.Results;
using DorleNex.Shared.UI;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using RestSharp;

namespace DorleNex.Shared.Network
{
    /// <summary>
    /// Holds one cached REST client and one cached host string per instance; separate instances do
    /// not share them.
    /// </summary>
    public class NetworkClient : IAMFNetworkClient
    {
        #region Variables

        /// <summary>
        /// Created on the first read of Client and reused for every later request; Reset sets it
        /// back to null so the next call builds a new one.
        /// </summary>
        IRestClient _restClient;

        /// <summary>
        /// Caches the host chosen by Host. Once set it is never recomputed, even if the operation
        /// mode changes, because Reset does not clear it.
        /// </summary>
        string _host;

        readonly ILogProvider _logProvider;
        readonly IRestClientFactory _restClientFactory;
        readonly IConnectivity _connectivity;
        readonly ISecurityControl _securityControl;
        readonly IConnectionStrings _connectionStrings;
        readonly IIntegrationProvider _integrationProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the collaborators. No client or host is built here, so connection settings
        /// changed before first use are still picked up.
        /// </summary>
        public NetworkClient(ILogProvider logProvider, IRestClientFactory restClientFactory, IConnectivity connectivity, ISecurityControl securityControl, IConnectionStrings connectionStrings, IIntegrationProvider integrationProvider)
        {
            _logProvider = logProvider;
            _restClientFactory = restClientFactory;
            _connectivity = connectivity;
            _securityControl = securityControl;
            _connectionStrings = connectionStrings;
            _integrationProvider = integrationProvider;
        }

        #endregion

        #region Properties

        public string Host
        {
            get
            {
                // After the first non-empty result every call returns the cached value without
                // asking for the mode again.
                if (!string.IsNullOrEmpty(_host))
                {
                    return _host;
                }

                // Maps the current operation mode to a resource URL; for example PreProd yields
                // Resource.PreProdWebService, and any mode not listed falls back to the live
                // service.
                switch (_connectionStrings.GetCurrentMode())
                {
                    case DTO.Enums.OperationMode.Live:
                        _host = Resource.LiveWebService;
                        break;
                    case DTO.Enums.OperationMode.PreProd:
                        _host = Resource.PreProdWebService;
                        break;
                    case DTO.Enums.OperationMode.Demo:
                        _host = Resource.DemoWebService;
                        break;
                    case DTO.Enums.OperationMode.Staging:
                        _host = Resource.StagingWebService;
                        break;
                    default:
                        _host = Resource.LiveWebService;
                        break;
                }

                return _host;
            }
        }

        #endregion

        #region Client

        public IRestClient Client
        {
            get
            {
                // The client is bound to _connectionStrings.WebServiceUri at creation, not to
                // Host; a later change of that URI only takes effect after Reset.
                if (_restClient == null)
                {
                    _restClient = _restClientFactory.CreateClient(_connectionStrings.WebServiceUri.ToString());
                }

                return _restClient;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Exchanges the given ticket for a new one and stores it on the current user. The result
        /// is successful only when the status is OK and the body carries a non-blank ticket. In
        /// every other response case the stored ticket is blanked and the message comes from
        /// ProcessFailure. If the call throws, including through cancelToken, the exception message
        /// is returned instead.
        /// </summary>
        public async Task<NetworkResult> LoginAsync(string securityTicket, CancellationToken cancelToken)
        {
            _logProvider.Log("Shared: NetworkClient.LoginAsync(string securityTicket, System.Threading.CancellationToken cancelToken) : Start", LogLevel.Verbose);

            try
            {
                var wsResult = new NetworkResult { Success = true };

                // Fails fast, without touching the stored ticket, when no connection is detected.
                if (!_connectivity.IsConnected())
                {
                    wsResult.Success = false;
                    wsResult.Message = "No valid internet connection could be detected!";

                    return wsResult;
                }

                var request = new RestRequest("api/v1/security/authenticateticket", Method.POST);
                var ticketRequest = new AuthenticateTicketRequest { Ticket = securityTicket };
                request.AddJsonBody(ticketRequest);

                try
                {
                    var response = await Client.ExecuteTaskAsync<AuthenticateResponse>(request, cancelToken);

                    // Both checks are needed: an OK whose body could not be deserialised leaves
                    // Data null and is handled as a failure.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && response.Data != null)
                    {
                        if (!string.IsNullOrWhiteSpace(response.Data?.Ticket))
                        {
                            _securityControl.CurrentUser.SecurityTicket = response.Data?.Ticket;
                        }
                        else
                        {
                            // Blanking the stored ticket means later ticket-bearing calls send an
                            // empty ticket rather than the previous one.
                            _securityControl.CurrentUser.SecurityTicket = string.Empty;

                            wsResult = ProcessFailure(response.RawBytes.AsString());
                        }
                    }
                    else
                    {
                        _securityControl.CurrentUser.SecurityTicket = string.Empty;

                        wsResult = ProcessFailure(response.RawBytes.AsString());
                    }
                }
                catch (Exception e)
                {
                    // Unlike the failure branches above, an exception leaves the stored ticket as
                    // it was.
                    wsResult.Success = false;
                    wsResult.Message = e.Message;
                }

                return wsResult;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.LoginAsync(string securityTicket, System.Threading.CancellationToken cancelToken) : End", LogLevel.Verbose);
            }
        }

        /// <summary>
        /// Posts device details and screen size to the service, using the stored ticket, and saves
        /// the returned installation id on the current user. screenSize is read as width, height
        /// and scale through Item1, Item2 and Item3. No connectivity check is made and no
        /// cancellation token is passed.
        /// </summary>
        public async Task<NetworkResult> RegisterDeviceAsync(DeviceInfo deviceDetails, Tuple<double, double, double> screenSize)
        {
            _logProvider.Log("Shared: NetworkClient.RegisterDeviceAsync(DTO.Information.DeviceInfo DeviceDetails) : Start", LogLevel.Verbose);

            try
            {
                var request = new RestRequest("api/v1/mobile/registerdevice", Method.POST);

                request.AddParameter("ticket", _securityControl.CurrentUser.SecurityTicket, ParameterType.QueryString);

                var registerRequest = new RegisterDeviceRequest
                {
                    DeviceId = deviceDetails.DeviceID,
                    DeviceName = deviceDetails.DeviceName,
                    DeviceType = deviceDetails.DeviceType.ToString(),
                    OperatingSystem = deviceDetails.OSType,
                    OperatingSystemVersion = deviceDetails.OSVersion,
                    ScreenX = screenSize.Item1,
                    ScreenY = screenSize.Item2,
                    ScreenScale = screenSize.Item3,
                    NotificationLink = deviceDetails.NotificationLink,
                    UserId = _securityControl.CurrentUser.UserID.ToString()
                };

                request.AddJsonBody(registerRequest);

                var WSResult = new NetworkResult
                {
                    Success = true
                };

                try
                {

                    var response = await Client.ExecuteTaskAsync<RegisterDeviceResponse>(request);

                    // An OK response without an InstallationId counts as a failure too. In every
                    // failure branch the stored ticket is blanked, so later ticket calls go out
                    // empty until LoginAsync runs again.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && response.Data != null && response.Data.InstallationId != null)
                    {
                        _securityControl.CurrentUser.InstallationID = response.Data.InstallationId.ToString();
                    }
                    else
                    {
                        WSResult = ProcessFailure(response.RawBytes);

                        _securityControl.CurrentUser.SecurityTicket = string.Empty;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions only mark the result as failed; the ticket and the installation
                    // id are left unchanged.
                    WSResult.Success = false;
                    WSResult.Message = e.Message;
                }

                return WSResult;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.RegisterDeviceAsync(DTO.Information.DeviceInfo DeviceDetails) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Downloads the menu configuration without counts and stores it on the current user. When
        /// the server reports errors for individual applications, it queues one ErrorNotification
        /// for them.
        /// </summary>
        public async Task<NetworkResult> UpdateMenuAsync()
        {
            _logProvider.Log("Shared: NetworkClient.UpdateMenuAsync() : Start", LogLevel.Verbose);
            try
            {
                var request = new RestRequest("api/v1/mobile/menuconfiguration", Method.GET);

                request.AddParameter("ticket", _securityControl.CurrentUser.SecurityTicket, ParameterType.QueryString);
                request.AddParameter("includeCounts", false, ParameterType.QueryString);

                var WSResult = new NetworkResult
                {
                    Success = true
                };

                try
                {

                    var response = await Client.ExecuteTaskAsync<ApplicationMenuConfiguration>(request);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // The body is parsed again from response.Content. If this yields null or
                        // throws, the next call throws and the catch below returns a failed
                        // result.
                        var data = JsonConvert.DeserializeObject<ApplicationMenuConfiguration>(response.Content);
                        // The menu is stored before the error check, so applications that did load
                        // are kept even when some failed.
                        ProcessMenuAndStoreAgainstUser(data);

                        if (data.Errors.Count > 0)
                        {
                            var notification = new ErrorNotification
                            {
                                Title = "Updating Menu Failed",
                                SubTitle = "One or more applications failed to load correctly"
                            };

                            // All reported errors go into a single notification rather than one
                            // per application.
                            notification.Errors.Add(data.Errors);

                            await IocContainer.Current.ErrorManagementControl.AddAsync(notification);
                        }
                    }
                    else
                    {
                        WSResult = ProcessFailure(response.RawBytes);
                    }
                }
                catch (Exception e)
                {
                    // The exception is only logged; the result's Message is not set here, unlike
                    // in LoginAsync.
                    WSResult.Success = false;
                    _logProvider.Log("Shared: NetworkClient.UpdateMenuAsync() : " + e.Message, LogLevel.Verbose);

                }

                return WSResult;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.UpdateMenuAsync() : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Downloads an icon by id in white or black. Returns null for a non-OK status or any
        /// exception; otherwise it returns an ImageObject named "&lt;key&gt;.png" that holds the
        /// raw response bytes.
        /// </summary>
        public async Task<ImageObject> FetchResourceAsync(string key, int colorSet)
        {
            _logProvider.Log("Shared: NetworkClient.FetchResourceAsync(string Key, int colorSet) : Start", LogLevel.Verbose);

            try
            {
                var request = new RestRequest("api/v1/mobile/icon", Method.GET);

                request.AddParameter("id", key, ParameterType.QueryString);
                // For example, colorSet equal to (int)ImageSetColor.White sends colour=white; any
                // other integer sends colour=black.
                request.AddParameter("colour", (colorSet == (int)ImageSetColor.White) ? "white" : "black", ParameterType.QueryString);

                var response = await Client.ExecuteTaskAsync(request);

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                var image = new ImageObject
                {
                    Filename = string.Empty
                };

                if (response != null)
                {
                    image.Filename = $"{key}.png";
                    image.Data = response.RawBytes;
                }

                return image;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.FetchResourceAsync(string Key, int colorSet) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Fetches badge counts with the stored ticket and passes them to the current user's
        /// BadgeCounts through AddRange. Failures are handled the same way as in UpdateMenuAsync.
        /// </summary>
        public async Task<NetworkResult> UpdateBadgeCountsAsync()
        {
            _logProvider.Log("Shared: NetworkClient.UpdateBadgeCountsAsync() : Start", LogLevel.Verbose);

            try
            {
                var request = new RestRequest("api/v1/mobile/featurecounts", Method.GET);

                request.AddParameter("ticket", _securityControl.CurrentUser.SecurityTicket, ParameterType.QueryString);

                var WSResult = new NetworkResult
                {
                    Success = true
                };

                try
                {

                    var response = await Client.ExecuteTaskAsync<BadgeCountCollection>(request);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var data = JsonConvert.DeserializeObject<BadgeCountCollection>(response.Content);
                        _securityControl.CurrentUser.BadgeCounts.AddRange(data, true);
                    }
                    else
                    {
                        WSResult = ProcessFailure(response.RawBytes);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged and Message is left unset; an exception thrown before
                    // AddRange leaves BadgeCounts untouched.
                    WSResult.Success = false;
                    _logProvider.Log("Shared: NetworkClient.UpdateBadgeCountsAsync() : " + e.Message, LogLevel.Verbose);

                }

                return WSResult;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.UpdateBadgeCountsAsync() : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Sends a recorded audio file for recognition and returns the parsed result. audio is a
        /// file path: the whole file is read into memory and base64-encoded into the request body.
        /// Unlike the other calls, failures are logged and then rethrown, so callers must catch
        /// them.
        /// </summary>
        public async Task<GoogleCloudResult> GetTextFromSpeechAsync(string audio, string apiKey, string language)
        {
            try
            {
                //This needs to use its own client to be able to query the new api
                var cloudClient = _restClientFactory.CreateClient(Resource.GoogleCloudUrl);

                // The Start entry is written after the client is created, so if CreateClient
                // throws, the error and End are logged with no Start before them.
                _logProvider.Log("Shared: NetworkClient.GetTextFromSpeechAsync(string audio, string apiKey, string language) : Start", LogLevel.Verbose);

                var base64 = Convert.ToBase64String(System.IO.File.ReadAllBytes(audio), Base64FormattingOptions.None);

                var speechRequest = new GoogleSpeechToTextRequest
                {
                    Audio = new Audio { Content = base64 },
                    Config = new Config { LanguageCode = language }
                };


                var request = new RestRequest("v1/speech:recognize", Method.POST);

                request.AddQueryParameter("alt", "json");
                // The API key goes in the query string, not in a header.
                request.AddQueryParameter("key", apiKey);

                // The JSON is serialised here and sent as the raw request body with an
                // application/json content type.
                request.AddParameter("application/json", JsonConvert.SerializeObject(speechRequest), ParameterType.RequestBody);

                // The request is abandoned after 30000 ms, that is 30 seconds.
                request.Timeout = 30000;

                var response = await cloudClient.ExecuteTaskAsync<GoogleCloudResult>(request);

                // The result is parsed from response.Content rather than taken from response.Data,
                // whatever the status code.
                return JsonConvert.DeserializeObject<GoogleCloudResult>(response.Content);

            }
            catch (Exception e)
            {
                _logProvider.Log("Shared: NetworkClient.GetTextFromSpeechAsync(string audio, string apiKey, string language) : " + e.Message, LogLevel.Verbose);
                throw;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.GetTextFromSpeechAsync(string audio, string apiKey, string language) : End", LogLevel.Verbose);
            }

        }
        /// <summary>
        /// Posts a usage event for the clicked menu item, together with device information, to the
        /// collector endpoint, sending the access token as a bearer token. It never throws to the
        /// caller. Transport errors and unexpected statuses are raised here only so that the catch
        /// reports them through App Center Crashes.TrackError.
        /// </summary>
        public async Task LogAppUsageAsync(AMFMenuInstanceContentItem clickedItem, string eventName)
        {
            try
            {
                _logProvider.Log("Shared: NetworkClient.LogAppUsageAsync(AMFMenuInstanceContentItem clickedItem) : Start", LogLevel.Verbose);

                var request = new RestRequest("api/v1/mobile/collector", Method.POST)
                {
                    Timeout = 15000
                };

                // With no current user, the null-conditional chain yields null and the header
                // becomes just "Bearer " with nothing after it.
                request.AddHeader("Authorization", "Bearer " + _securityControl?.CurrentUser?.AccessToken);

                var data = new LogApplicationUsageDTO(clickedItem, _integrationProvider.DeviceInformation, eventName);

                request.AddParameter("application/json", JsonConvert.SerializeObject(data), ParameterType.RequestBody);

                var response = await Client.ExecuteTaskAsync(request);

                if (response.ErrorException != null)
                {
                    throw new Exception(response.ErrorMessage);
                }

                // Only 200, 201, 202 and 204 count as success; for example, 206 or any redirect is
                // reported as a failure.
                var successCodes = new List<HttpStatusCode> { HttpStatusCode.OK, HttpStatusCode.Created, HttpStatusCode.Accepted, HttpStatusCode.NoContent };

                if (!successCodes.Contains(response.StatusCode))
                {
                    throw new Exception($"HTTP status code was: {response.StatusCode}");
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string>()
                {
                    {"Class", nameof(NetworkClient) },
                    {"Method", nameof(LogAppUsageAsync)  },
                    {"AdditionalInfo", "Failed to send Usage data with error: " + e.Message  },
                });
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.LogAppUsageAsync(AMFMenuInstanceContentItem clickedItem) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Drops the cached client so the next Client access builds a fresh one from the current
        /// WebServiceUri; the cached host is kept.
        /// </summary>
        public void Reset()
        {
            _logProvider.Log("Shared: NetworkClient.Reset() : Start", LogLevel.Verbose);

            _restClient = null;

            _logProvider.Log("Shared: NetworkClient.Reset() : End", LogLevel.Verbose);
        }
        /// <summary>
        /// Returns the features whose Group tag key equals "settings" in any letter case, such as
        /// "Settings" or "SETTINGS". Features whose Group entry is null are skipped.
        /// </summary>
        public ApplicationFeatureCollectionDTO ExtractSettings(ApplicationMenuConfiguration data)
        {
            _logProvider.Log("Shared: NetworkClient.ExtractSettings(ApplicationMenuConfiguration Data) : Start", LogLevel.Verbose);
            try
            {
                var settings = new ApplicationFeatureCollectionDTO();

                foreach (var feature in data.Features)
                {
                    var group = feature.Tags["Group"];

                    if (group != null && group.Key.ToLower().Equals("settings"))
                    {
                        settings.Add(feature);
                    }
                }

                return settings;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.ExtractSettings(ApplicationMenuConfiguration Data) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Returns the whole Features collection unfiltered, so the settings features are also part
        /// of the menu.
        /// </summary>
        public ApplicationFeatureCollectionDTO ExtractMenu(ApplicationMenuConfiguration data)
        {
            _logProvider.Log("Shared: NetworkClient.ExtractMenu(ApplicationMenuConfiguration Data) : Start", LogLevel.Verbose);
            try
            {
                return data.Features;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.ExtractMenu(ApplicationMenuConfiguration Data) : End", LogLevel.Verbose);
            }


        }
        /// <summary>
        /// Writes the settings first and then the full feature list onto the current user.
        /// DisplayName is updated only when the configuration includes a User; otherwise the
        /// existing name is kept.
        /// </summary>
        public void ProcessMenuAndStoreAgainstUser(ApplicationMenuConfiguration data)
        {
            _logProvider.Log("Shared: NetworkClient.ProcessMenuAndStoreAgainstUser(ApplicationMenuConfiguration Data) : Start", LogLevel.Verbose);
            try
            {
                var settings = ExtractSettings(data);
                var menu = ExtractMenu(data);

                _securityControl.CurrentUser.ClearAndProcessSettings(settings, true);
                _securityControl.CurrentUser.ClearAndAddFeatures(menu);

                if (data.User != null)
                {
                    _securityControl.CurrentUser.DisplayName = data.User.DisplayName;
                }
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.ProcessMenuAndStoreAgainstUser(ApplicationMenuConfiguration Data) : End", LogLevel.Verbose);

            }
        }
        /// <summary>
        /// Turns the raw body into a string through AsString and delegates to the string overload.
        /// </summary>
        public NetworkResult ProcessFailure(byte[] content)
        {
            _logProvider.Log("Shared: NetworkClient.ProcessFailure(byte[] Content) : Start", LogLevel.Verbose);
            try
            {
                return ProcessFailure(content.AsString());
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.ProcessFailure(byte[] Content) : End", LogLevel.Verbose);
            }
        }
        /// <summary>
        /// Builds a failed result that starts with the default failure message and replaces it with
        /// the Message of a NetworkFault parsed from the body. Blank content keeps the default.
        /// Unparseable JSON keeps it too, because the inner rethrow is swallowed by the outer
        /// catch.
        /// </summary>
        public NetworkResult ProcessFailure(string content)
        {
            _logProvider.Log("Shared: NetworkClient.ProcessFailure(String Content) : Start", LogLevel.Verbose);
            try
            {
                var wsResult = new NetworkResult
                {
                    Success = false,
                    Message = Messages.kDefaultNetworkFailureMessage
                };

                if (!string.IsNullOrWhiteSpace(content))
                {
                    try
                    {
                        try
                        {
                            var fault = JsonConvert.DeserializeObject<NetworkFault>(content);

                            wsResult.Message = fault.Message;
                        }
                        catch
                        {
                            throw new Exception(Messages.kDefaultNetworkFailureMessage);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }

                return wsResult;
            }
            finally
            {
                _logProvider.Log("Shared: NetworkClient.ProcessFailure(String Content) : End", LogLevel.Verbose);
            }
        }
        #endregion
    }

    /// <summary>
    /// Factory used by NetworkClient. Each call returns a new RestSharp RestClient for the given
    /// base URL with no caching, so the speech call gets a fresh client every time.
    /// </summary>
    public class RestSharpWebClient : IRestClientFactory
    {
        #region Public Methods
        public IRestClient CreateClient(string host)
        {
            return new RestClient(host);
        }
        #endregion
    }
}
