/*
 * Collects user-facing text as constants. Error, permission and connection messages sit at the top
 * level, dialog titles are under Titles, and prompts are under Labels. Keeping the strings here
 * lets every caller share one wording for each message.
 */
using System;

namespace DorleNex.Shared.Constants
{
    /// <summary>
    /// Workspace message constants.
    /// </summary>
    public class Messages
    {
        public const String kDefaultNetworkFailureMessage = "An unknown connection error occured";
        public const String kProcessingErrorMessage = "An error occured whilst processing a network fault";
        public const String kNoAccessProvided = "You have not been setup to enable mobile access";
        public const String kNoInternetConnection = "Please connect to the Internet.";

        public const String kAuthenticationServiceIsUnavailable = "Authentication Service is currently unavailable, please try again later.";
        public const String kYourAccountIsNotACloudAccount = "Your account is not associated with any aCloud organisation, please contact Access support.";

        public const String kYouHaveBeenSignedOutBecauseofSecurityPolicy = "You have been signed out automatically due to a change in your password or security settings. Please sign in again.";

        public const String ProblemOccuredWhileSigningIn = "A problem occured while signing in. Please check your connection and try again.";
        public const String TroubleSigningYouIn = "Sorry, we had some trouble signing you in. Please try again.";

        public const String NoInternetConnectDevice = "No internet connection could be detected. Please connect the device to a network and try again.";
        public const String ErrorUpdatingBadges = "There was an error updating your badges. Please try again.";
        public const String PhotoLibraryPermissionRequired = "In order to use this feature, you must grant Access Workspace permission to Photos.";
        public const String CameraPermissionsRequired = "You must allow Access Workspace Camera permissions to use this feature";

        public class Titles
        {
            /// <summary>
            /// Titles are kept apart from message bodies, so a caller can combine any title
            /// constant with any message constant.
            /// </summary>
            public const String kConnectionError = "Connection Warning";
            public const String kServerError = "Connection Warning";
            public const String kConfirmation = "Confirmation Required";
            public const String kLoginError = "Login Error";
            public const String kAccountAlert = "Account Alert";
            public const String kAuthenticationError = "Authentication Error";
            public const String kNetworkError = "Network Error";
            public const String ConnectionIssue = "Connection issue";
            public const String SignInFailure = "Sign-in failed";
            public const String RefreshIssue = "Refresh Issue";
            public const String PermissionRequired = "Permission Required";
        }

        public class Labels
        {
            /// <summary>
            /// Labels holds prompt text, here the confirmation question asked before signing out.
            /// </summary>
            public const String kLogoutConfirm = "Are you sure you want to sign out?";
        }
    }
}
