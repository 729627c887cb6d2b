/*
 * Defines the function the page calls as call (type call). It takes the callback and a phone
 * parameter and returns the standard success value to the JavaScript callback.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.Comms
{
    public class CallPhoneNumber : AMFunctionDefinition
    {
        public CallPhoneNumber()
        {
            JSName = "call";
            Description = "Asks the user to call a phone number";
            FunctionType = JSName.ToLower();
            // ICommsApi is fetched from container.NewContainer on every call, and only the handler
            // and parameters reach HandleCallPhoneNumber.
            Action = (container, handler, parameters) => container.NewContainer.Get<ICommsApi>().HandleCallPhoneNumber(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("phone", "The phone number to call"));
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
        }

        public CallPhoneNumber(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
