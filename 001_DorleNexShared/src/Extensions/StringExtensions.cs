using System;

namespace DorleNex.Shared.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// As users can store javascript "undefined", we need to test against this
        /// </summary>
        /// <param name="str"></param>
        /// <param name="DefaultString"></param>
        /// <returns></returns>
        public static string JavascriptDefinedOrDefault(this string str, string DefaultString)
        {
            if (string.IsNullOrWhiteSpace(str)) return DefaultString;
            // The check ignores case, so "Undefined" also maps to the default. Surrounding
            // whitespace is not trimmed, so " undefined " is returned as is.
            if (str.ToLower().Equals("undefined")) return DefaultString;
            return str;
        }
    }
}
