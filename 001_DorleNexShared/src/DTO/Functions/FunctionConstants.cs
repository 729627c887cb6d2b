namespace DorleNex.Shared.DTO.Functions
{
    //! FunctionConstants
    /*!
     Defines the function constant values
     */
    public class FunctionConstants
    {
        #region Common

        /// <summary>
        /// These common functions sit outside the nested category classes. Each value is the
        /// function name as text, so changing a value changes what must be sent.
        /// </summary>
        public const string kShowAlert = "alert";
        public const string kEnqueueItem = "enqueue";
        public const string kConfirmDialog = "confirmDialog";

        #endregion//Common

        #region Category

        //! Authentication
        /*!
         Defines constants relevant to the Authentication category
         */
        public class Authentication
        {
            /// <summary>
            /// The trailing comments here and below name the arguments each function expects; keep
            /// them in step when a signature changes.
            /// </summary>
            public const string kRequestAuth = "requestReauthentication";   // usertoken
            public const string kUpdateTicket = "updateTicket";             //usertoken
        }


        //! Comms
        /*!
         Defines constants relevant to the Communication category
         */
        public class Comms
        {
            public const string kCallNumber = "call";   // telephone
            public const string kSendEmail = "email";   // email
            public const string kSendSMS = "sms";       // sms
            public const string TextFromSpeech = "textFromSpeech"; // convert speech to text
        }

        //! Direct
        /*!
         Defines constants relevant to the Direct category
         */
        public class Direct
        {
            public const string kPageConfig = "pageconfig";
            public const string kClearCache = "clearCache";
            public const string kShowExternalLink = "showExternalLink";     // URL
            public const string kOnResume = "onResume";
        }

        //! FileOperations
        /*!
         Defines constants relevant to the FileOperations category
         */
        public class FileOperations
        {
            public const string kDownloadItem = "download"; //url

            //! ParameterConstants
            /*!
             Defines the function parameter value constants for the download command
             */
            public class ParameterConstants
            {
                /// <summary>
                /// These are accepted values for the download function's operation mode, not
                /// function names.
                /// </summary>
                public const string OperationModeOpen = "open";
                public const string OperationModeSave = "save";
            }
        }

        //! Imaging
        /*!
         Defines the constants relevant to the Imaging category
         */
        public class Imaging
        {
            public const string kRequestPhoto = "requestPhoto"; //format
        }

        //! Mapping
        /*!
         Defines the constants relevant to the Mapping category
         */
        public class Mapping
        {
            public const string kShowDirections = "directions"; //startLocation,endLocation
            public const string kShowMap = "showMap"; //location1,location2,etc...
            public const string kGetGeocode = "getCordinates"; //address as text
        }


        //! Navigation
        /*!
         Defines the constants relevant to the Navigation category
         */
        public class Navigation
        {
            public const string kResetHistory = "resetHistory";
            public const string kGoBack = "goBack";
            public const string kDidGoBack = "didGoBack";
            public const string kNavigateTo = "navigateTo"; //url target
            public const string kNavigating = "navigating";
            public const string kNavigated = "navigated";
            public const string kNavigationCancelled = "navigationCancelled";
            public const string kUpdateCurrentLocation = "updateCurrentLocation"; //url target
            public const string kShowNetworkErrorPage = "showNetworkErrorPage"; //networkerrorcode
            public const string kSetTitle = "setTitle"; // title as string
        }

        //! UI
        /*!
         Defines the constanst relevant to the UI cateogry
         */
        public class UI
        {
            /// <summary>
            /// Casing is not uniform across values: "showloading" is all lowercase while
            /// "showLookupList" is camel case. Copy each value exactly.
            /// </summary>
            public const string kShowLoading = "showloading"; // //title, message, confirmbutton [,cancelbutton]
            public const string kHideDialog = "hidedialog"; // //hides displayed dialogs
            public const string kToggleMenu = "togglemenu"; // //show / hide app side menu
            public const string kRequestMenuBadge = "requestMenuItemBadge"; //menuIdentifier
            public const string kRequestUpdateBadges = "requestUpdateBadges";
            public const string kUpdateMenuBadge = "updateMenuItemBadge"; //newBadge,menuIdentifier
            /// <summary>
            /// The trailing note gives the payload shape: a menu object mapping each identifier to
            /// its badge string.
            /// </summary>
            public const string kUpdateMenuBadges = "updateMenuItemBadges"; //menu:{identifier:badgeString},...
            public const string kShowLookupList = "showLookupList";
            public const string ShowErrorNotifier = "showErrorNotifier";
        }

        //! Capability
        /// <summary>
        /// Defines the constants the the capability cateogry
        /// </summary>
        public class Capability
        {
            public const string GetSupportedFunctions = "getSupportedFunctions";
        }
        #endregion//Category
    }
}
