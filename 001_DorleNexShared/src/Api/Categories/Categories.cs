/*
 * Builds the device-function categories. Each class hands a name, a key constant and a description
 * to the AMFunctionCategory base constructor, then calls Register once for each function
 * definition type, in the order listed. The keys come from CategoryConstants, and the registered
 * types come from the Functions namespaces imported above. This file sets no other state of its
 * own.
 */
using DorleNex.Shared.Api.Functions.ApiDirect;
using DorleNex.Shared.Api.Functions.Authorisation;
using DorleNex.Shared.Api.Functions.Capability;
using DorleNex.Shared.Api.Functions.Comms;
using DorleNex.Shared.Api.Functions.FileOperations;
using DorleNex.Shared.Api.Functions.Imaging;
using DorleNex.Shared.Api.Functions.Mapping;
using DorleNex.Shared.Api.Functions.Navigation;
using DorleNex.Shared.Api.Functions.UI;
using DorleNex.Shared.DTO.Functions;

namespace DorleNex.Shared.Api.Categories
{
    // The function categories the web page calls as amsapi://{Key}/{FunctionType}; the Name is the JavaScript namespace.
    public class ApiDirect : AMFunctionCategory
    {
        /// <summary>
        /// The function types here are the JSNames in lower case: showexternallink, clearcache and
        /// onresume. Of these three, only OnResume has no Action, and it is marked overridable.
        /// </summary>
        public ApiDirect() : base("APIDirect", CategoryConstants.kDirect, "Direct access to the device")
        {
            Register<ShowExternalLink>();
            Register<ClearCache>();
            Register<OnResume>();
        }
    }

    public class Authorisation : AMFunctionCategory
    {
        /// <summary>
        /// RequestReauthentication has an Action and a callback parameter. UpdateTicket has neither
        /// and is marked overridable; its parameters are ticket, installId and deviceType.
        /// </summary>
        public Authorisation() : base("Authorisation", CategoryConstants.kAuth, "Keeps the user's ticket valid")
        {
            Register<RequestReauthentication>();
            Register<UpdateTicket>();
        }
    }

    public class Capability : AMFunctionCategory
    {
        /// <summary>
        /// Holds a single function, of type getsupportedfunctions.
        /// </summary>
        public Capability() : base("Capability", CategoryConstants.capability, "What the device supports")
        {
            Register<GetSupportedFunctions>();
        }
    }

    public class Comms : AMFunctionCategory
    {
        /// <summary>
        /// The page reaches these by their short JSNames, not their class names: call, email, sms
        /// and textfromspeech. All four resolve ICommsApi from the container, and textFromSpeech is
        /// the one with an async Action.
        /// </summary>
        public Comms() : base("Comms", CategoryConstants.kComms, "Calls, email, text messages and speech")
        {
            Register<CallPhoneNumber>();
            Register<SendEmail>();
            Register<SendSms>();
            Register<TextFromSpeech>();
        }
    }

    public class FileOperations : AMFunctionCategory
    {
        /// <summary>
        /// Registers download, whose Action awaits IFileApi.HandleDownloadFileAsync.
        /// </summary>
        public FileOperations() : base("FileOperations", CategoryConstants.kFileOps, "Downloads and files")
        {
            Register<Download>();
        }
    }

    public class Imaging : AMFunctionCategory
    {
        public Imaging() : base("Imaging", CategoryConstants.kImaging, "Photos from the camera, library and files")
        {
            Register<RequestPhotoFunction>();
        }
    }

    public class Mapping : AMFunctionCategory
    {
        public Mapping() : base("Mapping", CategoryConstants.kMapping, "Maps, directions and coordinates")
        {
            Register<ShowMap>();
            Register<ShowDirections>();
            Register<GetCoordinates>();
        }
    }

    public class Navigation : AMFunctionCategory
    {
        public Navigation() : base("Navigation", CategoryConstants.kNav, "Navigation of the web content")
        {
            Register<GoBack>();
            Register<DidGoBack>();
            Register<NavigateTo>();
            Register<Navigating>();
            Register<Navigated>();
            Register<NavigationCancelled>();
            Register<ResetHistory>();
            Register<UpdateCurrentLocation>();
            Register<ShowNetworkErrorPage>();
        }
    }

    public class UI : AMFunctionCategory
    {
        public UI() : base("UI", CategoryConstants.kUI, "The app's user interface")
        {
            Register<ShowLoading>();
            Register<HideActiveDialog>();
            Register<ShowAlertFunction>();
            Register<ToggleSideMenu>();
            Register<RequestMenuItemBadgeFunction>();
            Register<RequestUpdateBadges>();
            Register<UpdateMenuItemBadgeFunction>();
            Register<UpdateMenuBadgesFunction>();
            Register<ShowLookupListFunction>();
            Register<ShowErrorNotifier>();
            Register<SetTitle>();
        }
    }
}
