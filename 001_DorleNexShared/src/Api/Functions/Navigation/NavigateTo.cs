/*
 * Defines navigateTo, an overridable function that routes a change of location through the web
 * app, taking a URL, a function id and an instance id. BuildCall produces the matching JavaScript
 * call text.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class NavigateTo : AMFunctionDefinition
    {
        public NavigateTo()
        {
            JSName = "navigateTo";
            Description = "Will navigate to the URL, via the web application, giving it a chance to cancel the change of location";
            FunctionType = JSName.ToLower();

            IsOverridable = true;

            Parameters.Add(StandardParameters.UrlParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);

            // A JavaScript body that simply assigns the url argument to window.location.
            DefaultFunction = "{ window.location = url; };";
        }

        public NavigateTo(string Category):this()
        {
            this.Category = Category;
        }

        /// <summary>
        /// Inserts the three values verbatim, with no quoting or escaping. For example,
        /// BuildCall("'/home'", "'F1'", "'I1'") yields navigateTo('/home','F1','I1'), so string
        /// values must already be JavaScript literals.
        /// </summary>
        public static string BuildCall(string URL, string FunctionID, string InstanceID)
        {
            return $"navigateTo({URL},{FunctionID},{InstanceID})";
        }
    }
}
