/*
 * Declares user reauthentication from a function call's parameters, a logged-out notification, and
 * logging out, optionally forced.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;

namespace DorleNex.Shared.Interfaces.Authentication
{
	public interface IAuthenticationProvider
	{
		void ReauthenticateUser(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
		void DidLogOut();
		/// <summary>
		/// Callers that omit the argument get force set to false.
		/// </summary>
		void LogOut(bool force = false);
	}
}
