/*
 * Defines navigating, called while the app moves between pages. It uses the same callback, URL,
 * function id and instance id parameters as navigated, and its action forwards everything to
 * NavigationProvider.HandleNavigating.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class Navigating : AMFunctionDefinition
    {
        public Navigating()
        {
            JSName = "navigating";
            Description = "Called when the app is navigating between pages";
            FunctionType = JSName.ToLower();
            // The lowercased JSName gives the function type "navigating".
            Action = (container,handler,parameters) => NavigationProvider.HandleNavigating(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.UrlParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);
        }

        /// <summary>
        /// The parameter name is lowercase, so Category needs no this. qualifier here.
        /// </summary>
        public Navigating(string category):this()
        {
            Category = category;
        }
    }
}
