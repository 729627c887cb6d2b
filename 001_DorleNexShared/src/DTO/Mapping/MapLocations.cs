/*
 * Maps location entries to JSON field names and reads the "items" list through MapLocations.
 * Location holds a "lat,lon" string. Latititude and Longtitude parse it each time they are read
 * and return 0 whenever the text is blank, malformed or unparsable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace DorleNex.Shared.DTO.Mapping
{
    public class MapLocation
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }
        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "contact")]
        public string Contact { get; set; }

        /// <summary>
        /// Takes the first comma-separated part. For example "51.5,-0.12" gives 51.5, while "51.5"
        /// on its own gives 0.
        /// </summary>
        public double Latititude
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Location))
                    return 0;

                var parts = Location.Split(',');

                double lat;
                // The text must split into exactly two parts. "1,2,3" gives 0, and so does a
                // comma-decimal value such as "51,5,-0,12", which splits into four parts.
                if (parts.Length == 2)
                {
                    try
                    {
                        // Parsing uses the invariant culture, so a dot is the only decimal
                        // separator accepted. Any parse failure is caught and turned into 0.
                        lat = Convert.ToDouble(parts[0], CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        lat = 0;
                    }
                }
                else
                    return 0;

                return lat;
            }
        }

        /// <summary>
        /// Follows the same rules as Latititude but reads the second part. For example "51.5,-0.12"
        /// gives -0.12.
        /// </summary>
        public double Longtitude
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Location))
                    return 0;

                var parts = Location.Split(',');

                double lon;
                if (parts.Length == 2)
                {
                    try
                    {
                        // The default float parsing accepts surrounding white space, so "51.5,
                        // -0.12" still yields -0.12.
                        lon = Convert.ToDouble(parts[1], CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        lon = 0;
                    }
                }
                else
                    return 0;

                return lon;
            }
        }
    }

    public class MapLocations
    {
        [JsonProperty(PropertyName = "items")]
        public List<MapLocation> Items { get; set; }
    }
}
