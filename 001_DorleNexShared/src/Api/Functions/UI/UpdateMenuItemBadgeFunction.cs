/*
 * Defines updateMenuItemBadge, which sets the badge on the one menu item matching a function id
 * and an instance id. Its action resolves IUIApi from container.NewContainer on every call and
 * forwards to HandleUpdateMenuBadge.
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
    public class UpdateMenuItemBadgeFunction : AMFunctionDefinition
    {
        public UpdateMenuItemBadgeFunction()
        {
            JSName = "updateMenuItemBadge";
            Description = "Update the menu item matching the function and instance id with the badge value provided";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<IUIApi>().HandleUpdateMenuBadge(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);
            // The parameter order is callback, function id, instance id, value, as in the example
            // that sets 'Expenses.Pending' to 20002.
            Parameters.Add(StandardParameters.ValueParameter);

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Update Menu Item Badge", "function(){alert('Callback Executed');}, 'Expenses.Pending','cbee8bf0-0ea4-4b7d-afad-11131278395b',20002" }
            };
        }

        /// <summary>
        /// Runs the parameterless constructor before Category is set.
        /// </summary>
        public UpdateMenuItemBadgeFunction(string category) : this()
        {
            Category = category;
        }
    }
}
