/*
 * Declares a handler that answers a function call with the supported functions, given its
 * parameters.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;

namespace DorleNex.Shared.Interfaces.Capability
{
	public interface ICapabilityApi
	{
		void HandleGetSupportedFunctions(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
	}
}
