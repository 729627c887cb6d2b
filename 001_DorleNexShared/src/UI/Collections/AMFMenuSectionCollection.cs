/*
 * A collection of menu sections, looked up by an item they contain or by identity ignoring case.
 * MergeSection folds an incoming section into an existing one with the same identity.
 */
using System;
using System.Collections.ObjectModel;
using DorleNex.Shared.Models;
using System.Linq;

namespace DorleNex.Shared.UI.Collections
{
	public class AMFMenuSectionCollection : Collection<AMFMenuSection>
	{
		public override string ToString()
		{
			var items = this.Items.Select((section) =>
			{
				return section.ToString();
			});
			var result = string.Join("\r\n,\r\n", items);

			return $"[AMFMenuSectionCollection: Items={result}]";
		}


		public AMFMenuSection this[AMFMenuItem item]
		{
			get
			{
				foreach (AMFMenuSection section in this.Items)
				{
					// Returns the first section whose Contains accepts the item, or null.
					if (section.Contains(item))
					{
						return section;
					}
				}
				return null;
			}
		}

		public AMFMenuSection this[string key]
		{
			get
			{
				foreach (AMFMenuSection section in this.Items)
				{
					if (section.Identity.ToLower().Equals(key.ToLower()))
					{
						return section;
					}
				}
				return null;
			}
		}

		public void MergeSection(AMFMenuSection data)
		{
			AMFMenuSection section = this[data.Identity];;
			// An existing match keeps its own label and gets data's items appended, with no check
			// for duplicates. For example, merging "Main" into a section with identity "main"
			// appends to that section.
			if (section != null)
			{
				foreach (AMFMenuItem item in data.MenuItems)
				{
					section.MenuItems.Add(item);
				}
			}
			else
			{
				// A new section copies the identity, label and item references, so data itself is
				// never stored in the collection.
				AMFMenuSection newSection = new AMFMenuSection()
				{
					Identity = data.Identity,
					Label = data.Label
				};

				foreach(AMFMenuItem item in data.MenuItems)
				{
					newSection.MenuItems.Add(item);
				}

				Items.Add(newSection);
			}
		}
	}
}
