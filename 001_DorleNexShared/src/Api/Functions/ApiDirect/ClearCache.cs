/*
 * Defines clearCache (type clearcache), which takes only the callback parameter. Unlike the
 * functions that look up a service in the container, it calls the static
 * NavigationProvider.HandleClearCache directly; the string constructor only adds a category.
 */
using DorleNex.Shared.DTO.Functions;

namespace DorleNex.Shared.Api.Functions.ApiDirect
{
    public class ClearCache : AMFunctionDefinition
    {
        public ClearCache()
        {
            JSName = "clearCache";
            Description = "Clears the web cache and reloads the entry page";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => DorleNex.Shared.Providers.NavigationProvider.HandleClearCache(container, handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
        }

        public ClearCache(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
