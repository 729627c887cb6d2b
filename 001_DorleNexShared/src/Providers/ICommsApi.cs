/*
 * Declares the communication handlers for email, SMS, phone calls and speech-to-text. Each handler
 * receives a function delegate and parameters.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using System.Threading.Tasks;

namespace DorleNex.Shared.Providers
{
	public interface ICommsApi
	{
		void HandleSendEmail(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
		void HandleSendSms(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
		void HandleCallPhoneNumber(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
		/// <summary>
		/// Speech-to-text is the only handler here that returns a Task; the other three return
		/// void.
		/// </summary>
		Task HandleGetTextFromSpeechAsync(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
	}
}
