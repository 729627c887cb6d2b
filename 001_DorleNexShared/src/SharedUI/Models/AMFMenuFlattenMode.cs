/*
 * Defines flattening modes None (0) and Standard (1).
 */
namespace DorleNex.Shared.SharedUI.Models
{
	public enum AMFMenuFlattenMode
	{
		None, Standard
	}
}
