/*
 * Declares the platform communication services. Calls, email and SMS report back through
 * callbacks, Bluetooth microphone control needs no callback, and speech-to-text and permission
 * checks return tasks.
 */
using DorleNex.Shared.DTO.Messaging;
using DorleNex.Shared.DTO.Results;
using System;
using System.Threading.Tasks;

namespace DorleNex.Shared.Providers
{
	public interface ICommsProvider
	{
		void PromptCallPhoneNumber(string phoneNumber, Action<bool> completedCallBack);
		/// <summary>
		/// The callback is optional and defaults to null when omitted.
		/// </summary>
		void SendEmail(string emailAddress, Action<EmailResult> completedCallBack = null);
		/// <summary>
		/// This EmailData overload has no default, so a callback argument must always be passed.
		/// </summary>
		void SendEmail(EmailData emailData, Action<EmailResult> completedCallBack);
		void SendSms(string phoneNumber, string message, Action<bool> completedCallBack);
		void StartBluethoothMicrophone();
		void StopBluethoothMicrophone();
		Task<StatusResult> GetTextFromSpeechAsync(string apiKey, string language);
		Task<bool> ArePermissionsGrantedAsync();
	}
}
