/*
 * Defines event names as string identifiers, grouped by area in the nested classes Options, Menu,
 * Core and File. The values are opaque ids that must match exactly wherever an event is raised and
 * handled. Changing one of them breaks any code that still uses the old string.
 */
using System;

namespace DorleNex.Shared.Constants
{
    /// <summary>
    /// Workspace event names.
    /// </summary>
    public class Events
    {
        public Events()
        {
        }

        /// <summary>
        /// The nested classes only group constants, which are referenced as
        /// Events.Options.kSettingsUpdated and so on. The Events constructor does nothing.
        /// </summary>
        public class Options
        {
            public const String kMenuGroupingModechanged = "9244e512-fcc3-4cb7-8950-3865ca2a6514";
            public const String kSettingsUpdated = "13b345fc-d7f7-473a-b7b5-764511d46b49-2e8a-4aba-bec6-0202391c1502";
            public const String kShowVerboseErrorsChanged = "9e72ac3d-f0a4-4f72-957c-8c3251bf2751";
        }

        public class Menu
        {
            public const String kItemExpanderClicked = "f19a9842-86e0-4061-b045-f26fe4ab4d35";
        }

        public class Core
        {
            public const String kLookupItemSelected = "b3e69482-2e8a-4aba-bec6-0202391c1502";
            public const String kDeviceResumed = "c23f652c-9a65-4e3e-9361-3edde24ac286";
            public const String LookupItemSelectionFinished = "fe1e0281-f127-42b8-bf1e-ccbc33c3ba2b";
        }

        public class File
        {
            public const String kFileSystemChanged = "b12a8f6b-892a-46a7-83f7-13754ad5bc3e";
            public const String FileSelected = "524f942f-3760-4e4b-9c6f-0e8291f0b95a";
            public const String FileSelectionFinished = "2c76479d-5a9c-4801-9108-5fd434d9618f";
        }
    }
}
