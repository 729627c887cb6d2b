/*
 * A header item typed Section; Flatten creates one per section, titled with that section's label.
 */
using DorleNex.Shared.Models;
using DorleNex.Shared.Logging;

namespace DorleNex.Shared.UI
{
    public class AMFMenuSectionItem : AMFMenuItem
	{
        public AMFMenuSectionItem(ILogProvider log) : base(log)
		{
			ItemType = AMFMenuItemType.Section;	
		}
        
        public AMFMenuSectionItem (ILogProvider log, string title) : this (log)
        {
            Title = title;
        }
    }
}
