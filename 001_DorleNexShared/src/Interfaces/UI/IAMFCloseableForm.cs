/*
 * Declares a form whose settable OnClose action can be assigned by callers.
 */
using System;

namespace DorleNex.Shared.Interfaces.UI
{
	public interface IAMFCloseableForm
	{
		Action OnClose { get; set; }
	}
}
