/*
 * Declares the handler for opening an external link, given the service container, function
 * delegate and parameters.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Interfaces.Direct
{
	public interface IIntegrationApi
	{
		void HandleOpenExternalLink(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
	}
}
