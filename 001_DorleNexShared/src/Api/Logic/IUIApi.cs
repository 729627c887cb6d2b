/*
 * Declares one handler per user-interface call from the web page. Every handler has the same
 * shape: it takes the IAMFFunctionDelegate that receives the call's result and the call's
 * AMFParameterValueCollection, and it returns nothing. Any answer to the page therefore goes back
 * through the delegate's DidCompleteFunction, not through a return value.
 */
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;

namespace DorleNex.Shared.Api.Logic
{
    public interface IUIApi
    {
        void HandleShowWorkingDialog(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleHideDialogs(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleDidGoBack(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleShowAlert(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleSetMenuVisibility(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleUpdateMenuBadge(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleUpdateMenuBadges(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleShowLookupList(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleRequestUpdateBadgeCounts(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleSetTitle(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
        void HandleShowErrorNotifier(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters);
    }
}
