/*
 * Defines the showDirections JavaScript function, which shows directions between a start and an
 * end location. Each location is either an escaped address or a lat, long pair, and only a success
 * flag goes back to the callback. Its action delegates to MappingProvider.HandleShowDirections.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Mapping
{
    public class ShowDirections : AMFunctionDefinition
    {
        public ShowDirections()
        {
            JSName = "showDirections";
            Description = "Show the directions from the start location to the end location";
            // The type is a fixed string, "directions", not derived from JSName, so renaming the
            // JS function leaves it unchanged.
            FunctionType = "directions";
            Action = (container, handler, parameters) => MappingProvider.HandleShowDirections(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("start", "the start location. Accepts full address with escaped spaces or lat, long values"));
            Parameters.Add(new AMFParameterDefinition("end", "the destination location. Accepts full address with escaped spaces or lat, long values"));

            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);

            // There is one example per accepted location form: escaped addresses first, then
            // coordinate pairs, each given as start then end.
            ExampleParameters = new Dictionary<string, string>()
            {
                { "Show Directions", "function(result){alert(result);},'1%20Example%20Street,Sampletown, AB1%202CD','2%20Sample%20Road,Exampleville,Sampleshire,EF3%204GH'" },
                { "Show Directions - Geocodes", "function(result){alert(result);},'51.500000, -0.100000','51.900000, 0.900000'" }
            };
        }

        public ShowDirections(string Category):this()
        {
            this.Category = Category;
        }
    }
}
