/*
 * Defines resetHistory, an overridable function with no parameters and no Action, which resets the
 * web app's browser history. BuildCall returns its fixed JavaScript call text.
 */
using DorleNex.Shared.Api.Logic;
using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;
using System;

namespace DorleNex.Shared.Api.Functions.Navigation
{
    public class ResetHistory : AMFunctionDefinition
    {
        public ResetHistory()
        {
            JSName = "resetHistory";
            Description = "Will reset the browser history in the web app";
            FunctionType = JSName.ToLower();
            IsOverridable = true;
        }

        public ResetHistory(string Category):this()
        {
            this.Category = Category;
        }

        /// <summary>
        /// The function declares no parameters, so the call text takes no arguments and is always
        /// the same string.
        /// </summary>
        public static string BuildCall()
        {
            return "resetHistory()";
        }
    }
}
