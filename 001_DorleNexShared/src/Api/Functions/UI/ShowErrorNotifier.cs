/*
 * Declares the internal function showErrorNotifier, which takes a callback, a title and a message.
 * It passes them to the UI API's error notifier handler, resolved from a new child container on
 * each call.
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
    internal class ShowErrorNotifier : AMFunctionDefinition
    {
        public ShowErrorNotifier()
        {
            JSName = "showErrorNotifier";
            Description = "Shows an error with a given title and message";

            // Unlike the sibling functions, this type string keeps the mixed case of the JS name
            // instead of being lowercased.
            FunctionType = "showErrorNotifier";

            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleShowErrorNotifier(handler, parameters);
            };

            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);
            Parameters.Add(AMFunctionDefinition.StandardParameters.TitleParameter);
            Parameters.Add(AMFunctionDefinition.StandardParameters.MessageParameter);

            // The example passes the callback first, then the title and the message, in the same
            // order the parameters are added below the action.
            ExampleParameters = new Dictionary<string, string>
            {
                {"Show Error Notifier", "function(){alert('Callback Executed');},'An error Occurred','Oh no. There has been an error.'"}
            };
        }

        public ShowErrorNotifier(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
