/*
 * Android subclass of the shared MappingProvider that adds nothing, so all its behavior comes from
 * the base class.
 */
using WelteFen.Implementation.Dependencies;
using DorleNex.Shared.Helpers;
using DorleNex.Shared.DTO.UI;
using DorleNex.Shared.Providers;

namespace WelteFen.Helpers
{
    public class AndroidMappingProvider : MappingProvider
    {
        public AndroidMappingProvider()
        {
        }
    }

}
