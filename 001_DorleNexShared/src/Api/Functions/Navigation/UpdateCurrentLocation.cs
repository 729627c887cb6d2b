/*
 * Defines updateCurrentLocation, called to update the selected menu item from a URL, function id
 * and instance id. Its action forwards the container, handler and parameters to
 * NavigationProvider.HandleUpdateCurrentLocation.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using RestSharp;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class UpdateCurrentLocation : AMFunctionDefinition
    {
        public UpdateCurrentLocation()
        {
            JSName = "updateCurrentLocation";
            Description = "Called to update the selected item in the menu";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => NavigationProvider.HandleUpdateCurrentLocation(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.UrlParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);

            // The example sends document.URL with an empty function id and an empty instance id,
            // keeping the callback, url, function id, instance order.
            ExampleParameters = new Dictionary<string, string>()
            {
                { "Update Current Location", "function(){alert('Callback executed');}, document.URL,'', ''" }
            };
        }

        /// <summary>
        /// Runs the parameterless constructor first, then sets Category.
        /// </summary>
        public UpdateCurrentLocation(string category) : this()
        {
            Category = category;
        }
    }
}
