/*
 * Base class for platform communication providers that confirm and place phone calls, send email
 * and SMS, and turn speech into text. The shared speech flow checks connectivity and microphone
 * permission, records audio through one reused AudioRecorderService, and sends the file to
 * IocContainer.Current.NetworkClient for recognition, showing progress in a full-screen overlay.
 * Subclasses supply the platform parts, such as the permission check and Bluetooth microphone
 * routing. Every speech outcome comes back as a StatusResult that holds either the transcript or a
 * message for the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Messaging;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.Interfaces.UI;
using Microsoft.AppCenter.Crashes;
using Plugin.AudioRecorder;
using Plugin.Connectivity;

namespace DorleNex.Shared.Providers
{
    public abstract class CommsProvider : ICommsProvider
    {
        protected readonly IUIProvider _uiProvider;
        /// <summary>
        /// Created on the first speech request and reused afterwards, so its IsRecording state
        /// carries over between calls.
        /// </summary>
        AudioRecorderService recorder;

        public CommsProvider(IUIProvider uiProvider)
        {
            _uiProvider = uiProvider;
        }

        /// <summary>
        /// Index 0 is "Call" and passes the callback on to CallPhoneNumber; cancelling invokes the
        /// callback straight away with true.
        /// </summary>
        public void PromptCallPhoneNumber(string phoneNumber, Action<bool> completedCallBack)
        {
            _uiProvider.ShowAlert(NativeAlertType.ConfirmationDialog, "", phoneNumber, new string[2] { "Call", "Cancel" }, null, (sender, Result) =>
            {
                if (Result.SelectedIndex == 0)
                {
                    CallPhoneNumber(phoneNumber, completedCallBack);
                    return;
                }

                completedCallBack?.Invoke(true);
            });
        }

        /// <summary>
        /// Wraps the single address in EmailData with an empty subject and body, then uses the
        /// abstract overload.
        /// </summary>
        public void SendEmail(string emailAddress, Action<EmailResult> completedCallBack = null)
        {
            var data = new EmailData
            {
                ToAddresses = new List<string> { emailAddress },
                Body = string.Empty,
                Subject = string.Empty
            };

            SendEmail(data, completedCallBack);
        }

        public async Task<StatusResult> GetTextFromSpeechAsync(string apiKey, string language)
        {
            Interfaces.UI.IFullScreenOverlay overlay = null;

            //Check for connection
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new StatusResult(false, "No internet connection was detected. Please check your settings and try again.");
            }

            if (!await ArePermissionsGrantedAsync())
            {
                return new StatusResult(false, "You must enable Workspace to access your microphone in order to use this feature.");
            }

            //Record audio file
            if (recorder == null)
            {
                // Recording stops on silence or when 15 seconds in total have passed.
                recorder = new AudioRecorderService
                {
                    StopRecordingOnSilence = true, 
                    StopRecordingAfterTimeout = true,
                    TotalAudioTimeout = TimeSpan.FromSeconds(15)
                };
            }

            try
            {
                // A request made while a recording is running stops that recording and fails this
                // request.
                if (recorder.IsRecording)
                {
                    await recorder.StopRecording(true);
                    return new StatusResult(false, "Multiple concurrent recordings detected. All of them have been cancelled to ensure data integrity.");
                }

                overlay = IocContainer.Current.NewContainer.Get<IUIProvider>()
                    .ShowFullScreenOverlay("Listening...", "", 0);

                StartBluethoothMicrophone();
                // StartRecording gives a task that completes when recording ends; awaiting it
                // again yields the file path, which is checked for null below.
                var audioRecordTask = await recorder.StartRecording();
                var audioFile = await audioRecordTask;
                StopBluethoothMicrophone();

                if (audioFile != null)
                {
                    overlay.SetTitle("Please Wait...");

                    //Convert File and Send to Google
                    var response = await IocContainer.Current.NetworkClient.GetTextFromSpeechAsync(audioFile, apiKey, language);

                    if (response == null)
                    {
                        overlay?.Hide();
                        return new StatusResult(false, "Sorry, there was an issue connecting to the interpretation service.");
                    }

                    //Get Text
                    var alt = response.Results?.FirstOrDefault()?.Alternatives?.FirstOrDefault();

                    // A missing level in Results or Alternatives makes the chain null and ends
                    // here; only the first alternative of the first result is ever used.
                    if (alt == null)
                    {
                        overlay?.Hide();
                        return new StatusResult(false, "No audio could be clearly identified. Please try again.");
                    }

                    var transcript = alt.Transcript;

                    overlay.SetTitle("Here's what we heard:");
                    overlay.SetMessage(transcript);
                    // The overlay stays up for 3000 ms so the transcript can be read.
                    overlay.HideIn(3000);

                    return new StatusResult(true, transcript);
                }

                overlay?.Hide();
                return new StatusResult(false, "No audio could be clearly identified. Please try again.");
            }
            catch (Exception e)
            {
                // Exceptions end up here, including those rethrown by
                // NetworkClient.GetTextFromSpeechAsync. The overlay is hidden, the Bluetooth
                // microphone is released and the error is reported to App Center.
                overlay?.Hide();
                StopBluethoothMicrophone();

                Crashes.TrackError(e, new Dictionary<string, string>()
                {
                    {"Class", nameof(CommsProvider) },
                    {"Method", nameof(GetTextFromSpeechAsync)  },
                    {"AdditionalInfo", "Exception thrown when processing Speech to Text" },
                });

                return new StatusResult(false, "An error occurred when attempting to record audio. Please try again.");
            }
        }

        public abstract void SendEmail(EmailData emailData, Action<EmailResult> completedCallBack);
        public abstract void CallPhoneNumber(string phoneNumber, Action<bool> completedCallBack);
        public abstract void SendSms(string phoneNumber, string message, Action<bool> completedCallBack);

        public abstract Task<bool> ArePermissionsGrantedAsync();
        /// <summary>
        /// StartBluethoothMicrophone and StopBluethoothMicrophone bracket each recording, and
        /// StopBluethoothMicrophone runs again when an error occurs.
        /// </summary>
        public abstract void StartBluethoothMicrophone();
        public abstract void StopBluethoothMicrophone();
    }
}
