/*
 * Android implementations of the shared provider contracts: logging to logcat, reauthentication
 * and logout, email, dialer, SMS, the microphone permission, Bluetooth SCO, cookie clearing, and
 * photo capture or selection. Most providers reach the platform through the UI provider's
 * CurrentContext cast to an activity type, so calls need that context to be a live activity of the
 * cast type; the activities set it on create and resume. Imaging runs in three stages. FromCamera
 * or FromLibrary checks, and on Android 6.0 and later requests, runtime permissions. A
 * Handle...CallBack method then starts the media plugin, and HandlePhotoResult decodes and scales
 * the image, hands it to the caller's callback and deletes the file.
 */
using System;
using Android.Media;
using Android.Util;
using DorleNex.Shared;
using DorleNex.Shared.Logging;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Control;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using WelteFen.UI.Activities;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Plugin.Media;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Webkit;
using DorleNex.Shared.DTO.Imaging;
using WelteFen.UI.Activities.Core;
using System.Collections.Generic;
using DorleNex.Shared.DTO.Enums;
using Android.Runtime;
using DorleNex.Shared.DTO.Messaging;
using Java.IO;
using Android.Net;
using Plugin.Media.Abstractions;
using System.Threading;

namespace WelteFen.Helpers
{
	/// <summary>
	/// Only Debug and Info entries reach logcat, written at Android debug priority; any other level
	/// is dropped without output.
	/// </summary>
	public class AndroidLogProvider : LogProvider
	{
        public override void Log(string LogText, DorleNex.Shared.Logging.LogLevel logLevel)
		{
            if (logLevel == DorleNex.Shared.Logging.LogLevel.Debug || logLevel == DorleNex.Shared.Logging.LogLevel.Info)
            {
                // The managed thread id prefixes each line so interleaved threads can be told
                // apart; thread 7 logging "Start" writes "7:  Start".
                Android.Util.Log.Debug("EvoMobile", System.Threading.Thread.CurrentThread.ManagedThreadId + ":  " + LogText);
            }
		}
	}

	/// <summary>
	/// Both overrides cast CurrentContext to AMFActivity, so a current context of another type
	/// throws InvalidCastException.
	/// </summary>
	public class AndroidAuthenticationProvider : AuthenticationProvider
	{
        public AndroidAuthenticationProvider(IUIProvider uiProvider, IThreadingControl threadingControl) : base(uiProvider, threadingControl)
        {

        }

        /// <summary>
        /// The returned task is not awaited, so this method returns before reauthentication
        /// finishes; handler and parameters are passed through unchanged.
        /// </summary>
        public override void ReauthenticateUser(IAMFFunctionDelegate handler, AMFParameterValueCollection parameterValueCollection)
        {
            ((AMFActivity)_uiProvider.CurrentContext).ReauthenticateAsync(handler, parameterValueCollection);
        }

        /// <summary>
        /// Logging out finishes the current activity only; other activities in the back stack are
        /// left as they are.
        /// </summary>
        public override void DidLogOut()
        {
            ((AMFActivity)_uiProvider.CurrentContext).Finish();
        }
	}

	public class AndroidCommsProvider : CommsProvider
	{
        /// <summary>
        /// Completion source for the latest microphone permission request; each request replaces
        /// it, and the permission callbacks complete whatever the field holds at that moment rather
        /// than a local copy.
        /// </summary>
        private TaskCompletionSource<bool> AndroidPermissionResponse;

        public AndroidCommsProvider(IUIProvider uiProvider) : base(uiProvider)
        {

        }
       
