/*
 * Defines the showMap JavaScript function, which shows a titled map around a center point, with
 * optional extra points, and reports success to the callback. Its action delegates to
 * MappingProvider.HandleShowMap. The callback and title come from the standard parameters. The
 * center and points arguments are objects rather than plain strings, so both are flagged
 * Serialize.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Mapping
{
    public class ShowMap : AMFunctionDefinition
    {
        public ShowMap()
        {
            JSName = "showMap";
            Description = "Show a map with specified points";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => MappingProvider.HandleShowMap(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.TitleParameter);
            // The center is a single object with a name, a location given as a 'lat, long' string,
            // an address and contact fields, as the examples show.
            Parameters.Add(new AMFParameterDefinition("center", "Center location, MapPoint object (name and geo-coordinates)") { Serialize = true });
            // Marked optional, so the first example stops after the center. When present, the
            // second example wraps the points array in an object under 'items'.
            Parameters.Add(new AMFParameterDefinition("points", "Addtional Points on the map. Array of MapPoint objects") { IsOptional = true, Serialize = true });

            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);

            // The multi-point example passes three extra offices inside items, each shaped like
            // the center object.
            ExampleParameters = new Dictionary<string, string>()
            {
                { "Show Map", "function(result){alert(result);},'Company Offices',{'name': 'Head Office', 'location': '51.500000, -0.100000', 'address': '1 Example Street, Sampletown, AB1 2CD', 'phone' : '01632960000', 'email' : 'reception@company.example', 'contact' : 'Jane Doe'}" },
                { "Show Map - Multi-Point", "function(result){alert(result);},'Company Offices',{'name': 'Head Office', 'location': '51.500000, -0.100000', 'address': '1 Example Street, Sampletown, AB1 2CD', 'phone' : '01632960000', 'email' : 'reception@company.example', 'contact' : 'Jane Doe'},{'items' : [{'name': 'North Office', 'location': '51.800000, -0.300000', 'address': '3 Demo Park, Testford, Sampleshire GH5 6JK', 'phone' : '01632960000', 'email' : 'reception@company.example', 'contact' : 'Jane Doe'},{'name': 'East Office', 'location': '51.900000, 0.900000', 'address': '2 Sample Road, Exampleville, Sampleshire EF3 4GH', 'phone' : '01632960000', 'email' : 'reception@company.example', 'contact' : 'Jane Doe'},{'name': 'South Office', 'location': '51.2700000,1.0900000', 'address': '2 Sample Road, Exampleville, Sampleshire EF3 4GH', 'phone' : '01632960000', 'email' : 'reception@company.example', 'contact' : 'Jane Doe'}]}" }
            };
        }

        public ShowMap(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
