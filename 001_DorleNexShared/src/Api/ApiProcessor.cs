using System;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;
using static DorleNex.Shared.Providers.IocContainer;

namespace DorleNex.Shared.Api
{
    public class ApiProcessor : IApiProcessor
    {
        private readonly IIocContainer _container;

        public ApiProcessor(IIocContainer container)
        {
            this._container = container;
        }

        public void HandleFunctionRequest(IAMFFunctionDelegate handler, string apiCall)
        {
            Parse(handler, apiCall);
        }

        /// <summary>
        /// Returns true for every string that starts with the scheme, even if queuing the work
        /// fails, so callers treat it as consumed. Any other string returns false and is left
        /// alone.
        /// </summary>
        public bool CheckAndHandleRequest(IAMFFunctionDelegate handler, string apiCall)
        {
            // pass it to the api processor.
            if (apiCall.StartsWith("amsapi://"))
            {
                try
                {
                    // ensure any execution is on the main thread.
                    IocContainer.Current.UIProvider.BeginOnUiThread(() => {
                        Parse(handler, apiCall);
                    }, TimeSpan.FromSeconds(0));
                }
                catch (Exception) { }
                // handled
                return true;
            }
            // not handled.
            return false;
        }

        private void Parse(IAMFFunctionDelegate handler, string request)
        {
            try
            {
                if (!request.StartsWith("amsapi://"))
                {
                    throw new Exception("Invalid url schema");
                }
                var path = request.Replace("amsapi://", "");
                var pathParts = path.Split('/');
                if (pathParts.Length != 2)
                {
                    throw new Exception("Invalid url schema");
                }
                var category = pathParts[0];
                // The query is the text between the first '?' and any second one, and it is what
                // AMFParameterValueCollection is built from.
                var functionAndQuery = pathParts[1].Split('?');
                var functionId = functionAndQuery[0];
                var query = functionAndQuery[1];

                var categoryObject = StandardFunctions.AvailableCategories[category];
                // perform request.
                var function = categoryObject.Functions[functionId];
                var parameters = new AMFParameterValueCollection(query);

                // The callback parameter joins the category's namespace and the function's
                // callback name, so Ns and onDone give Ns.onDone. Handlers such as HandleShowAlert
                // read it back from the collection.
                var callbackNamespace = categoryObject.CallBacksNamespace;
                callbackNamespace += "." + function.JSCallBackName;
                parameters.Add(new AMFParameterValue(AMFunctionDefinition.StandardParameters.CallBackParameter.Name, callbackNamespace));

                // When the function has no execution block, nothing runs and no result is sent to
                // the handler.
                function.ExecutionBlock?.Invoke(_container, handler, parameters);
            }
            catch (Exception ex)
            {
                // Errors from parsing, from the lookups or from the execution block itself all end
                // here. They reach the handler as an ActionResult with ErrorCode.Error and the
                // exception message.
                var result = new ActionResult();
                result.ErrorID = DTO.Enums.ErrorCode.Error;
                result.ErrorMessage = ex.Message;
                handler.DidCompleteFunction(result);
            }
        }
    }
}
