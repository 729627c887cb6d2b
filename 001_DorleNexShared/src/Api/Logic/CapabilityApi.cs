/*
 * Answers the supported-functions request by asking the capability provider for its list and
 * returning that list to the caller as JSON.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.Providers;
using Newtonsoft.Json;
using DorleNex.Shared.DTO.Results;

namespace DorleNex.Shared.Api.Logic
{
    internal class CapabilityApi : Interfaces.Capability.ICapabilityApi
    {
        readonly ICapabilityProvider _capabilityProvider;

        public CapabilityApi(ICapabilityProvider capabilityProvider)
        {
            _capabilityProvider = capabilityProvider;
        }

        public void HandleGetSupportedFunctions(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // execute and return 
            var results = this._capabilityProvider.GetSupportedFunctions();
            var result = new ActionResult
            {
                JSCallBackName = parameters.JSCallBackName
            };
            // The whole list is serialized into a single JSON string, so the callback receives one
            // data item rather than one item per function.
            result.JSCallBackDataItems.Add(JsonConvert.SerializeObject(results));
            handler.DidCompleteFunction(result);
        }
    }
}
