/*
 * Defines navigationCancelled, called when a navigation has been cancelled. It passes the original
 * URL along with the function id and instance id, and its action forwards them to
 * NavigationProvider.HandleNavigationCancelled.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class NavigationCancelled : AMFunctionDefinition
    {
        public NavigationCancelled()
        {
            JSName = "navigationCancelled";
            Description = "Called when the navigation has been cancelled";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => NavigationProvider.HandleNavigationCancelled(container, handler, parameters); 

            Parameters.Add(StandardParameters.CallBackParameter);
            // The standard URL parameter is fetched and its description replaced with "Original
            // URL" before it is added to this list.
            AMFParameterDefinition urlParameter = StandardParameters.UrlParameter;
            urlParameter.Description = "Original URL";
            Parameters.Add(urlParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);

            // Arguments follow the parameter order: callback, the current document URL, then an
            // empty function id and an empty instance id.
            ExampleParameters = new Dictionary<string, string>()
            {
                { "Navigation Cancelled", "function(){alert('Callback Executed');}, document.URL, '', ''" }
            };
        }

        public NavigationCancelled(string Category):this()
        {
            this.Category = Category;
        }
    }
}
