using DorleNex.Shared.DTO.Functions;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Interfaces;

namespace DorleNex.Shared.Providers
{
    
    public abstract class MappingProvider : IAMFProvider
    {
        #region Function Handlers

        internal static void HandleShowDirections(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            
        }

        internal static void HandleShowMap(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            
        }

        internal static async void HandleGeocodeLocation(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection parameters)
        {
            
        }

        #endregion
    }
}