		/// <summary>
		/// Opens a chooser for a send intent with HTML body converted to styled text and
		/// attachments shared as content URIs from the app's file provider.
		/// </summary>
		public override void SendEmail(EmailData emailData, Action<EmailResult> completedCallBack)
		{
			// SEND_MULTIPLE expects ExtraStream as a list, which is why the URIs are collected in
			// an ArrayList below.
			var email = new Intent(Android.Content.Intent.ActionSendMultiple);
			email.SetType("text/plain");
			// Each address list becomes an array; an empty list gives an empty array rather than
			// leaving the extra out.
			email.PutExtra(Android.Content.Intent.ExtraEmail, emailData.ToAddresses.ToArray());
			email.PutExtra(Android.Content.Intent.ExtraCc, emailData.CcAddresses.ToArray());
			email.PutExtra(Android.Content.Intent.ExtraBcc, emailData.BccAddresses.ToArray());
			email.PutExtra(Android.Content.Intent.ExtraSubject, emailData.Subject);
			email.PutExtra(Android.Content.Intent.ExtraText, Android.Text.Html.FromHtml(emailData.Body));

			var uris = new Java.Util.ArrayList();
			foreach (EmailAttachment attachment in emailData.Attachments)
			{
				// OriginalPath must lie in a directory the file provider is configured to share,
				// otherwise GetUriForFile throws IllegalArgumentException.
				var file = new Java.IO.File(attachment.OriginalPath);
				uris.Add(AndroidX.Core.Content.FileProvider.GetUriForFile((Activity)_uiProvider.CurrentContext, "com.melrivo.erpmobile.fileprovider", file));
			}
			// Lets the chosen mail app read the content URIs it receives; without it that app
			// could not open the attachments.
			email.AddFlags(ActivityFlags.GrantReadUriPermission);

			// ExtraStream is attached only when there is at least one attachment.
			if (uris.Size() > 0)
				email.PutExtra(Android.Content.Intent.ExtraStream, uris);

			((Activity)_uiProvider.CurrentContext).StartActivityForResult(Intent.CreateChooser(email, "Send mail client :"), 0);
			// Success is reported as soon as the chooser is started, before the user picks an app
			// or sends anything, so it does not reflect delivery.
			if (completedCallBack != null)
				completedCallBack(new EmailResult { Success = true });
		}

		/// <summary>
		/// ActionDial opens the dialer with the number filled in; the user still places the call,
		/// so no call permission is needed.
		/// </summary>
		public override void CallPhoneNumber(string phoneNumber, Action<bool> completedCallBack)
		{
			var call = new Intent(Android.Content.Intent.ActionDial);
			// The number is appended as given; "0123" becomes "tel:0123".
			call.SetData(Android.Net.Uri.Parse("tel:" + phoneNumber));

			((Activity)_uiProvider.CurrentContext).StartActivity(call);
			// True means only that the dialer was launched.
			if (completedCallBack != null)
				completedCallBack(true);
		}

		/// <summary>
		/// The smsto: URI and the sms_body extra open a messaging app with recipient and text
		/// filled in; this code does not send the message.
		/// </summary>
		public override void SendSms(string phoneNumber, string message, Action<bool> completedCallBack)
		{
			var sendIntent = new Intent(Android.Content.Intent.ActionSendto, Android.Net.Uri.Parse("smsto:" + phoneNumber));
			sendIntent.PutExtra("sms_body", message);

			((Activity)_uiProvider.CurrentContext).StartActivity(sendIntent);

			// True means only that the messaging app was started.
			if (completedCallBack != null)
				completedCallBack(true);
		}

