/*
 * Static function handlers for maps. Directions and map display are handed to the integration
 * provider as external links, and geocoding converts an address into coordinates. Each handler
 * reports its outcome through DidCompleteFunction with the JavaScript callback name taken from the
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Mapping;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Interfaces;
using Newtonsoft.Json;

namespace DorleNex.Shared.Providers
{
    
    public abstract class MappingProvider : IAMFProvider
    {
        #region Function Handlers

        internal static void HandleShowDirections(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var start = parameters.ValueForParameter("start");
            var end = parameters.ValueForParameter("end");

            // Both endpoints are required. This handler has no catch, so the exception goes to its
            // caller.
            if (string.IsNullOrWhiteSpace(start) || string.IsNullOrWhiteSpace(end))
            {
                throw new Exception("The start and end locations are required");
            }

            // Start and end are escaped as data, so spaces and commas survive inside the query
            // string.
            container.NewContainer.Get<IIntegrationProvider>().OpenExternalLink(string.Format("https://www.google.com/maps/dir/?api=1&origin={0}&destination={1}",
                Uri.EscapeDataString(start), Uri.EscapeDataString(end)));

            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        internal static void HandleShowMap(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // An absent "center" becomes an empty string, which deserializes to null and reaches
            // the exception below.
            var center = JsonConvert.DeserializeObject<MapLocation>(parameters.ValueForParameter("center") ?? "");

            if (center == null)
            {
                throw new Exception("No center location specified");
            }

            // The label is the center's own name, or the title parameter when that name is blank.
            var label = string.IsNullOrWhiteSpace(center.Name) ? parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.TitleParameter) : center.Name;

            // a maps app shows one place: the center, by its geo-coordinates or else its address
            var query = string.IsNullOrWhiteSpace(center.Location) ? Uri.EscapeDataString(center.Address ?? "")
                : string.Format(CultureInfo.InvariantCulture, "{0},{1}({2})", center.Latititude, center.Longtitude, Uri.EscapeDataString(label ?? ""));

            // InvariantCulture keeps a decimal point in the coordinates, so a value prints as 51.5
            // rather than 51,5 under a culture that uses commas.
            container.NewContainer.Get<IIntegrationProvider>().OpenExternalLink(string.Format(CultureInfo.InvariantCulture, "geo:{0},{1}?q={2}", center.Latititude, center.Longtitude, query));

            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        /// <summary>
        /// The method is async void, so the try covers every step. Each failure, including a failed
        /// lookup, is reported as an error result instead of being thrown.
        /// </summary>
        internal static async void HandleGeocodeLocation(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            try
            {
                var address = parameters.ValueForParameter("address");

                // Only the first match is used, and a null or empty result becomes the not-found
                // error.
                var found = (await Xamarin.Essentials.Geocoding.GetLocationsAsync(address))?.FirstOrDefault();

                if (found == null)
                {
                    throw new Exception("The address could not be found");
                }

                var location = new Location { Latitude = found.Latitude, Longitude = found.Longitude, StreetAddress = address };

                // Success sends two callback data items: the success flag first, then the location
                // as text.
                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, new List<string> { parameters.JSSuccessDataItem(true), location.ToString() }));
            }
            catch (Exception ex)
            {
                handler.DidCompleteFunction(new ActionResult(ErrorCode.Error, ex.Message, parameters.JSCallBackName, parameters.JSSuccessDataItems(false)));
            }
        }

        #endregion
    }
}
