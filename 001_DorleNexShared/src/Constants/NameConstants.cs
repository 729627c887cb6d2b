/*
 * Holds display names for two option choices, nested under OptionNames. The outer constructor does
 * nothing.
 */
using System;

namespace DorleNex.Shared.Constants
{
    public class NameConstants
    {
        public NameConstants()
        {
        }

        public class OptionNames
        {
            public const String kGroupModeName = "Feature Group";
            public const String kApplicationModeName = "Application";
        }
    }
}
