/*
 * Declares a single operation that turns any object into a string.
 */
using DorleNex.Shared.UI;

namespace DorleNex.Shared.ViewModels.Menu
{
	public interface IObjectDumper
	{
		string WriteToString(object objectToDump);
	}
}
