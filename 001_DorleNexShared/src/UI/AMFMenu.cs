/*
 * Defines two menu item kinds. The instance item carries instance, URL and application identifiers
 * that the container's indexer, searches and badge updates match against. The generic view item
 * stores its Content as a typed T.
 */
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Logging;
using DorleNex.Shared.DTO.Information;
using DorleNex.Shared.Models;
using DorleNex.Shared.UI.Collections;

namespace DorleNex.Shared.UI
{
	public class AMFMenuInstanceContentItem : AMFMenuItem
	{
		public string InstanceID{get;set;}
		public string Url{get;set;}
		public string ApplicationID{get;set;}

        public AMFMenuInstanceContentItem(ILogProvider log) : base(log)
		{
            
		}

        
    }

	public class AMFContentMenuItem<T> : AMFMenuContentItem where T : new()
	{
		public T TypedContent
		{
			// Throws if Content was later set, through the base property, to something that is not
			// a T.
			get{ return (T)Content; }
			set{ Content = value; }
		}
        
        public AMFContentMenuItem (ILogProvider log) : base(log)
        {
            ItemType = AMFMenuItemType.View;
            // The new() constraint lets this constructor seed Content with a default T, so
            // TypedContent starts non-null for reference types.
            Content = new T();
        }

        public AMFContentMenuItem(ILogProvider log, T data) : base(log)
        {
            ItemType = AMFMenuItemType.View;
            Content = data;
        }
    }
}
