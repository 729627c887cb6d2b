/*
 * Defines showLookupList, which shows a titled selection list built from comma-separated values
 * and labels and hands the chosen value back to the callback. Its action resolves IUIApi from
 * container.NewContainer on every call and forwards the handler and parameters to
 * HandleShowLookupList.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Functions.UI
{
    public class ShowLookupListFunction : AMFunctionDefinition
    {
        public ShowLookupListFunction()
        {
            JSName = "showLookupList";
            Description = "Request badge value the menu item matching the function and instance id";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<IUIApi>().HandleShowLookupList(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.TitleParameter);
            Parameters.Add(new AMFParameterDefinition("current","Current value for the list"));
            // The example pairs the values '0,1,2,3' with the labels 'One,Two,Three,Four', four of
            // each, and passes 0 as the current value.
            Parameters.Add(new AMFParameterDefinition("values", "comma sepearate list of values to select from"));
            Parameters.Add(new AMFParameterDefinition("labels", "comma sepearate list of labels to display in the list"));

            // The callback receives only the selected value, with no success flag before it.
            JSCallBackParameters.Add(new AMFParameterDefinition("value","value selected from the list"));

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Show Lookup List", "function(value){alert(value);}, 'Select Items',0, '0,1,2,3', 'One,Two,Three,Four'" }
            };
        }

        public ShowLookupListFunction(string Category):this()
        {
            this.Category = Category;
        }
    }
}