        /// <summary>
        /// Resolves to true when RecordAudio is already granted or runtime permissions don't apply
        /// (below Android 6.0); otherwise asks the user and waits for the answer.
        /// </summary>
        public async override Task<bool> ArePermissionsGrantedAsync()
        {
            AMFActivity activity = (AMFActivity)_uiProvider.CurrentContext;
            if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
            {
                if (activity.CheckSelfPermission(Android.Manifest.Permission.RecordAudio) != Permission.Granted)
                {
                    AndroidPermissionResponse = new TaskCompletionSource<bool>(); // Create a new Task

                    // The request code is drawn at random from 0 to 65534, since Next excludes its
                    // upper bound.
                    activity.RequestPermissions(new Random().Next(0, 65535), new[] { Android.Manifest.Permission.RecordAudio }, (item) =>
                    {
                        var grantResults = item.GrantResults;
                        // An empty result array means the request was interrupted and counts as
                        // denied; otherwise only the first entry matters, as one permission was
                        // requested.
                        if (grantResults.Length == 0)
                        {
                            AndroidPermissionResponse.TrySetResult(false);
                            return;
                        }
                        else if (grantResults[0] != Permission.Granted)
                        {
                            AndroidPermissionResponse.TrySetResult(false);
                            return;
                        }
                        else
                        {
                            AndroidPermissionResponse.TrySetResult(true);
                            return;
                        }
                    });
                    // The caller resumes only once the permission callback sets a result.
                    return await AndroidPermissionResponse.Task;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Routes audio input through a Bluetooth headset over SCO; any exception, including a
        /// missing audio service, is swallowed, so callers see no failure.
        /// </summary>
        public override void StartBluethoothMicrophone()
        {
            try
            {
                AudioManager audioManager = (AudioManager)global::Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);
                // BluetoothScoOn is set before StartBluetoothSco; StopBluethoothMicrophone
                // reverses this order.
                audioManager.BluetoothScoOn = true;
                audioManager.StartBluetoothSco();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Undoes StartBluethoothMicrophone; errors are swallowed the same way.
        /// </summary>
        public override void StopBluethoothMicrophone()
        {
            try
            {
                AudioManager audioManager = (AudioManager)global::Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);
                audioManager.StopBluetoothSco();
                audioManager.BluetoothScoOn = false;
            }
            catch (Exception)
            {

            }
        }
    }

    public class AndroidCookieProvider : CookieProvider
    {
        /// <summary>
        /// Pending cookie changes are written out first (Flush on Lollipop and later,
        /// CookieSyncManager.Sync before that), then every cookie is removed; any exception is
        /// swallowed.
        /// </summary>
        public override void ClearCookies()
        {
            try {
                CookieManager cookieManager = CookieManager.Instance;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    CookieManager.Instance.Flush();
                }
                else
                {
                    // The pre-Lollipop path needs the current activity as the context for
                    // CookieSyncManager.
                    CookieSyncManager csm = CookieSyncManager.CreateInstance((Activity)AMFApp.Container.Get<IUIProvider>().CurrentContext);
                    csm.Sync();
                }
                cookieManager.RemoveAllCookie();
            } catch {}
        }
    }
    public class AndroidImagingProvider : ImagingProvider
    {
        /// <summary>
        /// Camera is listed first and only when the device reports a back or front camera; Library
        /// and Files are always offered. A device with only a front camera gives Camera, Library,
        /// Files; one with no camera gives Library, Files.
        /// </summary>
        public override List<ImageSources> AvailableSources
        {
            get
            {
                List<ImageSources> list = new List<ImageSources>();

                var hasCamera = ((Context)AMFApp.Container.Get<IUIProvider>().CurrentContext).PackageManager.HasSystemFeature(PackageManager.FeatureCamera);
                // The front-camera feature is only queried from Gingerbread on.
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Gingerbread)
                    hasCamera |= ((Context)AMFApp.Container.Get<IUIProvider>().CurrentContext).PackageManager.HasSystemFeature(PackageManager.FeatureCameraFront);

                if (hasCamera)
                    list.Add(ImageSources.Camera);

                list.Add(ImageSources.Library);
                list.Add(ImageSources.Files);

                return list;
            }
        }

        /// <summary>
        /// A new dictionary is built on each read; the labels are fixed English strings.
        /// </summary>
        public override Dictionary<ImageSources, String> SourceLabels
        {
            get
            {
                return new Dictionary<ImageSources, string>()
                {
                    { ImageSources.Camera, "Camera" },
                    { ImageSources.Library, "Library" },
                    { ImageSources.Files, "Files" },
                };
            }
        }

        /// <summary>
        /// Continues FromLibrary after the permission check: throws when the plugin cannot pick
        /// photos, passes null to the callback on denial, otherwise hands the picked file to
        /// HandlePhotoResult.
        /// </summary>
        static void HandlePhotoRequestCallBack(ImageRequest request, Action<ImageResult> callBack, bool isExternalReadStoragePermissionAllowed)
        {
            IMedia mediaPlugin = Plugin.Media.CrossMedia.Current;
            if (mediaPlugin.IsPickPhotoSupported)
            {
                // The support check comes first, so an unsupported device throws even when
                // permission was denied.
                if (!isExternalReadStoragePermissionAllowed)
                {
                    callBack(null);
                    return;
                }

                // The continuation does not block this method; the callback is invoked later from
                // HandlePhotoResult, which catches its own errors.
                mediaPlugin.PickPhotoAsync().ContinueWith(async (t) =>
                {
                    await HandlePhotoResult(t, callBack, request);
                });
            }
            else
            {
                throw new Exception("This device does not support photo selection");
            }
        }

        /// <summary>
        /// Continues FromCamera: throws when the plugin or camera is missing, passes null to the
        /// callback when permission was denied, otherwise opens the camera.
        /// </summary>
        static void HandleCameraPermissionCallBack(ImageRequest request, Action<ImageResult> callBack, bool isCameraPermissionAllowed)
        {
            IMedia mediaPlugin = Plugin.Media.CrossMedia.Current;
            if (mediaPlugin == null)
            {
                throw new Exception("This device does not support the camera!");
            }

            if (!mediaPlugin.IsCameraAvailable)
            {
                throw new Exception("This device does not support the camera!");
            }

            if (!isCameraPermissionAllowed)
            {
                callBack(null);
                return;
            }

            // Compression quality comes from the request; the file the camera writes is deleted by
            // HandlePhotoResult once the result has been delivered.
            var mediaOptions = new StoreCameraMediaOptions()
            {
                Name = "Photo.jpg",
                Directory = "EvoPhotos",
                DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear,
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Large,
                CompressionQuality = request.Compresssion,
            };

            mediaPlugin.TakePhotoAsync(mediaOptions).ContinueWith(async (t) =>
            {
                await HandlePhotoResult(t, callBack, request);
            });
        }


        /// <summary>
        /// On Android 6.0 and later, camera, read storage and write storage must all be granted to
        /// go straight on; otherwise the activity's PERMISSIONS_CAMERA set is requested and
        /// HandleCameraPermissionCallBack runs from the permission callback instead.
        /// </summary>
        public override void FromCamera(ImageRequest Request, Action<ImageResult> CallBack)
        {
            AMFActivity activity = (AMFActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext;

            bool isCameraPermissionAllowed = true;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (activity.CheckSelfPermission(Android.Manifest.Permission.Camera) != Permission.Granted
                    || activity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted
                    || activity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    Android.Util.Log.Info("Evolutions", "Camera permissions has NOT been granted. Requesting permissions.");
                    isCameraPermissionAllowed = false;
                    // The request code is a non-negative random int from a generator seeded with
                    // the current millisecond (0 to 999).
                    var reqId = new Random(DateTime.Now.Millisecond).Next();
                    activity.RequestPermissions(reqId,
                        activity.PERMISSIONS_CAMERA,
                        (item) =>
                        {
                            // Only the first grant result is checked, so the outcome follows
                            // whichever permission PERMISSIONS_CAMERA lists first.
                            if (item.GrantResults.Length == 0 || item.GrantResults[0] != Permission.Granted)
                            {
                                isCameraPermissionAllowed = false;
                            }
                            else
                            {
                                isCameraPermissionAllowed = true;
                            }

                            HandleCameraPermissionCallBack(Request, CallBack, isCameraPermissionAllowed);
                        });
                }
                else
                {
                    HandleCameraPermissionCallBack(Request, CallBack, isCameraPermissionAllowed);
                }
            }
            else
            {
                HandleCameraPermissionCallBack(Request, CallBack, isCameraPermissionAllowed);
            }
        }

        /// <summary>
        /// Works like FromCamera, but only read external storage is required and the flow continues
        /// in HandlePhotoRequestCallBack.
        /// </summary>
        public override void FromLibrary(ImageRequest Request, Action<ImageResult> CallBack)
        {
            AMFActivity activity = (AMFActivity)AMFApp.Container.Get<IUIProvider>().CurrentContext;

            bool isReadExternalStoragePermissionAllowed = true;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (activity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                {
                    Android.Util.Log.Info("Evolutions", "Read External Storage permissions has NOT been granted. Requesting permissions.");
                    isReadExternalStoragePermissionAllowed = false;
                    var reqId = new Random(DateTime.Now.Millisecond).Next();
                    activity.RequestPermissions(reqId,
                        activity.PERMISSIONS_READ_EXTERNAL_STORAGE,
                        (item) =>
                        {
                            // As in FromCamera, an empty result or a denied first entry counts as
                            // not allowed.
                            if (item.GrantResults.Length == 0 || item.GrantResults[0] != Permission.Granted)
                            {
                                isReadExternalStoragePermissionAllowed = false;
                            }
                            else
                            {
                                isReadExternalStoragePermissionAllowed = true;
                            }

                            HandlePhotoRequestCallBack(Request, CallBack, isReadExternalStoragePermissionAllowed);
                        });
                }
                else
                {
                    HandlePhotoRequestCallBack(Request, CallBack, isReadExternalStoragePermissionAllowed);
                }
            }
            else
            {
                HandlePhotoRequestCallBack(Request, CallBack, isReadExternalStoragePermissionAllowed);
            }
        }

        /// <summary>
        /// Turns the plugin task into the caller's ImageResult: null for cancellation, a missing
        /// file or any error; otherwise a bitmap decoded at a reduced sample size, through the
        /// rotating loader when IsPortrait reports true. The callback runs before the finally block
        /// deletes the source file and disposes the result, so the callback must finish using the
        /// result before it returns.
        /// </summary>
        static async Task HandlePhotoResult(Task<MediaFile> t, Action<ImageResult> callBack, ImageRequest request)
        {
            if (t.IsCanceled)
            {
                callBack(null);
                return;
            }

            string imagePath = "";
            ImageResult result = null;

            try
            {
                // Awaiting a faulted task rethrows its exception, which the general catch turns
                // into an alert and a null result.
                var mediaFile = await t;
                if (mediaFile == null)
                {
                    callBack(null);
                    return;
                }

                imagePath = mediaFile.Path;

                // The first pass reads only the dimensions, without allocating pixel memory.
                var options = new BitmapFactory.Options
                {
                    InJustDecodeBounds = true
                };

                BitmapFactory.DecodeFile(imagePath, options);

                // The target size comes from the request and the sample size is chosen from it; a
                // sample size of 4 decodes a 4000x3000 image at about 1000x750.
                var newSize = request.CalculateNewSize(options.OutWidth, options.OutHeight);
                // The second pass must decode pixels, so the bounds-only flag is cleared before
                // loading.
                options.InJustDecodeBounds = false;
                options.InSampleSize = ImageHelpers.CalculateInSampleSize(options, (int)newSize.Width, (int)newSize.Height);

                if (!ImageHelpers.IsPortrait(imagePath))
                {
                    result = await ImageHelpers.LoadBitmapAsync(imagePath, options, request);
                    callBack(result);
                    return;
                }

                result = await ImageHelpers.RotateAndLoadBitmapAsync(imagePath, options, request);
                callBack(result);
            }
            catch (Java.Lang.OutOfMemoryError)
            {
                // Decoding a large image can exhaust the Java heap; the user is alerted and the
                // caller gets null.
                AMFApp.Container.Get<IUIProvider>().ShowAlert ("Memory error", "The device ran out of memory. Please retry by taking the picture in a lower resolution.");
                callBack(null);
            }
            catch (Exception ex)
            {
                AMFApp.Container.Get<IUIProvider>().ShowAlert("Error", ex.Message);
                callBack(null);
            }
            finally
            {
                // The file is removed whether loading succeeded or not; an empty path means the
                // task produced no file.
                if (!String.IsNullOrEmpty(imagePath))
                {
                    var fi = new FileInfo(imagePath);
                    fi.Delete();
                }

                // The result is disposed after the callback has returned, so it does not outlive
                // this method.
                if (result != null)
                    result.Dispose();
            }
        }
    }
}
