/*
 * Defines addItemToQueue, which adds an item to the process queue to be processed later. The item
 * is a target URL including its query string, a Base64-encoded payload, and an HTTP method of POST
 * or GET. Only a success flag goes back to the callback.
 */
using DorleNex.Shared.Api.Functions.ProcessQueue;
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System.Collections.Generic;

namespace DorleNex.Shared.Api.Functions.ProcessQueue
{
    public class AddItemToQueue : AMFunctionDefinition
    {
        public AddItemToQueue()
        {
            JSName = "addItemToQueue";
            Description = "Add an item to the process queue to be processed later";
            // The type is the fixed string "enqueue", not derived from JSName, so it differs from
            // the lowercased name "additemtoqueue".
            FunctionType = "enqueue";

            Parameters.Add(StandardParameters.CallBackParameter);
            Parameters.Add(new AMFParameterDefinition("url", "The Url the item should be sent to, including query string"));
            Parameters.Add(new AMFParameterDefinition("payload", "Base64 encoded data payload to be sent"));
            Parameters.Add(new AMFParameterDefinition("method", "The http method for sending the data, POST or GET"));

            JSCallBackParameters.Add(StandardParameters.JSSuccessParameter);

            ExampleParameters = new Dictionary<string, string>()
            {
                { "Add Item to the process queue", "function(result){alert(result);},encode64('http://services.example/amobileservices/aDoc.docx')" }
            };
        }

        /// <summary>
        /// Chains to the parameterless constructor before assigning Category.
        /// </summary>
        public AddItemToQueue(string Category) : this()
        {
            this.Category = Category;
        }
    }
}
