/*
 * Declares a menu-item history list with add and clear operations.
 */
using DorleNex.Shared.UI;
using System.Collections.Generic;

namespace DorleNex.Shared.Providers
{
	public interface IHistoryProvider
	{
		List<AMFMenuItem> History { get; }
		void Add(AMFMenuItem Item);
		void Clear();
	}
}
