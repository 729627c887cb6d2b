/*
 * Opens an external URL through an integration provider that is resolved from the container on
 * each call. The handler always completes with the parameters' callback name. On success it sends
 * a true success flag. When anything in the try block throws, including an empty URL or a provider
 * failure, it sends ErrorID Error, the exception message and a false flag.
 */
using System;
using DorleNex.Shared.Interfaces.Direct;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.Api.Logic
{
    public class IntegrationApi : IIntegrationApi
    {
        public void HandleOpenExternalLink(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            ActionResult lResult = new ActionResult();
            lResult.ErrorID = ErrorCode.OK;

            try
            {
                string lURL = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                // Null, empty or whitespace-only input throws, which the catch block turns into a
                // failure result.
                if(string.IsNullOrWhiteSpace(lURL))
                {
                    throw new Exception("No url was provided");
                }

                if(!lURL.StartsWith("http://") && !lURL.StartsWith("https://"))
                {
                    lURL = $"http://{lURL}";
                }
                
                IIntegrationProvider provider = container.NewContainer.Get<IIntegrationProvider>();
                provider.OpenExternalLink(lURL);

                lResult.JSCallBackName = parameters.JSCallBackName;
                lResult.JSCallBackDataItems.Add(parameters.JSSuccessDataItem(true));
                handler.DidCompleteFunction(lResult);
            }
            catch (Exception lEx)
            {
                // The initial ErrorID of OK is overwritten here, so callers can tell failure from
                // success.
                lResult.ErrorID = ErrorCode.Error;
                lResult.ErrorMessage = lEx.Message;
                lResult.JSCallBackName = parameters.JSCallBackName;
                lResult.JSCallBackDataItems.Add(parameters.JSSuccessDataItem(false));
                handler.DidCompleteFunction(lResult);
            }
        }
    }
}
