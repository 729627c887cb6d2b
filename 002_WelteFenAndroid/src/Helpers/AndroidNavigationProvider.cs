/*
 * Android subclass of the shared NavigationProvider that adds nothing, so all its behavior comes
 * from the base class.
 */
using DorleNex.Shared.Providers;
using DorleNex.Shared.Helpers;

using WelteFen.Implementation.Dependencies;

using DorleNex.Shared.Interfaces.UI;

namespace WelteFen.Helpers
{
    public class AndroidNavigationProvider : NavigationProvider
    {
        public AndroidNavigationProvider()
        {
        }
    }

}
