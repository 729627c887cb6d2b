/*
 * Declares showLoading, which shows the client's working dialog through the UI API's working
 * dialog handler. Besides the callback, it declares its own title parameter for the text shown in
 * the dialog, in place of the standard title parameter.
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
    public class ShowLoading : AMFunctionDefinition
    {
        public ShowLoading()
        {
            JSName = "showLoading";
            Description = "Shows the working/loading dialog on the client";
            FunctionType = "showloading";

            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleShowWorkingDialog(handler, parameters);
            };

            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("title", "Optional message to show on the working/progress dialog"));

            // The example's callback schedules hideActiveDialog with a 5000 millisecond timeout,
            // so the dialog it opened closes five seconds after the callback runs.
            ExampleParameters = new Dictionary<string, string>
            {
                {"Show Loading", "function(){alert('CallBack executed'); window.setTimeout(function(){DorleNex.Native.UI.hideActiveDialog('');}, 5000);},  'Downloading...'"}
            };
        }

        public ShowLoading(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
