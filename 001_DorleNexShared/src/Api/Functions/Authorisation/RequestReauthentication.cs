/*
 * Defines requestReauthentication (type requestreauthentication) with only the callback parameter.
 * Its Action resolves IAuthenticationApi at call time and forwards container, handler and
 * parameters to HandleRequestAuthentication.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Interfaces.Authentication;

namespace DorleNex.Shared.Api.Functions.Authorisation
{
    public class RequestReauthentication : AMFunctionDefinition
    {
        public RequestReauthentication()
        {
            JSName = "requestReauthentication";
            Description = "Asks the harness for a new ticket; the harness answers through updateTicket";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<IAuthenticationApi>().HandleRequestAuthentication(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the JSName, Action and parameters are all
        /// set before Category.
        /// </summary>
        public RequestReauthentication(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
