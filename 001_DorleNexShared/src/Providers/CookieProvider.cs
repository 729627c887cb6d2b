/*
 * Base class for platform providers that clear the stored cookies.
 */
namespace DorleNex.Shared.Providers
{
    public abstract class CookieProvider : ICookieProvider
    {
        public abstract void ClearCookies();

    }
}
