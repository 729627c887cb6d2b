using DorleNex.Shared.DTO.Interfaces;

namespace DorleNex.Shared.Api
{
    public interface IApiProcessor
    {
        void HandleFunctionRequest(IAMFFunctionDelegate handler, string apiCall);
        bool CheckAndHandleRequest(IAMFFunctionDelegate handler, string apiCall);
    }
}
