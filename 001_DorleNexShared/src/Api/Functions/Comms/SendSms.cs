/*
 * Defines sms (type sms) with the callback, a phone number and a base64-encoded message, and
 * returns the standard success value to the JavaScript callback.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.Comms
{
    public class SendSms : AMFunctionDefinition
    {
        public SendSms()
        {
            JSName = "sms";
            Description = "Opens a text message to send with the messaging app";
            FunctionType = JSName.ToLower();
            // Only the handler and parameters go to HandleSendSms, and the ICommsApi
            // implementation is resolved each time the action runs.
            Action = (container, handler, parameters) => container.NewContainer.Get<ICommsApi>().HandleSendSms(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("phone", "The phone number to send to"));
            Parameters.Add(new AMFParameterDefinition("message", "The message, base64 encoded"));
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
        }

        public SendSms(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
