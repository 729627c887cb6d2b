/*
 * Wraps one HttpClient for GET requests against a base address set beforehand. The base address
 * and authorization header stay until they are replaced.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DorleNex.Shared.Interfaces.Network;

namespace DorleNex.Shared.Network
{
    public class HttpHandler : IHttpHandler
    {
        private HttpClient _httpClient { get; set; }
        private Uri _baseAddress { get; set; }

        public HttpHandler()
        {
            _httpClient = new HttpClient();
        }
        public async Task<HttpResponseMessage> GetAsync(string url)
        {
            // The URL is the base address and the path joined as strings; with no base address
            // set, the path alone is requested.
            return await _httpClient.GetAsync(_baseAddress?.ToString() + url);
        }

        public void SetBaseAddress(Uri uri)
        {
            _baseAddress = uri;
        }

        public void AddAuthorisationHeader(AuthenticationHeaderValue authenticationHeaderValue)
        {
            _httpClient.DefaultRequestHeaders.Authorization = authenticationHeaderValue;
        }
    }
}
