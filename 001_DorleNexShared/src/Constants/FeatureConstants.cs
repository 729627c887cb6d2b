/*
 * Holds feature identifiers: a plain settings key, an id for the files feature, and section ids
 * nested under Sections.
 */
using System;

namespace DorleNex.Shared.Constants
{
    /// <summary>
    /// Workspace feature constants.
    /// </summary>
    public class FeatureConstants
    {
        public const String kSettingForm = "settings";
        public const String kFiles = "44fe1e00-fad9-493a-92c6-a49a63b03d45";

        public class Sections
        {
            public const String kApiDemo = "adbad923-6663-4978-98be-66a06b451634";
            public const String kSettings = "4ae3c8a9-509c-4f0d-90a7-49159b406429";
        }
    }
}
