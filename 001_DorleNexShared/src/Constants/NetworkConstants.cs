/*
 * Holds status texts for the connection steps of logging in, registering the device and updating
 * configuration, plus a completion status.
 */
using System;

namespace DorleNex.Shared.Constants
{
    /// <summary>
    /// Workspace network & status constants.
    /// </summary>
    public class NetworkConstants
    {
        public const String kStatusLoggingIn = "Logging in";
        public const String kStatusRegisteringDevice = "Registering Device";
        public const String kStatusUpdateSettings = "Updating configuration";
        public const String kStatusComplete = "Complete";
    }
}
