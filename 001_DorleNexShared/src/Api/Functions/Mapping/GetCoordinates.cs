/*
 * Defines the getCordinates JavaScript function, which geocodes an address. It takes a callback
 * and an address, and reports back a success flag and the resulting lat,long coordinates. Its
 * action passes the container, handler and parameters straight to
 * MappingProvider.HandleGeocodeLocation.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Mapping
{
    public class GetCoordinates : AMFunctionDefinition
    {
        public GetCoordinates()
        {
            JSName = "getCordinates";
            Description = "Calculate the geo-coordinates(latitude and longitiude) of an address";
            // The lowercased JS name gives the function type "getcordinates".
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => MappingProvider.HandleGeocodeLocation(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("address", "the address to geocode"));

            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);
            JSCallBackParameters.Add(new AMFParameterDefinition("coordinates", "results of the geocoding process (lat,long)"));

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Geocode Address", "function(successs,result){alert(result);},'1%20Example%20Street,Sampletown, AB1%202CD','2%20Sample%20Road,Exampleville,Sampleshire,EF3%204GH'" }
            };
        }

        /// <summary>
        /// Chains to the parameterless constructor before setting Category.
        /// </summary>
        public GetCoordinates(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
