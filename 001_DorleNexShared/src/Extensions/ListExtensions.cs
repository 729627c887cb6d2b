using System;
using System.Collections.Generic;

namespace DorleNex.Shared.Extensions
{
    public static class ListExtensions
    {
        public static List<int> ConvertToIntList(this List<object> List)
        {
            List<int> Temp = new List<int>();
            foreach(Object Item in List)
            {
                try
                {
                    Temp.Add(Item.ToInt());
                }
                catch { }
            }
            return Temp;
        }
    }
}
