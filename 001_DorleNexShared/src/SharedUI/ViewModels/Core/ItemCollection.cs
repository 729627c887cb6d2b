using System.Collections.ObjectModel;
using DorleNex.Shared.UI;

namespace DorleNex.Shared.SharedUI.ViewModels.Core
{
    /// <summary>
    /// A type-safe collection of <see cref="AMFMenuItem"/> objects
    /// </summary>
    public class ItemCollection : ObservableCollection<AMFMenuItem>
    {
        /// <summary>
        /// Each item is preceded by a line break and followed by a blank line. An empty collection
        /// returns an empty string.
        /// </summary>
        public override string ToString()
        {
            // Setup result
            string result = string.Empty;

            // Cycle through collection
            foreach (AMFMenuItem item in this.Items)
            {
                // Add item text to result
                result += string.Format("\r\n{0}\r\n\r\n", item.ToString());
            }

            //Return result
            return result;
        }
    }


}
