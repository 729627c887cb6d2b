/*
 * Defines showNetworkErrorPage, called when the web app should show a network error page instead
 * of its content. It takes a callback, a message and the URL that failed, and its action forwards
 * them to NavigationProvider.HandleShowNetworkErrorPage.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.Providers;
using RestSharp;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class ShowNetworkErrorPage : AMFunctionDefinition
    {
        public ShowNetworkErrorPage()
        {
            JSName = "showNetworkErrorPage";
            Description = "Called when the web app needs to show an network error page instead";
            FunctionType = JSName.ToLower();

            Action = (container, handler, parameters) => NavigationProvider.HandleShowNetworkErrorPage(container, handler, parameters); 

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.MessageParameter);
            // The standard URL parameter has its description replaced with "The URL that failed to
            // load" and is added after the message.
            AMFParameterDefinition urlParameter = StandardParameters.UrlParameter;
            urlParameter.Description = "The URL that failed to load";
            Parameters.Add(urlParameter);

            // The example passes window.location as the failed URL, in third place to match the
            // parameter order above.
            ExampleParameters = new Dictionary<string, string>()
            {
                { "Show the Network Error Page", "function(){alert('Callback executed');}, 'A network error occured', window.location" }
            };
        }

        public ShowNetworkErrorPage(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
