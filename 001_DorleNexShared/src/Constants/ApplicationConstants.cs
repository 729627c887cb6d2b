/*
 * Holds the application's display names and the ids of three known applications, each of which is
 * also paired with its display name.
 */
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Constants
{
    /// <summary>
    /// Workspace constants.
    /// </summary>
    public class ApplicationConstants
    {
        public const String ApplicationName = "Workspace Mobile";
        public const String ApplicationFullName = "Access Workspace Mobile";

        public const String kFocalPoint = "121152ae-f689-4f77-a9ec-d0aa21b12dea";
        public const String kDimenstions = "a8a24e4a-fc6b-41c0-8a98-2c155f51ac9d";
        public const String kSelectHR = "6a206558-19ef-48b7-9c3d-ba4359313945";

        /// <summary>
        /// Builds a new list on every read, so a caller can change the returned list without
        /// affecting later reads. Each entry pairs one of the k constants above with its display
        /// name.
        /// </summary>
        public static List<KeyValuePair<String, String>> Applications
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>(kFocalPoint, "FocalPoint"),
                    new KeyValuePair<string, string>(kDimenstions, "Dimensions"),
                    new KeyValuePair<string, string>(kSelectHR, "Select HR")
                };
            }
        }
    }
}
