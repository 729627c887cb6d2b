/*
 * Drives the app's sign-in screen, which runs an OpenID Connect authorization-code login in a
 * Chrome Custom Tabs browser. After login it checks the returned tokens and claims, then either
 * opens the main content screen or reports the failure. A login view model reports progress
 * stages, which are pushed to the progress bar on the UI thread. `LoginAsync` is started from
 * `OnCreate` or from the login button. It shares the `oidcClient` and `timer` fields with a
 * once-a-minute check of the impersonation claims, which signs the user out when that
 * impersonation has expired or disappeared. Lifecycle overrides mostly log, and they reset the
 * progress and visibility state between visits.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DorleNex.Shared.DTO.Responses;
using DorleNex.Shared.ViewModels.Security;
using WelteFen.Implementation.Helpers;
using WelteFen.UI.Activities;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Resources;
using DorleNex.Shared.Logging;
using Plugin.Connectivity;

namespace WelteFen
{
	[Activity(Label = "", MainLauncher = false, ClearTaskOnLaunch = true, LaunchMode = LaunchMode.SingleTask, Icon = "@drawable/accesslogo", Theme = "@style/AccessTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout)]
	public class AMFLoginActivity : UI.Activities.AMFActivity
	{
		protected const string FormTag = "AMFLoginActivity";

		/// <summary>
		/// Created in `OnCreate`; it supplies the stage count, version text and busy flag, and it
		/// makes the final connect call with the access token.
		/// </summary>
		DorleNex.Shared.ViewModels.Security.LoginViewModel m_ViewModel;
		/// <summary>
		/// Rebuilt on every `LoginAsync` call, and also read later by the impersonation timer
		/// callback to fetch user info, so it must stay set while that timer runs.
		/// </summary>
		IdentityModel.OidcClient.OidcClient oidcClient;
		AuthorizeState state;
		/// <summary>
		/// Holds at most one periodic impersonation check: `CheckImpersonationExpiry` disposes any
		/// previous timer before making a new one.
		/// </summary>
		Timer timer;

		private readonly ISecurityControl _securityControl;
		private readonly IIntegrationProvider _integrationProvider;

		public Button btnLogin => FindViewById<Button>(Resource.Id.btnLogin);

		public bool IsSigningIn { get; set; }

		ProgressBar activityIndicator => FindViewById<ProgressBar>(Resource.Id.progressS);
		TextView VersionLabel => FindViewById<TextView>(Resource.Id.labelVersion);
		ProgressBar pgrProgess => FindViewById<ProgressBar>(Resource.Id.progress);
		LinearLayout LoginLabelGroup => FindViewById<LinearLayout>(Resource.Id.LoginLabelGroup);

		public AMFLoginActivity()
			: base(Resource.Layout.login_view)
		{
			try
			{
				this._log.Log("AMFLoginActivity.ctor() : Start", LogLevel.Debug);
				this._securityControl = IocContainer.Current.SecurityControl;
				this._integrationProvider = AMFApp.Container.Get<IIntegrationProvider>();
			}
			finally
			{
				this._log.Log("AMFLoginActivity.ctor() : End", LogLevel.Debug);
			}
		}

		protected override void OnStart()
		{
			this._log.Log("AMFLoginActivity.OnStart() : Start", LogLevel.Info);
			base.OnStart();
			this._log.Log("AMFLoginActivity.OnStart() : End", LogLevel.Info);
		}

		protected override void OnRestart()
		{
			this._log.Log("AMFLoginActivity.OnRestart() : Start", LogLevel.Info);
			base.OnRestart();
			this._log.Log("AMFLoginActivity.OnRestart() : End", LogLevel.Info);
		}

		protected override void OnResume()
		{
			this._log.Log("AMFLoginActivity.OnResume() : Start", LogLevel.Info);
			base.OnResume();
			// Restores the button or spinner layout from `IsSigningIn`, which `OnStop` sets back
			// to false, so a resumed screen shows the login button again.
			this.UpdateControlVisibility(this.IsSigningIn);
			AMFApplication.Mediator.Clear();
			this._log.Log("AMFLoginActivity.OnResume() : End", LogLevel.Info);
		}

		protected override void OnPause()
		{
			this._log.Log("AMFLoginActivity.OnPause() : Start", LogLevel.Info);
			base.OnPause();
			this._log.Log("AMFLoginActivity.OnPause() : End", LogLevel.Info);
		}

		protected override void OnStop()
		{
			this._log.Log("AMFLoginActivity.OnStop() : Start", LogLevel.Info);
			base.OnStop();
			// Progress 1 is the reset value used here and in each failure branch of `LoginAsync`.
			this.pgrProgess.Progress = 1;
			IsSigningIn = false;
			this._log.Log("AMFLoginActivity.OnStop() : End", LogLevel.Info);
		}

		protected override void OnDestroy()
		{
			this._log.Log("AMFLoginActivity.OnDestroy() : Start", LogLevel.Info);
			base.OnDestroy();
			this._log.Log("AMFLoginActivity.OnDestroy() : End", LogLevel.Info);
		}
		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				this._log.Log("AMFLoginActivity.OnCreate() : Start", LogLevel.Info);
				base.OnCreate(bundle);

				m_ViewModel = new LoginViewModel(this._securityControl, this._integrationProvider);

				// Stage changes can come from a background thread, so the progress value is
				// applied through the UI provider rather than set directly.
				m_ViewModel.StageChanged += (sender, e) =>
				{
					AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(this, () => pgrProgess.Progress = m_ViewModel.Stage);
				};

				// UI Initialization
				if (pgrProgess != null)
					pgrProgess.Max = m_ViewModel.NumberOfStages;

				// The button is disabled only after `LoginAsync` finishes; while it runs,
				// `LoginAsync` itself disables it once connectivity is confirmed.
				if (btnLogin != null)
					btnLogin.Click += async (sender, e) =>
					{
						// Try login
						UpdateControlVisibility(true);
						await LoginAsync(false);
						btnLogin.Enabled = false;
					};

				if (VersionLabel != null)
				{
					VersionLabel.Text = m_ViewModel.VersionString;
					VersionLabel.Click += (sender, e) =>
					{
						// Each tap goes to the view model, and the label is re-read afterwards
						// because the tap may change `VersionString`.
						m_ViewModel.HandleDebugModeTap();
						VersionLabel.Text = m_ViewModel.VersionString;
					};
				}

				// Perform load
				if (LoginViewModel.ShowLogin)
				{
					// When the view model asks for the login screen, cookies and the WebView cache
					// are cleared and `OnCreate` returns before any automatic sign-in. The
					// `return` inside `using` still disposes the WebView, and the `finally` still
					// logs.
					AMFApp.Container.Get<ICookieProvider>().ClearCookies();
					using (var webView = new WebView(this))
					{
						webView.ClearCache(true);
						return;
					}
				}
				// Started without awaiting, so `OnCreate` completes while the browser login
				// continues asynchronously.
				LoginAsync(false);
			}
			finally
			{
				this._log.Log("AMFLoginActivity.OnCreate() : End", LogLevel.Info);
			}
		}

		public override void OnWindowFocusChanged(bool hasFocus)
		{
			try
			{
				this._log.Log("AMFLoginActivity.OnWindowFocusChanged() : Start", LogLevel.Debug);

				base.OnWindowFocusChanged(hasFocus);
				if (hasFocus)
				{
					// The login button is offered only when no identity token is stored; a stored
					// token means a session already exists.
					if (string.IsNullOrWhiteSpace(IocContainer.Current.AuthenticationClient.IdToken))
					{
						btnLogin.Enabled = true;
					}
					else
					{
						btnLogin.Enabled = false;
					}
					// A logout performed elsewhere overrides the check above: it wipes the stored
					// token, clears the flag so this runs once, and re-enables the button.
					if (IocContainer.Current.AuthenticationClient.HasPerformedLogout)
					{
						IocContainer.Current.AuthenticationClient.IdToken = string.Empty;
						IocContainer.Current.AuthenticationClient.HasPerformedLogout = false;
						btnLogin.Enabled = true;
					}
					if (!m_ViewModel.IsBusy)
					{
						AMFApp.Container.Get<IUIProvider>().CurrentContext = this;
						// The username is pre-filled only when the last user has a non-blank
						// security ticket.
						if (IocContainer.Current.SecurityControl.LastUser != null && !string.IsNullOrWhiteSpace(IocContainer.Current.SecurityControl.LastUser.SecurityTicket))
							m_ViewModel.Username = IocContainer.Current.SecurityControl.LastUsername;
					}
				}
			}
			finally
			{
				this._log.Log("AMFLoginActivity.OnWindowFocusChanged() : End", LogLevel.Debug);
			}
		}

		/// <summary>
		/// Login to use the portal
		/// </summary>
		public async Task LoginAsync(bool promptToLogin)
		{
			try
			{
				this._log.Log("AMFLoginActivity.Login() : Start", LogLevel.Debug);

				// Without a network, the normal controls are shown again and the method returns
				// before any OIDC work.
				if (!CrossConnectivity.Current.IsConnected)
				{
					UpdateControlVisibility(false);
					AMFApp.Container.Get<IUIProvider>().ShowAlert("Network Error", "No internet connection could be detected. Please connect the device to a network and try again.");
					return;
				}

				btnLogin.Enabled = false;
				var acid = Guid.Empty;
				var hasAcidClaim = false;

				// Authorization-code flow using the identity server URI and client credentials
				// from the container, with redirect response mode and a Custom Tabs browser bound
				// to this activity.
				var options = new OidcClientOptions
				{
					Authority = IocContainer.Current.ConnectionStrings.IdentityServerUri.ToString(),
					ClientId = IocContainer.Current.AuthenticationClient.ClientId,
					ClientSecret = IocContainer.Current.AuthenticationClient.ClientSecret,
					Scope = DorleNex.Shared.Resources.Resource.Scope,
					RedirectUri = DorleNex.Shared.Resources.Resource.RedirectUri,
					ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
					Browser = new ChromeCustomTabsWebView(this),
					Flow = OidcClientOptions.AuthenticationFlow.AuthorizationCode
				};
				oidcClient = new OidcClient(options);
				LoginResult identityLoginResult;
				// With `promptToLogin`, the standard OIDC `prompt=login` parameter is sent on the
				// front channel so the identity server asks for credentials again instead of
				// reusing its session.
				if (promptToLogin)
				{
					var extra = new Dictionary<string, string>
					{
						{ "prompt", "login" }
					};
					var login = new LoginRequest()
					{
						FrontChannelExtraParameters = extra,
						BrowserDisplayMode = DisplayMode.Visible
					};
					identityLoginResult = await oidcClient.LoginAsync(login).ConfigureAwait(true);
				}
				else
				{
					identityLoginResult = await oidcClient.LoginAsync();
				}

				// An empty access token is treated as a failure even if `IsError` is false, so
				// this branch is checked first.
				if (string.IsNullOrEmpty(identityLoginResult.AccessToken))
				{
					btnLogin.Enabled = true;
					AMFApp.Container.Get<IUIProvider>().ShowAlert("Sign-in failed", "Sorry, we had some trouble signing you in. Please try again.");
					IocContainer.Current.AuthenticationClient.Reset();
					UpdateControlVisibility(false);
				}
				else if (!identityLoginResult.IsError)
				{
					var mobileUsers = await IocContainer.Current.AuthenticationClient.GetMobileUsersAsync(identityLoginResult.AccessToken);
					// A user with no mobile users is sent to `AlertActivity`, and the sign-in
					// stops there.
					if (mobileUsers.TotalCount == 0)
					{
						StartActivity(typeof(AlertActivity));
						return;
					}
					var claims = identityLoginResult.User.Claims;
					foreach (var item in claims)
					{
						if (item.Type == "acid")
						{
							// `Guid.Parse` throws on a malformed value. This loop is outside the
							// inner try, so the exception reaches the outer generic catch.
							acid = Guid.Parse(item.Value);
							hasAcidClaim = true;
						}
						if (item.Type == "act")
						{
							// For each "act" claim, user info is fetched and every "imp" claim in
							// it starts the expiry check. With several "imp" claims, only the last
							// timer survives.
							var profile = await oidcClient.GetUserInfoAsync(identityLoginResult.AccessToken);
							var actClaims = profile.Claims;
							foreach (var claim in actClaims)
							{
								if (claim.Type == "imp")
								{
									ImpersonatingActor impActor = JsonConvert.DeserializeObject<ImpersonatingActor>(claim.Value);
									var exp = impActor.Exp;
									// `exp` is seconds since the Unix epoch; it is added to the
									// UTC epoch and converted to local time for display or
									// storage.
									var expiryDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
									expiryDateTime = expiryDateTime.AddSeconds(exp).ToLocalTime();
									IocContainer.Current.AuthenticationClient.ImpersonatingExpiryDateTime = expiryDateTime;
									CheckImpersonationExpiry(impActor.Exp, identityLoginResult.AccessToken);
								}
							}
						}
					}

					try
					{
						// Tokens are stored and the connect call is made only when an "acid" claim
						// was found.
						if (hasAcidClaim)
						{
							IocContainer.Current.AuthenticationClient.IdToken = identityLoginResult.IdentityToken;
							IocContainer.Current.AuthenticationClient.RefreshToken = identityLoginResult.RefreshToken;
							NetworkResult resultNetwork = await m_ViewModel.ConnectUsingAccessIdentityAsync(identityLoginResult.AccessToken, acid).ConfigureAwait(true);
							if (resultNetwork.Success)
							{
								StartActivity(typeof(AMFMainContentActivity));
							}
							else
							{
								// A failed connect is turned into an exception, so the generic
								// catch below handles it and reports it with the extra
								// "AdditionalInfo" property.
								throw new Exception("Authentication failed - " + resultNetwork.Message.ToLower());
							}
						}
						else
						{
							// Without an "acid" claim, sign-in is retried with a forced login
							// prompt, so the user can sign in as a different identity. This call
							// is not awaited.
							LoginAsync(true);
						}
					}
					catch (SocketException)
					{
						// Failures in this inner block also clear `IsSigningIn` and the progress
						// bar, which the outer catches do not do.
						IsSigningIn = false;
						UpdateControlVisibility(false);
						pgrProgess.Progress = 1;
						IocContainer.Current.AuthenticationClient.Reset();
						AMFApp.Container.Get<IUIProvider>().ShowAlert("Connection issue", "A problem occured while signing in. Please check your connection and try again.");
					}
					catch (WebException)
					{
						IsSigningIn = false;
						UpdateControlVisibility(false);
						pgrProgess.Progress = 1;
						IocContainer.Current.AuthenticationClient.Reset();
						AMFApp.Container.Get<IUIProvider>().ShowAlert("Connection issue", "A problem occured while signing in. Please check your connection and try again.");
					}
					catch (Exception ex)
					{
						IsSigningIn = false;
						UpdateControlVisibility(false);
						pgrProgess.Progress = 1;
						IocContainer.Current.AuthenticationClient.Reset();
						AMFApp.Container.Get<IUIProvider>().ShowAlert("Sign-in failed", "Sorry, we had some trouble signing you in. Please try again.");

						var properties = new Dictionary<string, string>
						{
						{ "Class", FormTag },
						{ "Method", "LoginAsync" },
						{ "AdditionalInfo", "Error when checking Acid Claims" },
						};
						Crashes.TrackError(ex, properties);

					}
				}
				else
				{
					// An error result that still carries an access token restarts this activity
					// instead of showing an alert.
					IsSigningIn = false;
					pgrProgess.Progress = 1;
					StartActivity(typeof(AMFLoginActivity));
				}
			}
			catch (SocketException)
			{
				// The outer catches cover failures before or around the claim handling, such as
				// the OIDC login call, the mobile-user lookup, user info or GUID parsing.
				AMFApp.Container.Get<IUIProvider>().ShowAlert("Connection issue", "A problem occured while signing in. Please check your connection and try again.");
				IocContainer.Current.AuthenticationClient.Reset();
				UpdateControlVisibility(false);
			}
			catch (WebException)
			{
				AMFApp.Container.Get<IUIProvider>().ShowAlert("Connection issue", "A problem occured while signing in. Please check your connection and try again.");
				IocContainer.Current.AuthenticationClient.Reset();
				UpdateControlVisibility(false);
			}
			catch (Exception ex)
			{
				AMFApp.Container.Get<IUIProvider>().ShowAlert("Sign-in failed", "Sorry, we had some trouble signing you in. Please try again.");
				IocContainer.Current.AuthenticationClient.Reset();
				UpdateControlVisibility(false);
				var properties = new Dictionary<string, string>
				{
				{ "Class", FormTag },
				{ "Method", "LoginAsync" },
				};
				Crashes.TrackError(ex, properties);
			}
			finally
			{
				this._log.Log("AMFLoginActivity.Login() : End", LogLevel.Debug);
			}
		}

		//FixItV11a - 163274 - Check if impersonating actor claim has expired
		//REF: http://docs.identityserver.io/en/latest/topics/impersonation.html#json-web-token-format-for-impersonation

		bool CheckImpersonationExpiry(int exp, string accessToken)
		{
			// A zero due time runs the first check immediately, and it then repeats every minute.
			// Example: if `exp` is 120 s ahead, the ticks at 0, 60 and 120 s see `exp` not yet
			// passed and query user info. The tick at 180 s finds `exp` below the current time and
			// signs out.
			TimeSpan startTimeSpan = TimeSpan.Zero;
			TimeSpan periodTimeSpan = TimeSpan.FromMinutes(1);
			timer?.Dispose();
			timer = new Timer((e) =>
			{
				var currentDateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				if (exp < currentDateTime)
				{
					PerformSignoutFromIdentity();
				}
				else
				{
					// The timer callback runs on a thread-pool thread and blocks on the user-info
					// call with `.Result`.
					var userInfo = oidcClient.GetUserInfoAsync(accessToken).Result;
					var claimTypes = new List<string>();
					if (userInfo.Claims != null)
					{
						foreach (var claim in userInfo.Claims)
						{
							claimTypes.Add(claim.Type);
						}

						// Sign-out happens only when both "imp" and "act" are absent; either one
						// alone keeps the session.
						if (!claimTypes.Contains("imp") && !claimTypes.Contains("act"))
						{
							PerformSignoutFromIdentity();
						}
					}
					else
					{
						PerformSignoutFromIdentity();
					}
				}
			}, null, startTimeSpan, periodTimeSpan);
			return true;
		}

		void PerformSignoutFromIdentity()
		{
			// Runs on the UI thread and passes a two-second TimeSpan to `BeginOnUiThread`.
			// Disposing the timer first stops further ticks from queueing more sign-outs.
			AMFApp.Container.Get<IUIProvider>().BeginOnUiThread(() =>
			{
				timer.Dispose();
				// a Forms screen (AMFFormActivity) may be over the main one: close it and sign out from the main screen
				if (!(AMFApp.Container.Get<IUIProvider>().CurrentContext is AMFActivity))
				{
					((Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext).Finish();
					// After finishing the non-`AMFActivity` screen, the navigation controller
					// becomes the current context, and the sign-out is called on it.
					AMFApp.Container.Get<IUIProvider>().CurrentContext = AMFApp.Container.Get<IUIProvider>().NavController;
				}
				((AMFActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext).SignoutfromIdentity();
			},
			new TimeSpan(0, 0, 2));
		}

		/// <summary>
		/// Toggles between two layouts: while processing, only the spinner and progress bar are
		/// shown; otherwise, only the login button and label group are shown.
		/// </summary>
		void UpdateControlVisibility(bool isProcessing)
		{
			this._log.Log("AMFLoginActivity.UpdateControlVisibility() : Start", LogLevel.Debug);

			try
			{
				if (isProcessing)
				{
					btnLogin.Visibility = ViewStates.Invisible;
					LoginLabelGroup.Visibility = ViewStates.Invisible;
					activityIndicator.Visibility = ViewStates.Visible;
					pgrProgess.Visibility = ViewStates.Visible;
				}
				else
				{
					btnLogin.Visibility = ViewStates.Visible;
					LoginLabelGroup.Visibility = ViewStates.Visible;
					activityIndicator.Visibility = ViewStates.Invisible;
					pgrProgess.Visibility = ViewStates.Invisible;
				}
			}
			finally
			{
				this._log.Log("AMFLoginActivity.UpdateControlVisibility() : End", LogLevel.Debug);
			}
		}
	}
}
