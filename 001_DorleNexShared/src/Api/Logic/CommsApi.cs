/*
 * Bridges JavaScript function calls to the injected comms provider for email, SMS, phone calls and
 * speech-to-text. Each handler reads named values from the parameter collection and hands them to
 * the provider. It then completes through the handler delegate with an ActionResult that carries
 * the parameters' JavaScript callback name. Email and SMS bodies arrive Base64-encoded and are
 * decoded and unescaped first. The speech handler awaits the provider and returns the whole result
 * as JSON.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Messaging;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;
using Newtonsoft.Json;

namespace DorleNex.Shared.Api.Logic
{
    public class CommsApi : ICommsApi
    {
        private readonly ICommsProvider _commsProvider;

        public CommsApi(ICommsProvider commsProvider)
        {
            _commsProvider = commsProvider;
        }

        public void HandleSendEmail(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var toEmailValue = parameters.ValueForParameter("to");
            var ccEmailValue = parameters.ValueForParameter("cc");
            var subjectValue = parameters.ValueForParameter("subject");
            var messageValue = parameters.ValueForParameter("body");

            // A missing or empty To value throws before anything reaches the provider.
            if (string.IsNullOrEmpty(toEmailValue))
            {
                throw new Exception("No To address specified");
            }

            var toEmails = toEmailValue.Split(',');
            var ccEmails = ccEmailValue.Split(',');

            var emailData = new EmailData
            {
                Subject = GeneralHelper.RemoveEscapeCharacters(subjectValue),
                Body = GeneralHelper.RemoveEscapeCharacters(GeneralHelper.StringFromBase64String(messageValue)),
                ToAddresses = new List<string>(toEmails),
                CcAddresses = new List<string>(ccEmails)
            };

            // The handler completes only inside the provider's callback, passing back
            // result.Success as the success flag.
            _commsProvider.SendEmail(emailData, result =>
            {
                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(result.Success)));
            });
        }

        public void HandleSendSms(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var phoneNumber = parameters.ValueForParameter("phone");

            // Spaces are percent-encoded, so "12 34" becomes "12%2034" before reaching the
            // provider.
            phoneNumber = phoneNumber.Replace(" ", "%20");

            var message =  GeneralHelper.RemoveEscapeCharacters(GeneralHelper.StringFromBase64String(parameters.ValueForParameter("message")));
            
            _commsProvider.SendSms(phoneNumber, message, result =>
            {
                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(result)));
            });
        }

        public void HandleCallPhoneNumber(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var phoneNumber = parameters.ValueForParameter("phone");

            phoneNumber = phoneNumber.Replace(" ", "%20");

            // The success flag comes straight from the provider's callback result.
            _commsProvider.PromptCallPhoneNumber(phoneNumber, result =>
            {
                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(result)));
            });
        }

        public async Task HandleGetTextFromSpeechAsync(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            string lAPIKey = parameters.ValueForParameter("apikey");
            string lLanguage = parameters.ValueForParameter("language");
            
            if (string.IsNullOrEmpty(lLanguage))
            {
                // A missing or empty language falls back to "en-gb".
                lLanguage = "en-gb";
            }

            StatusResult lResult = await _commsProvider.GetTextFromSpeechAsync(lAPIKey, lLanguage);
            
            ActionResult lActionResult = new ActionResult
            {
                JSCallBackName = parameters.JSCallBackName
            };

            JsonSerializerSettings lSettings = new JsonSerializerSettings() {
                    StringEscapeHandling = StringEscapeHandling.EscapeHtml
                };

            // The serialized StatusResult is the only data item sent to the callback.
            lActionResult.JSCallBackDataItems.Add(JsonConvert.SerializeObject(lResult, lSettings));
            handler.DidCompleteFunction(lActionResult);
        }
    }
}
