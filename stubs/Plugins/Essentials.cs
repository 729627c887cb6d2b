// Stand-in for Xamarin.Essentials' Geocoding: the phone's geocoder asks its geocoding service (the server stand-in) for an address.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Geocoding
    {
        // The places that match the address, best first; none when it is unknown.
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            using (var http = new HttpClient())
            {
                var json = await http.GetStringAsync("http://127.0.0.1:18080/geocode?address=" + Uri.EscapeDataString(address));
                return JsonSerializer.Deserialize<List<Location>>(json, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            }
        }
    }
}
