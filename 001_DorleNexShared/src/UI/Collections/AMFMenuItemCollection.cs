/*
 * A collection of menu items that supports lookup by identity ignoring case, search by item type,
 * and filtering by exact runtime class.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace DorleNex.Shared.UI.Collections
{
	public class AMFMenuItemCollection : Collection<AMFMenuItem>
	{
		public override string ToString() 
		{
			var items = this.Items.Select((item) =>
			{
				return item.ToString();
			});
			// Items are joined with a comma on its own line; for example, two items give
			// "[a\r\n,\r\nb]" inside the outer label.
			var result = "[" + string.Join("\r\n,\r\n", items.ToArray()) + "]";

			return $"\r\n[AMFMenuItemCollection: Items=\r\n{result}\r\n]\r\n";
		}

		public AMFMenuItem this[string key]
		{
			get
			{

				foreach (AMFMenuItem item in this.Items)
				{
					// Returns the first item whose Identity equals the key ignoring case, or null
					// if none matches.
					if (item.Identity.ToLower().Equals(key.ToLower()))
					{
						return item;
					}
				}
				return null;
			}
		}

		public int IndexOfFirstItem(Models.AMFMenuItemType itemType)
		{
			foreach (AMFMenuItem item in this)
			{
				if (item.ItemType == itemType)
				{
					// Returns the index of the first item with that type, or -1 when no item has
					// it.
					return this.IndexOf(item);
				}
			}

			return -1;
		}

		public AMFMenuItemCollection GetItems<T>()
		{
			AMFMenuItemCollection result = new AMFMenuItemCollection();
			foreach (AMFMenuItem item in Items)
			{
				// Matches the exact type only, so items of a subclass of T are left out.
				if (item.GetType().Equals(typeof(T)))
				{
					result.Add(item);
				}
			}
			return result;
		}

		public List<T> GetItemList<T>() where T : AMFMenuItem
		{
			var result = new List<T>();
			foreach (AMFMenuItem item in Items)
			{
				if (item.GetType().Equals(typeof(T)))
				{
					result.Add((T)item);
				}
			}
			return result;
		}
	}
}
