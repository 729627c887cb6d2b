/*
 * Holds parallel lists of labels and integer values plus a current value, and turns them into an
 * observable list of lookup items with the current one flagged.
 */
namespace DorleNex.Shared.DTO.Core
{
    using System.Collections.Generic;

    public class LookupData
    {
        public LookupData() { }

        public string Title { get; set; }

        public List<string> Labels { get; set; }

        public List<int> Values { get; set; }

        public int Value { get; set; }

        public LookupItemCollection ToLookupItemCollection()
        {
            var items = new LookupItemCollection();
            foreach(var value in Values)
            {
                var newItem = new LookupItem() { Value = value, };
                // items.Count equals the index of the value being read, so Labels must be at least
                // as long as Values; e.g. Values [5,10] with Labels [a,b] gives 5→a and 10→b.
                newItem.Label = this.Labels[items.Count];
                // Every item equal to Value is flagged, so duplicate values are all marked
                // current; if none match, none is.
                newItem.IsCurrent = (newItem.Value == this.Value);
                items.Add(newItem);
            }

            return items;
        }
    }

    public class LookupItem
    {
        public LookupItem() { }

        public int Value { get; set; }

        public string Label { get; set; }

        public bool IsCurrent { get; set; }
    }

    public class LookupItemCollection : System.Collections.ObjectModel.ObservableCollection<LookupItem>
    {
    }
}
