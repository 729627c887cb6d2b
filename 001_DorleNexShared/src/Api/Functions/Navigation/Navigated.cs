/*
 * Defines navigated, the call made once a page has been navigated to, carrying a callback, URL,
 * function id and instance id. Its action delegates straight to NavigationProvider.HandleNavigated
 * with the container, handler and parameters.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class Navigated : AMFunctionDefinition
    {
        public Navigated()
        {
            JSName = "navigated";
            Description = "Called when the page has been navigated too";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => NavigationProvider.HandleNavigated(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.UrlParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the parameter list is built before Category
        /// is set.
        /// </summary>
        public Navigated(string Category):this()
        {
            this.Category = Category;
        }
    }
}
