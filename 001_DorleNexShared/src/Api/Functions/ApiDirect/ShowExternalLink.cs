/*
 * Defines showExternalLink (type showexternallink), which takes the standard callback and URL
 * parameters and reports the standard success value to its JavaScript callback.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Interfaces.Direct;

namespace DorleNex.Shared.Api.Functions.ApiDirect
{
    public class ShowExternalLink : AMFunctionDefinition
    {
        public ShowExternalLink()
        {
            JSName = "showExternalLink";
            Description = "Opens a link outside the app";
            FunctionType = JSName.ToLower();
            // IIntegrationApi is resolved from container.NewContainer each time the action runs,
            // not when the definition is built. The whole container is passed on together with the
            // handler and the parameters.
            Action = (container, handler, parameters) => container.NewContainer.Get<IIntegrationApi>().HandleOpenExternalLink(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.UrlParameter);
            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
        }

        public ShowExternalLink(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
