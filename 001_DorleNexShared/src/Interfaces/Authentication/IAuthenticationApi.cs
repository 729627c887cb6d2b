/*
 * Declares the request-authentication handler, which receives the service container, a function
 * delegate and the call's parameter collection.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Interfaces.Authentication
{
	public interface IAuthenticationApi
	{
		void HandleRequestAuthentication(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
	}
}
