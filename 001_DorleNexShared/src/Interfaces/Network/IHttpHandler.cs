using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DorleNex.Shared.Interfaces.Network
{
	/// <summary>
	/// Puts the base-address, authorisation-header and GET operations of an HTTP client behind one
	/// interface.
	/// </summary>
	public interface IHttpHandler
	{
		/// <summary>
		/// Makes an asynchronous call given url.
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="url">URL.</param>
		Task<HttpResponseMessage> GetAsync(string url);

		/// <summary>
		/// Sets the base address.
		/// </summary>
		/// <param string="uri">URI.</param>
		void SetBaseAddress(Uri uri);

		/// <summary>
		/// Sets the authorisation header.
		/// </summary>
		/// <param string="authenticationHeaderValue">Authentication header value.</param>
		void AddAuthorisationHeader(AuthenticationHeaderValue authenticationHeaderValue);
	}
}
