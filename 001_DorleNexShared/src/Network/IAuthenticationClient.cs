/*
 * Declares the authentication client state: client credentials, identity and refresh tokens, a
 * logout flag and an impersonation expiry. It also fetches mobile users for an access token, gives
 * a sign-out URL and resets.
 */
using DorleNex.Shared.DTO.Responses;
using System;
using System.Threading.Tasks;

namespace DorleNex.Shared.Network
{
	public interface IAuthenticationClient
	{
		string ClientId { get; }
		string ClientSecret { get; }
		string IdToken { get; set; }
		string RefreshToken { get; set; }
		bool HasPerformedLogout { get; set; }
		/// <summary>
		/// The expiry is a nullable DateTime, so it can hold no value at all.
		/// </summary>
		DateTime? ImpersonatingExpiryDateTime { get; set; }

		Task<UserAuthenticationResponse> GetMobileUsersAsync(string accessToken);

		string GetSignOutUrl();
		void Reset();
	}
}
