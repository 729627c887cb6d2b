/*
 * Defines email (type email), which takes the callback plus to, cc, subject and body and returns
 * the standard success value to the JavaScript callback. None of these parameters sets IsOptional
 * here.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.Comms
{
    public class SendEmail : AMFunctionDefinition
    {
        public SendEmail()
        {
            JSName = "email";
            Description = "Opens an email to send with the mail app";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<ICommsApi>().HandleSendEmail(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("to", "Comma separated addresses to send to"));
            Parameters.Add(new AMFParameterDefinition("cc", "Comma separated addresses to copy to"));
            Parameters.Add(new AMFParameterDefinition("subject", "The subject"));
            // Nothing in this definition decodes the base64 body; the parameter only declares the
            // name and what the page must send.
            Parameters.Add(new AMFParameterDefinition("body", "The message, base64 encoded"));
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
        }

        public SendEmail(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
