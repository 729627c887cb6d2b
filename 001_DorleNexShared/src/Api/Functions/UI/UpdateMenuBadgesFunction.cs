/*
 * Defines updateMenuItemBadges, which updates badge counts for several features in one call for a
 * given instance. Its action resolves IUIApi from container.NewContainer on every call and
 * forwards the handler and parameters to HandleUpdateMenuBadges.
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
    public class UpdateMenuBadgesFunction : AMFunctionDefinition
    {
        public UpdateMenuBadgesFunction()
        {
            JSName = "updateMenuItemBadges";
            Description = "Update multiple badge counts for multiple features";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<IUIApi>().HandleUpdateMenuBadges(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(StandardParameters.InstanceParameter);
            // A serialized object mapping feature keys to counts. The example sets
            // 'expenses.pending' to 200 and 'expenses.awaitingapproval' to -1 in one call.
            Parameters.Add(new AMFParameterDefinition("items", "Array with feature keys and badge count values") { Serialize = true });

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Update Menu Badges", "function(){alert('Callback Executed');},'cbee8bf0-0ea4-4b7d-afad-11131278395b', { 'expenses.pending': 200,'expenses.awaitingapproval':-1 }" }
            };
        }

        /// <summary>
        /// Chains to the parameterless constructor before setting Category.
        /// </summary>
        public UpdateMenuBadgesFunction(string category) : this()
        {
            Category = category;
        }
    }
}
