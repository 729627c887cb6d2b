/*
 * Holds a coordinate pair and a street address.
 */
namespace DorleNex.Shared.DTO.Mapping
{
    public class Location
    {        
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string StreetAddress { get; set; }

        public override string ToString()
        {
            // The invariant culture keeps a dot as the decimal separator, so the output looks like
            // "51.5,-0.12" on any device locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
        }
    }
}
