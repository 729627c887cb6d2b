/*
 * Defines didGoBack, the call the page makes once it has dealt with a goBack request, telling the
 * harness whether the back navigation was handled. Its action resolves IUIApi from
 * container.NewContainer on every call and passes the handler and parameters to HandleDidGoBack.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class DidGoBack : AMFunctionDefinition
    {
        public DidGoBack()
        {
            JSName = "didGoBack";
            Description = "Called when the goBack method has completed";
            FunctionType = JSName.ToLower();
            Action = (container, handler, parameters) => container.NewContainer.Get<IUIApi>().HandleDidGoBack(handler, parameters);

            Parameters.Add(StandardParameters.CallBackParameter);
            // Per the accepted values, only "true" and "1" mean handled. "0" and any other string
            // are documented as not handled, so the example's 'false' reports the goBack as not
            // handled.
            Parameters.Add(new AMFParameterDefinition("handled", "Was the goBack handled, true/false, 1/0")
            {
                AcceptedValues = new AMFParameterValueDefinitionCollection()
                {
                    new AMFParameterValueDefinition("true", "Yes"),
                    new AMFParameterValueDefinition("false", "No"),
                    new AMFParameterValueDefinition("1", "Yes"),
                    new AMFParameterValueDefinition("0 or other unrecognised string", "No"),
                }
            });

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Did Go Back", "function(){alert('Callback Executed');}, 'false'" }
            };
        }

        public DidGoBack(string Category):this()
        {
            this.Category = Category;
        }
    }
}
