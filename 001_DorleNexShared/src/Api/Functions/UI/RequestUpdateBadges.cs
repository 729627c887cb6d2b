/*
 * Declares requestUpdateBadges, a function that takes only a callback. Each call is forwarded to
 * the UI API's badge-count handler, which is resolved from a new child container at call time.
 */
using System.Collections.Generic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;
using AM = DorleNex.Shared;

namespace DorleNex.Shared.Api.Functions.UI
{
    public class RequestUpdateBadges : AMFunctionDefinition
    {
        public RequestUpdateBadges()
        {
            JSName = "requestUpdateBadges";
            Description = "Request that the harness updates all of the badge counts";
            // Derived from the JS name, so it reads "requestupdatebadges"; renaming JSName also
            // changes this type string.
            FunctionType = JSName.ToLower();

            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);

            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleRequestUpdateBadgeCounts(handler, parameters);
            };

            ExampleParameters = new Dictionary<string, string>
            {
                {"Request badge update", "function(){alert('Callback Executed');}"}
            };
        }

        /// <summary>
        /// Chains to the default constructor so every definition field is set before the category
        /// is applied on top.
        /// </summary>
        public RequestUpdateBadges(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
