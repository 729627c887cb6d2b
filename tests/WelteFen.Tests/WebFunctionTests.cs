using Xunit;

namespace WelteFen.Tests
{
    // The page's amsapi:// calls, one per category.
    public class WebFunctionTests : PhoneTest
    {
        public WebFunctionTests() => SignIn("ada", "ada-pass");

        [Fact]
        public void UiAlertReturnsThePressedButtonAndTheEnteredText()
        {
            Run("web amsapi://ui/alert?title=Name&message=Your%20name&alertType=2&initValues=Bob");
            Run("type edit O'Brien");
            // The typed apostrophe comes back escaped inside the single-quoted JavaScript
            // argument.
            Assert.Contains("js: _DorleNex.Native.CallBacks.UI.showAlertCallBack('0','O\\'Brien')", Run("dialog OK"));
            // buttons=Save renames the button and no initValues is given, yet the typed text is
            // still returned with '0'.
            Run("web amsapi://ui/alert?title=Name&message=Your%20name&alertType=2&buttons=Save");
            Run("type edit Bob");
            Assert.Contains("showAlertCallBack('0','Bob')", Run("dialog Save"));
        }

        [Fact]
        public void UiFunctionsWithoutTheirOptionalParametersStillShowAndAnswer()
        {
            // With no message, the busy text is empty. Carriage returns are removed so busy: ends
            // at the newline.
            Assert.Contains("busy: \n", Run("web amsapi://ui/showloading?x=1").Replace("\r", ""));
            // The value contains a second = and still shows whole.
            Assert.Contains("message: Saved=yes", Run("web amsapi://ui/alert?message=Saved=yes"));
            Assert.Contains("showAlertCallBack('0')", Run("dialog OK"));
            Assert.Contains("js: cb()", Run("web amsapi://ui/updatemenuitembadges?instance=hr-holidays&callBack=cb"));
            // A trailing & after the last parameter must not break parsing.
            Assert.Contains("getSupportedFunctionsCallBack(", Run("web amsapi://capability/getsupportedfunctions?x=1&"));
        }

        [Fact]
        public void NavUpdateCurrentLocationHighlightsTheMenuItem()
        {
            Assert.Contains("updateCurrentLocationCallBack('1')", Run("web amsapi://nav/updatecurrentlocation?url=x&functionID=holidays&instance=hr-holidays"));
            Assert.Contains("row 4: Holidays | Acme HR | 2 (bg AMF_BlueHighlightColor)", Run("tap MainContent_Header_ToggleButton"));
        }

        [Fact]
        public void DirectShowExternalLinkOpensAnotherApp()
        {
            Run("web amsapi://direct/showexternallink?url=www.example.com%2Fhelp");
            Assert.Contains("intent: android.intent.action.VIEW data=http://www.example.com/help", Screen);
            Assert.Contains("js: _DorleNex.Native.CallBacks.APIDirect.showExternalLinkCallBack('1')", Screen);
        }

        [Fact]
        public void CapabilityListsTheSupportedFunctions()
        {
            Assert.Contains("getSupportedFunctionsCallBack('[\"SpeechToText\"]')", Run("web amsapi://capability/getsupportedfunctions?x=1"));
        }
    }
}
