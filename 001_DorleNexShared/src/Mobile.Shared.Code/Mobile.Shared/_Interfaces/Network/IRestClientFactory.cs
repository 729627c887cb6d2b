using RestSharp;

namespace DorleNex.Shared._Interfaces.Network
{
	public interface IRestClientFactory
	{
		IRestClient CreateClient(string host);
	}
}
