/*
 * Converts objects to integers by parsing each one's text and silently skips any that fail, so
 * {"1", "x", 3, null} gives [1, 3]. Result positions may not match input positions.
 */
using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Extensions
{
    public static class ListExtensions
    {
        public static List<int> ConvertToIntList(this List<object> Items)
        {
            List<int> Result = new List<int>();
            foreach(Object Item in Items)
            {
                try
                {
                    Result.Add(Item.ToInt());
                }
                catch { }
            }
            return Result;
        }
    }
}
