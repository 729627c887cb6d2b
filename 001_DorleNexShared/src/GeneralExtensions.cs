/*
 * Extension helpers: one wraps Convert.ToBase64String, the other joins strings with commas and no
 * trailing comma, so ["a","b","c"] becomes "a,b,c" and an empty list gives an empty string.
 */
using System.Collections.Generic;

public static class GeneralExtensions
{
    public static string ToBase64String(this byte[] Data)
    {
        return System.Convert.ToBase64String(Data);
    }

    public static string ToCommaSeparatedString(this List<string> Items)
    {
        string result = string.Empty;
        int index = 0;

        foreach (var item in Items)
        {
            result += item;

            if (index != Items.Count - 1)
            {
                result += ",";
            }

            index++;
        }

        return result;
    }
}
