/*
 * Defines onResume (type onresume) as a name only: it sets no Action and no parameters, is marked
 * overridable, and its string constructor only adds a category.
 */
using DorleNex.Shared.DTO.Functions;

namespace DorleNex.Shared.Api.Functions.ApiDirect
{
    public class OnResume : AMFunctionDefinition
    {
        public OnResume()
        {
            JSName = "onResume";
            Description = "Called by the harness when the app comes back to the front";
            FunctionType = JSName.ToLower();
            IsOverridable = true;
        }

        public OnResume(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
