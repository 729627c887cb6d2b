/*
 * A collection of icon requests with a duplicate check by key.
 */
using System.Collections.ObjectModel;

namespace DorleNex.Shared.Resources.Data.Collections
{
    public class IconRequestCollection : Collection<IconRequest>
    {
        public bool ContainsRequest(IconRequest Data)
        {
            foreach (IconRequest item in Items)
            {
                // Keys match regardless of case, and the color set is ignored.
                if (item.IconKey.ToLower().Equals(Data.IconKey.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
