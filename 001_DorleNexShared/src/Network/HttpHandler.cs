using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DorleNex.Shared.Interfaces.Network;

namespace DorleNex.Shared.Network
{
    public class HttpHandler : IHttpHandler
    {
        private HttpClient _instance { get; set; }
        private Uri _baseAddress { get; set; }

        public HttpHandler()
        {
            _instance = new HttpClient();
        }
        public async Task<HttpResponseMessage> GetAsync(string url)
        {
            return await _instance.GetAsync(_baseAddress?.ToString() + url);
        }

        public void SetBaseAddress(Uri uri)
        {
            _baseAddress = uri;
        }

        public void AddAuthorisationHeader(AuthenticationHeaderValue authenticationHeaderValue)
        {
            _instance.DefaultRequestHeaders.Authorization = authenticationHeaderValue;
        }
    }
}
