/*
 * Declares a provider with one operation that clears cookies.
 */
namespace DorleNex.Shared.Providers
{
	public interface ICookieProvider
	{
		void ClearCookies();
	}
}
