/*
 * Base Android activity for the app's Forms-hosted screens. On construction it makes sure the
 * service container is configured and takes its log provider. On create it records itself as the
 * UI provider's current context, then initialises Forms and Essentials. Permission results reach
 * callbacks stored by request code. ReauthenticateAsync tries to restore a working security
 * ticket: it tries the stored ticket first, then one looked up with the current access token, then
 * one looked up after a refresh-token exchange. Success answers the page through AnswerWithTicket;
 * the other outcomes end in PerformLogout, one of them only after the user confirms a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Providers;
using IdentityModel.Client;
using WelteFen.Helpers;
using WelteFen.Implementation.Helpers;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Plugin.Connectivity;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace WelteFen.UI.Activities
{
    /// <summary>
    /// Portrait only; orientation, screen size and keyboard changes are declared as handled by the
    /// activity, so Android does not recreate it for them.
    /// </summary>
    [Activity(Label = "AMFActivity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public abstract class AMFActivity : FormsApplicationActivity
    {
        protected const string FormTag = "AMFActivity";
        private IAMFFunctionDelegate handler;
        private DorleNex.Shared.DTO.Functions.Collections.AMFParameterValueCollection parameterValueCollection;

        /// <summary>
        /// Returning false keeps the options menu from being shown.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return false;
        }



        /// <summary>
        /// Callbacks waiting for a permission result, keyed by request code. A second request with
        /// the same code before its result replaces the earlier callback. Each entry is removed
        /// once its result arrives.
        /// </summary>
        private Dictionary<int, Action<PermissionRequestCallback>> m_PermissionCallbacks = new Dictionary<int, Action<PermissionRequestCallback>>();


        /// <summary>
        /// Permission groups meant for the Permissions argument of RequestPermissions; the camera
        /// group also asks for storage read and write.
        /// </summary>
        public readonly string[] PERMISSIONS_CAMERA = new string[]
        {
                Manifest.Permission.Camera,
                Manifest.Permission.ReadExternalStorage,
                Manifest.Permission.WriteExternalStorage
        };

        public readonly string[] PERMISSIONS_READ_EXTERNAL_STORAGE = new string[]
    {
                Manifest.Permission.ReadExternalStorage
    };

        public readonly string[] PERMISSIONS_PHONE = new String[]
        {
            Manifest.Permission.CallPhone
        };

        public readonly string[] PERMISSIONS_SMS = new String[]
    {
            Manifest.Permission.SendSms,
            Manifest.Permission.WriteSms
    };

        /// <summary>
        /// Single-permission names, each the same string as the matching Manifest entry.
        /// </summary>
        public const string permCameraPermission = Manifest.Permission.Camera;
        public const string permReadExternalStoragePermission = Manifest.Permission.ReadExternalStorage;
        public const string permWriteExternalStoragePermission = Manifest.Permission.WriteExternalStorage;
        public const string permSMSPermission = Manifest.Permission.SendSms;
        public const string permPhonePermission = Manifest.Permission.CallPhone;

        /// <summary>
        /// If SetupAndroidContainer throws, _log is still null, which is why the finally block uses
        /// the null-conditional call.
        /// </summary>
        public AMFActivity()
        {
            try
            {
                Log.Debug("EvoMobile", $"{nameof(AMFActivity)}.ctor() : typeof(this)={GetType().ToString()} : Start");
                if (!ConfigHelper.IsConfigured)
                {
                    ConfigHelper.SetupAndroidContainer();
                }
                _log = IocContainer.Current.LogProvider;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _log?.Log($"{nameof(AMFActivity)}.ctor() : End", LogLevel.Info);
            }
        }


        /// <summary>
        /// Chains to the parameterless constructor first, so _log is already set when it is used
        /// below.
        /// </summary>
        public AMFActivity(int contentResource)
            : this()
        {
            Log.Debug("EvoMobile", $"{nameof(AMFActivity)}.ctor(int contentResouce = {contentResource}) : Start");
            try
            {
                m_ContentRes = contentResource;
            }
            finally
            {
                _log.Log($"{nameof(AMFActivity)}.ctor(int contentResouce = {contentResource}) : End", LogLevel.Info);
            }
        }

        /// <summary>
        /// Layout resource to inflate in OnCreate; it stays 0 when the parameterless constructor is
        /// used, and then no content view is set.
        /// </summary>
        readonly int m_ContentRes;

        protected readonly ILogProvider _log;

        /// <summary>
        /// This and the following lifecycle overrides only wrap the base call with start and end
        /// log entries.
        /// </summary>
        protected override void OnStart()
        {
            _log.Log($"{nameof(AMFActivity)}.OnStart() : Start");
            base.OnStart();
            _log.Log($"{nameof(AMFActivity)}.OnStart() : End");
        }


        protected override void OnRestart()
        {
            _log.Log($"{nameof(AMFActivity)}.OnRestart() : Start");
            base.OnRestart();
            _log.Log($"{nameof(AMFActivity)}.OnRestart() : End");
        }


        protected override void OnResume()
        {
            _log.Log($"{nameof(AMFActivity)}.OnResume() : Start");
            base.OnResume();
            _log.Log($"{nameof(AMFActivity)}.OnResume() : End");
        }


        protected override void OnPause()
        {
            _log.Log($"{nameof(AMFActivity)}.OnPause() : Start");
            base.OnPause();
            _log.Log($"{nameof(AMFActivity)}.OnPause() : End");
        }


        protected override void OnStop()
        {
            _log.Log($"{nameof(AMFActivity)}.OnStop() : Start");
            base.OnStop();
            _log.Log($"{nameof(AMFActivity)}.OnStop() : End");
        }

        protected override void OnDestroy()
        {
            _log.Log($"{nameof(AMFActivity)}.OnDestroy() : Start");
            base.OnDestroy();
            _log.Log($"{nameof(AMFActivity)}.OnDestroy() : End");
        }


        /// <summary>
        /// base.OnCreate runs before SetContentView and the other setup. After this method,
        /// IUIProvider.CurrentContext returns this activity, which RequestPermissions and
        /// SignoutfromIdentity read back.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                _log.Log($"{nameof(AMFActivity)}.OnCreate() : Start");
                base.OnCreate(bundle);

                if (m_ContentRes != 0)
                {
                    SetContentView(m_ContentRes);
                }

                AMFApp.Container.Get<IUIProvider>().CurrentContext = this;

                Forms.Init(this, bundle);

                // Essentials is initialised with the same bundle; its permission requests complete
                // through the forwarding in OnRequestPermissionsResult.
                Xamarin.Essentials.Platform.Init(this, bundle);



            }
            finally
            {
                _log.Log($"{nameof(AMFActivity)}.OnCreate() : End");
            }

        }

        /// <summary>
        /// The callback goes into this instance's map, but the request is issued through whichever
        /// activity is the current context. Android delivers the result to that activity's
        /// OnRequestPermissionsResult.
        /// </summary>
        public void RequestPermissions(int RequestCode, String[] Permissions, Action<PermissionRequestCallback> CallBack)
        {
            Activity current = (Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext;
            m_PermissionCallbacks[RequestCode] = CallBack;
            current.RequestPermissions(Permissions, RequestCode);
        }

        public override void OnRequestPermissionsResult(int requestCode, String[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwarded to Essentials for every request code, so its own requests still complete
            // when no callback was registered here.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Unknown codes are ignored. The finally block removes the entry even if the callback
            // throws, so each callback runs at most once and its exception still propagates.
            if (m_PermissionCallbacks.ContainsKey(requestCode))
            {
                try
                {
                    m_PermissionCallbacks[requestCode](new PermissionRequestCallback() { RequestCode = requestCode, Permissions = permissions, GrantResults = grantResults });
                }
                finally
                {
                    m_PermissionCallbacks.Remove(requestCode);
                }
            }

        }
        //This method is to refresh the mobilesecurity ticket
        public async Task ReauthenticateAsync(IAMFFunctionDelegate handler, AMFParameterValueCollection parameterValueCollection)
        {
            // Any exception in the body ends in PerformLogout. This includes the discovery failure
            // that is rethrown from the inner catch.
            try
            {
                this.handler = handler;
                this.parameterValueCollection = parameterValueCollection;
                //Network Check
                if (!CrossConnectivity.Current.IsConnected)
                {
                    // With no connection the user gets an alert and is logged out; the handler
                    // receives no answer.
                    AMFApp.Container.Get<IUIProvider>()
                               .ShowAlert("Network Error",
                                          "Please connect to the Internet.");
                    PerformLogout();
                    return;
                }
                //To check IS4 athentication ticket validation with Ticket

                var loginresult = await IocContainer.Current.NetworkClient.LoginAsync(IocContainer.Current.SecurityControl.CurrentUser.SecurityTicket, System.Threading.CancellationToken.None);
                // The stored ticket is still accepted, so the page is answered with it unchanged.
                if (loginresult.Success)
                {
                    AnswerWithTicket(handler);

                    return;
                }


                // Looks up mobile users with the current access token. The loop assumes Items
                // holds at least TotalCount entries. String.Equals compares case-sensitively, and
                // the last entry whose EmailAddress matches the user's Email supplies the ticket.
                var mobileUsers = await IocContainer.Current.AuthenticationClient.GetMobileUsersAsync(IocContainer.Current.SecurityControl.CurrentUser.AccessToken);
                string ticket = string.Empty;
                for (int i = 0; i < mobileUsers.TotalCount; i++)
                {
                    if ((IocContainer.Current.SecurityControl.CurrentUser.Email).Equals(mobileUsers.Items[i].EmailAddress))
                    {
                        ticket = mobileUsers.Items[i].Ticket;
                    }
                }

                // No matching user or a blank ticket means there is nothing to retry with, so the
                // user is logged out.
                if (!string.IsNullOrWhiteSpace(ticket))
                {
                    // NETWORK CHECK 2 START
                    var ticketLoginResult = await IocContainer.Current.NetworkClient.LoginAsync(ticket, System.Threading.CancellationToken.None);

                    string tokenEndpoint = string.Empty;

                    // The looked-up ticket was rejected, so the tokens are refreshed and the
                    // lookup is repeated.
                    if (!ticketLoginResult.Success)
                    {
                        string refreshToken = IocContainer.Current.AuthenticationClient.RefreshToken;
                        try
                        {
                            // Discovery step. Because "/.well-known/openid-configuration" starts
                            // with a slash, it resolves from the host root of IdentityServerUri,
                            // and any path on that URI is dropped. token_endpoint is then read
                            // from the returned JSON.
                            using var identityServerClient = new System.Net.Http.HttpClient
                            {
                                BaseAddress = DorleNex.Shared.Network.ConnectionStrings.Current.IdentityServerUri
                            };

                            identityServerClient.DefaultRequestHeaders.Accept.Clear();
                            identityServerClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                            // Get the token endpoint from the well-known configuration endpoint. 
                            using System.Net.Http.HttpResponseMessage openIdConfigResponse = await identityServerClient.GetAsync("/.well-known/openid-configuration");
                            // A non-success status throws here; the catch writes it to the console
                            // and rethrows to the outer handler, which logs out.
                            openIdConfigResponse.EnsureSuccessStatusCode();
                            tokenEndpoint = (string)Newtonsoft.Json.Linq.JObject.Parse(await openIdConfigResponse.Content.ReadAsStringAsync())["token_endpoint"];
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                            throw;
                        }

                        using var httpClient = new System.Net.Http.HttpClient();


                        // Refresh-token grant sent to the discovered endpoint with the client ID
                        // and secret, using the IdentityModel extension on HttpClient.
                        IdentityModel.Client.RefreshTokenRequest req = new IdentityModel.Client.RefreshTokenRequest
                        {
                            Address = tokenEndpoint,
                            ClientId = IocContainer.Current.AuthenticationClient.ClientId,
                            ClientSecret = IocContainer.Current.AuthenticationClient.ClientSecret,
                            RefreshToken = refreshToken
                        };

                        IdentityModel.Client.TokenResponse refreshTokenResponse = await httpClient.RequestRefreshTokenAsync(req);

                        // An error response carries a null access token. The string then stays
                        // empty and the user is logged out at the else branch below.
                        string accesstoken = string.Empty;

                        if (refreshTokenResponse.AccessToken != null)
                        {
                            accesstoken = refreshTokenResponse.AccessToken;
                        }

                        if (!string.IsNullOrWhiteSpace(accesstoken))
                        {

                            // The second lookup uses the new access token. If no entry matches,
                            // ticket keeps the value found by the first lookup.
                            var refreshedMobileUsers = await IocContainer.Current.AuthenticationClient.GetMobileUsersAsync(accesstoken);
                            for (int i = 0; i < refreshedMobileUsers.TotalCount; i++)
                            {
                                if ((IocContainer.Current.SecurityControl.CurrentUser.Email).Equals(refreshedMobileUsers.Items[i].EmailAddress))
                                {
                                    ticket = refreshedMobileUsers.Items[i].Ticket;
                                }
                            }

                            // Only when this login succeeds are the ticket, access token, identity
                            // token and refresh token stored. They are stored before
                            // AnswerWithTicket because it reads the ticket from CurrentUser.
                            var networkresult = await IocContainer.Current.NetworkClient.LoginAsync(ticket, System.Threading.CancellationToken.None);
                            if (networkresult.Success)
                            {
                                IocContainer.Current.SecurityControl.CurrentUser.SecurityTicket = ticket;
                                IocContainer.Current.SecurityControl.CurrentUser.AccessToken = accesstoken;
                                IocContainer.Current.AuthenticationClient.IdToken = refreshTokenResponse.IdentityToken;
                                IocContainer.Current.AuthenticationClient.RefreshToken = refreshTokenResponse.RefreshToken;
                                AnswerWithTicket(handler);
                            }
                            else
                            {
                                // The ticket is still rejected after a successful refresh. Logout
                                // waits until the user taps OK on the dialog.
                                var alertDialog = new AlertDialog.Builder(this);
                                alertDialog.SetTitle("Authentication Error");
                                alertDialog.SetMessage("You have been signed out automatically due to a change in your password or security settings. Please sign in again.");
                                alertDialog.SetPositiveButton("OK",
                                   (senderAlert, args) =>
                                   {
                                       PerformLogout();
                                   });
                              alertDialog.Create().Show();
                                return;
                            }
                        }
                        else
                        {
                            PerformLogout();
                        }
                    }
                    else
                    {
                        AnswerWithTicket(handler);
                    }
                    //NETWORK CHECK 2 END
                }
                else
                {
                    PerformLogout();
                }
            }
            catch (Exception)
            {
                PerformLogout();
            }
        }

        // Answers the page's re-authentication with the user's ticket through its updateTicket function.
        private static void AnswerWithTicket(IAMFFunctionDelegate handler)
        {
            // Builds the JavaScript callback name as "<OverrideNamespace>.<JSName>" from the
            // "auth" category's "updateTicket" entry. For example, namespace N and JS name F give
            // "N.F". The data items go in a fixed order: security ticket, installation ID, device
            // type.
            ActionResult result = new ActionResult();
            var category = DorleNex.Shared.Api.StandardFunctions.AvailableCategories["auth"];
            var processFunc = category.Functions["updateTicket"];
            result.JSCallBackName = $"{category.OverrideNamespace}.{processFunc.JSName}";
            result.JSCallBackDataItems.Add(IocContainer.Current.SecurityControl.CurrentUser.SecurityTicket);
            result.JSCallBackDataItems.Add(IocContainer.Current.SecurityControl.CurrentUser.InstallationID);
            result.JSCallBackDataItems.Add(AMFApp.Container.Get<IIntegrationProvider>().DeviceInformation.DeviceType.ToString());

            // The result reaches the page only through the handler; nothing is returned to the
            // caller.
            handler.DidCompleteFunction(result);
        }

        /// <summary>
        /// The logout is queued through BeginOnUiThread with a one-second TimeSpan.
        /// HasPerformedLogout is set before LogOut(true) is called.
        /// </summary>
        private static void PerformLogout()
        {
            //We've failed to reauthenticate so we need to display an error and force a user to login again.
            AMFApp.Container
                     .Get<IUIProvider>()
                     .BeginOnUiThread(() =>
                     {
                         IocContainer.Current.AuthenticationClient.HasPerformedLogout = true;
                         AMFApp.Container.Get<DorleNex.Shared.Interfaces.Authentication.IAuthenticationProvider>()
                                    .LogOut(true);
                     }, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Logs out at once and shows SignOutActivity. A second step is queued with a five-second
        /// TimeSpan: it resets the authentication client, finishes the current-context activity and
        /// opens the login screen. The cast there throws if the current context is not an
        /// AMFActivity.
        /// </summary>
        public void SignoutfromIdentity()
        {
            AMFApp.Container.Get<DorleNex.Shared.Interfaces.Authentication.IAuthenticationProvider>()
                           .LogOut(true);


            Intent intent = new Intent(this, typeof(SignOutActivity));
            StartActivity(intent);

            AMFApp.Container.Get<IUIProvider>()
                            .BeginOnUiThread(() =>
            {
                IocContainer.Current.AuthenticationClient.Reset();

                ((AMFActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext).Finish();

                // Started from this instance, which may not be the activity just finished.
                StartActivity(typeof(AMFLoginActivity));

            }, TimeSpan.FromSeconds(5));
        }
    }
}
