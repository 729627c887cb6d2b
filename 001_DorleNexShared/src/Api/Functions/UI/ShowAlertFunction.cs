/*
 * Declares showAlert, the alert and prompt function, and forwards each call to the UI API's alert
 * handler. Beyond callback, title and message, it declares an optional alert type, an optional
 * button list and an optional initial value, each with a default so callers can leave them out.
 * The JavaScript callback receives the index of the pressed button and, for the text field types,
 * the entered value.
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
    public class ShowAlertFunction : AMFunctionDefinition
    {
        public ShowAlertFunction()
        {
            JSName = "showAlert";
            Description = "Shows an on screen alert or dialog";
            FunctionType = "alert";

            Action = (container, handler, parameters) =>
            {
                container.NewContainer.Get<Shared.Api.Logic.IUIApi>().HandleShowAlert(handler, parameters);
            };

            Parameters.Add(AMFunctionDefinition.StandardParameters.CallBackParameter);
            Parameters.Add(AMFunctionDefinition.StandardParameters.TitleParameter);
            Parameters.Add(AMFunctionDefinition.StandardParameters.MessageParameter);

            // Codes 0 to 3 select a plain alert, a confirmation, a text field or a secure field;
            // when the argument is omitted, the default 0 gives a plain alert.
            Parameters.Add(new AMFParameterDefinition("alertType", "Type type of comfirmation dialog")
            {
                AcceptedValues = new AMFParameterValueDefinitionCollection
                 {
                     new AMFParameterValueDefinition(0, "Alert") { IsDefault = true },
                     new AMFParameterValueDefinition(1, "Confirmation Dialog"),
                     new AMFParameterValueDefinition(2, "Single Text Field Dialog"),
                     new AMFParameterValueDefinition(3, "Single Secure Field Dialog")
                 },
                IsOptional = true,
                IsDefaultable = true
            });

            // Button titles arrive as one comma-separated string, so 'OK,Cancel' gives two
            // buttons; the default is a single hidden "OK" entry.
            Parameters.Add(new AMFParameterDefinition("buttons", "Comma seperated list of button titles to show")
            {
                IsOptional = true,
                IsDefaultable = true,
                AcceptedValues = new AMFParameterValueDefinitionCollection
                 {
                    new AMFParameterValueDefinition("OK", "Default button") { IsDefault = true, IsHidden = true}
                 }
            });

            // The standard initial value parameter is made optional with an empty-string default,
            // so the last argument can be left off for alert types that show no field.
            var initialValueParameter = AMFunctionDefinition.StandardParameters.InitialValueParameter;
            initialValueParameter.IsOptional = true;
            initialValueParameter.IsDefaultable = true;
            initialValueParameter.AcceptedValues = new AMFParameterValueDefinitionCollection
                {
                    new AMFParameterValueDefinition("", "Default values") { IsDefault = true, IsHidden = true }
                };

            Parameters.Add(initialValueParameter);
            JSCallBackParameters.Add(new AMFParameterDefinition("index", "Index of the selected button"));
            JSCallBackParameters.Add(new AMFParameterDefinition("result", "Value of the field, if shown"));

            // Each example gives the callback, title, message, alert type, buttons and initial
            // value in declaration order; the third uses type 2 and reads the entered text from
            // result.
            ExampleParameters = new Dictionary<string, string>
            {
                {
                    "Show Alert",
                    "function(index,result){alert(index);}, 'Network Error', 'Some kind of error occured', 0, 'OK', ''"
                },
                {
                    "Show Confirmation Dialog",
                    "function(index){alert(index);}, 'Confirmation', 'Are you sure?', 1, 'OK,Cancel', ''"
                },
                {
                    "Show Single Text Field Dialog",
                    "function(index,result){alert(result);}, 'Enter Value', 'Please Enter a value', 2, 'OK,Cancel', ''"
                }
            };
        }

        public ShowAlertFunction(string Category)
            : this()
        {
            this.Category = Category;
        }
    }
}
