/*
 * Declares setTitle, which forwards a callback and a title to the UI API's title handler. That
 * handler is resolved from a new child container each time the function runs.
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
    public class SetTitle : AMFunctionDefinition
    {
        public SetTitle()
        {
            JSName = "setTitle";
            Description = "Called to update the current title in the native navigation bar";
            // Derived from the JS name, giving "settitle", so the two must change together.
            FunctionType = JSName.ToLower();

            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleSetTitle(handler, parameters);
            };

            // Parameters are added callback first, then title, matching the argument order in the
            // example, where 'A Title' follows the callback function.
            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);
            Parameters.Add(AMFunctionDefinition.StandardParameters.TitleParameter);

            ExampleParameters = new Dictionary<string, string>
            {
                {"Set the Title", "function(){alert('CallBack Executed');}, 'A Title'"}
            };
        }

        public SetTitle(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
