/*
 * Implements the UI-related API functions that are invoked from web requests. Each handler reads
 * string parameters from the collection, applies defaults and calls the UI provider, and most of
 * them report back through handler.DidCompleteFunction with the request's callback name. Some
 * answer at once, the alert and lookup handlers answer only when the user responds through a
 * provider callback, and the menu handlers delay their answer by 0.2 seconds on the UI thread. The
 * two menu-badge handlers also update the current user's badge counts on separate tasks that the
 * answer does not wait for.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.Delegates;
using System.Threading.Tasks;
using static DorleNex.Shared.Providers.IocContainer;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.DTO.Menu.Application;
using Newtonsoft.Json;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Results;

namespace DorleNex.Shared.Api.Logic
{
    public class UIApi : IUIApi
    {
        private readonly IUIProvider _uiProvider;

        public UIApi(IUIProvider uiProvider)
        {
            _uiProvider = uiProvider;
        }

        public void HandleShowWorkingDialog(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var title = parameters.ValueForParameter("title");
            // A blank title, or the literal text undefined in any case, becomes empty. Only %20 is
            // decoded, so Please%20wait shows as Please wait while any other escape stays as sent.
            if (string.IsNullOrWhiteSpace(title) || (title.ToLower().Equals("undefined")))
                title = string.Empty;
            title = title.Replace("%20", " ");

            _uiProvider.ShowWorkingDialog(title);

            // Completes immediately after asking for the dialog, without waiting for it to appear
            // or close.
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName));
        }

        public void HandleHideDialogs(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            _uiProvider.HideMessages();
            handler.DidCompleteFunction(new ActionResult(parameters.JSCallBackName, parameters.JSSuccessDataItems(true)));
        }

        public void HandleDidGoBack(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // Navigation back only happens when handled is present and is not true in any case,
            // for example handled=false. A missing value returns without navigating.
            var handled = parameters.ValueForParameter("handled");
            if (string.IsNullOrWhiteSpace(handled))
                return;

            if (handled.ToLower().Equals("true"))
                return;

            _uiProvider.NavigateBackward();
        }

        public void HandleShowAlert(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var title = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.TitleParameter);
            var message = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.MessageParameter);
            var alertType = parameters.ValueForParameter("alertType");
            var buttons = parameters.ValueForParameter("buttons");
            var initialValue = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InitialValueParameter);

            // Defaults: no alertType means "0" and no buttons gives OK and Cancel, while
            // buttons=undefined gives a single OK button.
            if (string.IsNullOrEmpty(alertType))
                alertType = "0";
            if (string.IsNullOrEmpty(buttons))
                buttons = "OK,Cancel";
            else if (buttons.ToLower().Equals("undefined"))
                buttons = "OK";
            if (String.IsNullOrEmpty(initialValue))
                initialValue = "";

            NativeAlertType nativeAlertType = NativeAlertType.Alert;
            // Enum.TryParse accepts a member name or a numeric string. Anything it cannot parse
            // falls back to Alert.
            if (!Enum.TryParse(alertType, out nativeAlertType))
                nativeAlertType = NativeAlertType.Alert;

            // Button labels and initial values are comma-separated lists, so buttons=Yes,No gives
            // two buttons, Yes and No.
            var tmpButtons = buttons.Split(',');
            var tmpInitialValues = initialValue.Split(',');

            title = title?.Replace("%20", " ");
            message = message?.Replace("%20", " ");
            _uiProvider.ShowAlert(nativeAlertType, title, message, tmpButtons, tmpInitialValues.Length == 0 ? null : tmpInitialValues, (s, data) =>
            {
                var result = new ActionResult();
                // The callback name comes from the parameter that ApiProcessor adds to each parsed
                // request. Without it the handler still receives an ActionResult, but with no
                // callback name and no data.
                var callbackParameter = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.CallBackParameter.Name);
                if (!string.IsNullOrEmpty(callbackParameter))
                {
                    result.JSCallBackName = callbackParameter;
                    // The first data item is the chosen button index. Index 1 with values a and b
                    // produces the items "1" and "a,b", and the second item is left out when the
                    // joined values are blank.
                    result.JSCallBackDataItems.Add(data.SelectedIndex.ToString());
                    var sendBackValues = string.Empty;
                    if (data.Values != null)
                    {
                        foreach (var value in data.Values)
                        {
                            sendBackValues += value;
                            sendBackValues += ",";
                        }
                        sendBackValues = sendBackValues.TrimEnd(',');
                    }
                    if (!string.IsNullOrWhiteSpace(sendBackValues))
                        result.JSCallBackDataItems.Add(sendBackValues);
                }
                handler.DidCompleteFunction(result);
            });
        }

        public void HandleSetMenuVisibility(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var visible = parameters.ValueForParameter("visible");

            bool isVisible = false;
            if (string.IsNullOrWhiteSpace(visible))
            {
                // Without a visible parameter the menu toggles: an open menu becomes hidden and
                // any other state becomes shown.
                isVisible = _uiProvider.MenuState == MenuVisibility.Open ? false : true;
            }
            else
            {
                // Matching is exact, so only true or 1 show the menu, while True or yes hide it.
                isVisible = (visible == "true" || visible == "1") ? true : false;
            }


            _uiProvider.UpdateMenuVisibility(isVisible);

            // The answer is sent 0.2 seconds later on the UI thread. It reports the requested
            // state, 1 for shown and 0 for hidden.
            _uiProvider.BeginOnUiThread(() =>
            {
                var result = new ActionResult();
                result.JSCallBackName = parameters.JSCallBackName;
                result.JSCallBackDataItems.Add(isVisible ? "1" : "0");
                handler.DidCompleteFunction(result);
            }, TimeSpan.FromSeconds(0.2));
        }

        public void HandleUpdateMenuBadge(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var functionID = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.FunctionIDParameter);
            var instanceID = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);
            var value = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.ValueParameter);

            // A badge update needs both the function id and the instance id. Otherwise nothing
            // changes, but the callback is still answered.
            if (!string.IsNullOrEmpty(functionID) && !string.IsNullOrEmpty(instanceID))
            {
                var intValue = 0;
                // A missing or non-numeric value sets the count to 0, so value=abc gives a badge
                // of 0.
                if (!int.TryParse(value, out intValue))
                    intValue = 0;

                var badgeCount = new BadgeCount
                {
                    Key = functionID,
                    Instance = new InstanceDTO { Key = instanceID },
                    Count = intValue
                };

                // The menu is updated first. The user's counts are updated and synchronised
                // afterwards on a separate task started by Task.Factory.StartNew, which the
                // response does not wait for.
                _uiProvider.UpdateMenuBadge(badgeCount);

                // this is a potentially long running task and thus doesn't need to wait.
                Task.Factory.StartNew(() =>
                {
                    // update current user and save it
                    IocContainer.Current.SecurityControl.CurrentUser.BadgeCounts.UpdateBadgeCount(badgeCount);
                    IocContainer.Current.SecurityControl.CurrentUser.BadgeCounts.Synchronise();
                });
            }

            _uiProvider.BeginOnUiThread(() =>
            {
                var result = new ActionResult
                {
                    JSCallBackName = parameters.JSCallBackName
                };
                handler.DidCompleteFunction(result);
            }, TimeSpan.FromSeconds(0.2));
        }

        public void HandleUpdateMenuBadges(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var instanceID = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.InstanceParameter);
            var itemsParam = parameters.ValueForParameter("items");

            // Escape characters are stripped before parsing, and the value is deserialized into a
            // dictionary of string keys to string values.
            if (itemsParam != null)
                itemsParam = GeneralHelper.RemoveEscapeCharacters(itemsParam);

            var items = JsonConvert.DeserializeObject<Dictionary<string, string>>(itemsParam ?? string.Empty);

            // The null-conditional count check skips the update when items is null or has no keys.
            // The task is scheduled on the current synchronization context, so this method must
            // run on a thread that has one, since TaskScheduler.FromCurrentSynchronizationContext
            // throws otherwise.
            if (!string.IsNullOrEmpty(instanceID) && items?.Keys.Count > 0)
            {
                // this is a potentially long running task and thus doesn't need to wait.
                Task.Factory.StartNew(() =>
                {
                    IocContainer.Current.SecurityControl.CurrentUser.BadgeCounts.UpdateBadgeCounts(instanceID, items);
                    IocContainer.Current.SecurityControl.CurrentUser.BadgeCounts.Synchronise();

                    // Menu badges are refreshed and the menu is reloaded only after the counts
                    // have been updated and synchronised.
                    _uiProvider.MenuController.ViewModel.UpdateMenuBadges();
                    _uiProvider.MenuController.ForceReloadMenu();
                },
                System.Threading.CancellationToken.None,
                TaskCreationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext());
            }

            _uiProvider.BeginOnUiThread(() =>
            {
                var result = new ActionResult
                {
                    JSCallBackName = parameters.JSCallBackName
                };
                handler.DidCompleteFunction(result);
            }, TimeSpan.FromSeconds(0.2));
        }

        public void HandleShowLookupList(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var title = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.TitleParameter);
            var current = parameters.ValueForParameter("current");
            var values = parameters.ValueForParameter("values");
            var labels = parameters.ValueForParameter("labels");

            var tmpValues = new List<Object>();
            var tmpLabels = new List<string>();

            // Values and labels are split into two separate lists that are matched by position. A
            // blank string gives an empty list, and lists of unequal length are passed on as they
            // are.
            if (!string.IsNullOrWhiteSpace(values))
            {
                var splitValues = values.Split(',');
                tmpValues.AddRange(splitValues);
            }
            if (!string.IsNullOrWhiteSpace(labels))
            {
                var splitLabels = labels.Split(',');
                tmpLabels.AddRange(splitLabels);
            }
            _uiProvider.ShowLookupList(handler, title, current, tmpValues, tmpLabels, (sender, args, value) =>
            {
                // The command received should be sent back to the web.
                var result = new ActionResult
                {
                    JSCallBackName = parameters.JSCallBackName
                };

                // The chosen value is returned as its ToString text, which is the only data item
                // of the callback.
                result.JSCallBackDataItems.Add(value.ToString());

                handler.DidCompleteFunction(result);
            });
        }

        public void HandleRequestUpdateBadgeCounts(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // Completes right after UpdateBadges returns, and the callback carries no data.
            IocContainer.Current.BadgeControl.UpdateBadges();

            var result = new ActionResult
            {
                JSCallBackName = parameters.JSCallBackName
            };
            handler.DidCompleteFunction(result);
        }

        public void HandleSetTitle(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            // A missing title sets an empty one instead of passing null to the navigation
            // controller.
            var newTitle = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.TitleParameter) ?? string.Empty;

            _uiProvider.NavController.SetCurrentTitle(newTitle);

            var result = new ActionResult
            {
                JSCallBackName = parameters.JSCallBackName
            };
            handler.DidCompleteFunction(result);
        }

        public void HandleShowErrorNotifier(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            var headerLabel = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.TitleParameter);
            var message = parameters.ValueForParameter(AMFunctionDefinition.StandardParameters.MessageParameter);

            // The title and the message are passed on as received, without the %20 decoding that
            // the alert and the working dialog apply.
            _uiProvider.ShowErrorNotifier(headerLabel, message);

            var result = new ActionResult
            {
                JSCallBackName = parameters.JSCallBackName
            };
            handler.DidCompleteFunction(result);
        }
    }
}
