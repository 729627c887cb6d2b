/*
 * Defines getSupportedFunctions (type getsupportedfunctions) with only the callback parameter.
 */
using DorleNex.Shared.DTO.Functions;

namespace DorleNex.Shared.Api.Functions.Capability
{
    public class GetSupportedFunctions : AMFunctionDefinition
    {
        public GetSupportedFunctions()
        {
            JSName = "getSupportedFunctions";
            Description = "Returns the optional functions this device supports";
            FunctionType = JSName.ToLower();
            // Like the Comms functions and unlike clearCache or download, this Action gives
            // ICapabilityApi only the handler and parameters, not the container.
            Action = (container, handler, parameters) => container.NewContainer.Get<DorleNex.Shared.Interfaces.Capability.ICapabilityApi>().HandleGetSupportedFunctions(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
        }

        public GetSupportedFunctions(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
