/*
 * Lists menu item kinds; Content and Title are aliases of View (0) and Section (2).
 */
namespace DorleNex.Shared.Models
{
	public enum AMFMenuItemType { View, Action, Section, Blank, Option, Subtitle, Content = View, Title = Section }
}
