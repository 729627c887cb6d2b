using System;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;

using DorleNex.Shared.Resources;

namespace DorleNex.Shared.Api
{
    public class StandardFunctions
    {


        /// <summary>
        /// Built on the first read of AvailableCategories and then returned unchanged on each later
        /// read.
        /// </summary>
        static AMFunctionCategoryCollection mAvailableCategories;
        public static AMFunctionCategoryCollection AvailableCategories
        {
            get
            {
                if (mAvailableCategories == null)
                {
                    // Nine categories are registered here; a new category needs its own Register
                    // call in this list to appear in the collection.
                    mAvailableCategories = new AMFunctionCategoryCollection();
                    mAvailableCategories.Register<Categories.ApiDirect>();
                    mAvailableCategories.Register<Categories.Authorisation>();
                    mAvailableCategories.Register<Categories.Capability>();
                    mAvailableCategories.Register<Categories.Comms>();
                    mAvailableCategories.Register<Categories.FileOperations>();
                    mAvailableCategories.Register<Categories.Imaging>();
                    mAvailableCategories.Register<Categories.Mapping>();
                    mAvailableCategories.Register<Categories.Navigation>();
                    mAvailableCategories.Register<Categories.UI>();
                }

                return mAvailableCategories;
            }
        }

        /// <summary>
        /// Only apiVersion depends on the argument; for version 2.1 its code reads
        /// DorleNex.Native.apiVersion = '2.1';.
        /// </summary>
        public static AMAPIPropertyCollection StandardProperties(Version apiVersion)
        {
            return new AMAPIPropertyCollection()
            {
                new AMAPIProperty("isHarness") { Code = "DorleNex.Native.isHarness = false;", Description = "Provided to determine if the web app is running in the harness", ReturnType = "boolean" },
                new AMAPIProperty("apiVersion") { Code = $"DorleNex.Native.apiVersion = '{apiVersion.ToString()}';", Description = "Provided to return the version number of the mobile API", ReturnType = "string" },
                new AMAPIProperty("harnessVersion") { Code = "DorleNex.Native.harnessVersion = '0.0.0.0';", Description = "Provided to return the version number of the Harness application", ReturnType = "string" },
                new AMAPIProperty("isMenuVisible") { Code = "DorleNex.Native.isMenuVisible = false;", Description = "Provided to return the current state of the side menu", ReturnType = "boolean" }
            };
        }

        #region JSFunctions
        /// <summary>
        /// A new collection is built on every read, loading the script text from resources each
        /// time.
        /// </summary>
        public static AMAPIFunctionCollection StandardMethods
        {
            get
            {
                AMAPIFunctionCollection lAllFunctions = new AMAPIFunctionCollection();

                AMAPIFunction lVersionsCompatible = new AMAPIFunction()
                {
                    Name = "harnessIsCompatible",
                    Description = "Checks to see if the harness is a compatible version",
                    Code = ResourceLoader.JavascriptAsString("harnessIsCompatible.js"),
                    ReturnType = "boolean"
                };

                lAllFunctions.Add(lVersionsCompatible);
                return lAllFunctions;
            }
        }

        /// <summary>
        /// Follows the same pattern as StandardMethods: each read builds a fresh collection with
        /// the two helper scripts loaded from resources.
        /// </summary>
        public static AMAPIFunctionCollection HelperFunctions
        {
            get
            {
                AMAPIFunctionCollection lAllFunctions = new AMAPIFunctionCollection();

                AMAPIFunction lCompareVerions = new AMAPIFunction()
                {
                    Name = "compareVersions",
                    Description = "Compare Version Numbers",
                    Code = ResourceLoader.JavascriptAsString("compareVersions.js")
                };

                lAllFunctions.Add(lCompareVerions);

                AMAPIFunction lSerializeObject = new AMAPIFunction()
                {
                    Name = "serializeObject",
                    Description = "serialise an object",
                    Code = ResourceLoader.JavascriptAsString("serializeObject.js"),
                };

                lAllFunctions.Add(lSerializeObject);
                return lAllFunctions;
            }
        }

        #endregion

        public class Javascript
        {
            /// <summary>
            /// Overwrites the false default written by StandardProperties, marking the page as
            /// running in the harness.
            /// </summary>
            public static string EnableHarness()
            {
                return "DorleNex.Native.isHarness = true;";
            }

            /// <summary>
            /// Only MenuVisibility.Open gives true; every other value writes false.
            /// </summary>
            public static string UpdateMenuState(MenuVisibility state)
            {
                string lValue = (state == MenuVisibility.Open ? "true" : "false");
                return $"DorleNex.Native.isMenuVisible = {lValue};";
            }

            public static string UpdateHarnessVersion(Version harnessVersion)
            {
                return $"DorleNex.Native.harnessVersion = '{harnessVersion.ToString()}';";
            }

            /// <summary>
            /// Calls a global setStatus function on the page rather than a DorleNex.Native member.
            /// </summary>
            public static string SetStatus(string status)
            {
                return $"setStatus('{status}');";
            }

            public static string SetImageVisibility(bool isVisible)
            {
                string lValue = (isVisible ? "true" : "false");
                return $"setImageVisible({lValue});";
            }

            /// <summary>
            /// The lookup is wrapped in a function that is called at once, so the script evaluates
            /// to the navigateTo reference itself.
            /// </summary>
            public static string CheckIsHarness()
            {
                return @"function f(){ return DorleNex.Native.Navigation.Overrideable.navigateTo; } f();";
            }

            /// <summary>
            /// Arguments are placed in order between single quotes; NavigateTo("page.html", "12",
            /// "1") produces navigateTo('page.html','12','1').
            /// </summary>
            public static string NavigateTo(string targetUrl, string functionID, string instance)
            {
                return $"DorleNex.Native.Navigation.Overrideable.navigateTo('{targetUrl}','{functionID}','{instance}');";
            }

            public static string GoBack()
            {
                return @"DorleNex.Native.Navigation.Overrideable.goBack()";
            }

            public static string OnResume()
            {
                return @"DorleNex.Native.APIDirect.Overrideable.onResume()";
            }
        }
    }
}
