/*
 * Declares a factory that builds a RestSharp IRestClient for a given host string.
 */
using RestSharp;

namespace DorleNex.Shared.Interfaces.Network
{
	public interface IRestClientFactory
	{
		IRestClient CreateClient(string host);
	}
}
