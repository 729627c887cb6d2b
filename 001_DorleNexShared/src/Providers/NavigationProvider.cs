/*
 * Static function handlers for web navigation events, each acting only when the handler is an
 * IAMFWebNavigationHandler. The URL, function ID and instance parameters are forwarded as the
 * current menu selection, or as a navigation start, completion or cancellation. Showing a network
 * error page and clearing the cache are delegated in the same way. Other handlers skip that step.
 * Every handler except HandleClearCache still completes with a success result.
 */
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.DTO.Results;
using DorleNex.Shared.Interfaces;
using DorleNex.Shared.Interfaces.UI;

namespace DorleNex.Shared.Providers
{
    public abstract class NavigationProvider : IAMFProvider
    {
        #region Function Handlers

        public static void HandleUpdateCurrentLocation(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // The menu selection goes through IocContainer.Current's UI provider rather than the
            // container argument, and only for web navigation handlers.
            if (handler is IAMFWebNavigationHandler)
            {
                var url = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                var functionId = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.FunctionIDParameter);

                var instance = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);

                IocContainer.Current.UIProvider.UpdateSelectedMenuItem(url, functionId, instance);
            }

            // Success is reported even when the handler type did not match and nothing was
            // updated.
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        public static void HandleNavigating(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            if (handler is IAMFWebNavigationHandler)
            {
                // These three parameters identify the page, and the completed and cancelled
                // handlers read them the same way.
                var url = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                var functionId = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.FunctionIDParameter);

                var instance = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);

                ((IAMFWebNavigationHandler)handler).NavigationInProgress(url, functionId, instance);
            }

            // Completion is reported only after NavigationInProgress returns, so its synchronous
            // work happens before the JavaScript callback runs.
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        public static void HandleNavigated(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            if (handler is IAMFWebNavigationHandler)
            {
                var url = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                var functionId = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.FunctionIDParameter);

                var instance = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);

                ((IAMFWebNavigationHandler)handler).NavigationCompleted(url, functionId, instance);
            }

            // Likewise, NavigationCompleted finishes before the success result is sent.
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        public static void HandleNavigationCancelled(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            if (handler is IAMFWebNavigationHandler)
            {
                var url = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                var functionId = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.FunctionIDParameter);

                var instance = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);

                ((IAMFWebNavigationHandler)handler).NavigationCancelled(url, functionId, instance);
            }

            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        public static void HandleClearCache(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            if (handler is IAMFWebNavigationHandler)
            {
                // ClearCache returns a URL, which becomes the only callback data item.
                var url = ((IAMFWebNavigationHandler)handler).ClearCache();

                var result = new ActionResult(parameters.JSCallBackName, null);

                result.JSCallBackDataItems.Add(url);

                handler.DidCompleteFunction(result);
            }
            else
            {
                // Any other handler gets a result with null data items and no success flag.
                handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, null));
            }
        }

        public static void HandleShowNetworkErrorPage(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            if (handler is IAMFWebNavigationHandler)
            {
                // The message and the URL are passed to ShowNetworkErrorPage in that order.
                var message = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.MessageParameter);

                var url = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.UrlParameter);

                ((IAMFWebNavigationHandler)handler).ShowNetworkErrorPage(message, url);
            }

            // As in the other navigation handlers, success is reported whatever the handler type.
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        #endregion
    }
}
