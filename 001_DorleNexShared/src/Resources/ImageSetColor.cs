/*
 * Defines two color sets, Gray (0) and White (1).
 */
namespace DorleNex.Shared.Resources
{
	public enum ImageSetColor
	{
		Gray,
		White
	}
}
