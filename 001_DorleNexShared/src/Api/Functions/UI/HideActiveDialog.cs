/*
 * Registers the JavaScript function hideActiveDialog. Its action resolves the UI API from a fresh
 * child container and passes the handler and parsed parameters to that API's dialog-hiding
 * handler. The only declared argument is the standard callback, and the category constructor runs
 * the default setup first.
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
    public class HideActiveDialog : AMFunctionDefinition
    {
        public HideActiveDialog()
        {
            JSName = "hideActiveDialog";
            Description = "Hides the working/loading dialog on the client";
            FunctionType = "hidedialog";

            // The UI API is resolved anew on every call rather than held by the definition, so
            // each call gets whatever the new child container supplies.
            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleHideDialogs(handler, parameters);
            };

            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);

            ExampleParameters = new Dictionary<string, string>
            {
                {"Hide Active Dialog", "function(){alert('CallBack executed');}"}
            };
        }

        public HideActiveDialog(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
