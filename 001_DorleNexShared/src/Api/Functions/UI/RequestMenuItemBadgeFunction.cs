/*
 * Defines the JavaScript-callable function "requestMenuItemBadge", which takes a function ID and
 * an instance parameter and can be overridden; its default body returns 0.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;
using AM = DorleNex.Shared;

namespace DorleNex.Shared.Api.Functions.UI
{
    public class RequestMenuItemBadgeFunction : AMFunctionDefinition
    {
        public RequestMenuItemBadgeFunction()
        {
            JSName = "requestMenuItemBadge";
            Description = "Request badge value the menu item matching the function and instance id";
            // FunctionType is JSName lowercased, so it is "requestmenuitembadge".
            FunctionType = JSName.ToLower();
            IsOverridable = true;

            Parameters.Add(StandardParameters.FunctionIDParameter);
            Parameters.Add(StandardParameters.InstanceParameter);

            DefaultFunction = @"{ return 0;};";
        }

        public RequestMenuItemBadgeFunction(string Category)
            : this()
        {
            // This constructor runs the parameterless one first, so only the category differs.
            this.Category = Category;
        }
    }
}
