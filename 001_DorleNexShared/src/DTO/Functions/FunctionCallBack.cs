using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Providers;

namespace DorleNex.Shared.DTO.Functions
{
    /// <summary>
    /// The code run when the web page calls a function.
    /// </summary>
    public delegate void FunctionCallBack(IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection requestParams);
}
