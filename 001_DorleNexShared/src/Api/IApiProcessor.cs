/*
 * Declares one call taking a call name and handler, returning a bool.
 */
using DorleNex.Shared.DTO.Interfaces;

namespace DorleNex.Shared.Api
{
    public interface IApiProcessor
    {
        bool CheckAndHandleRequest(IAMFFunctionDelegate handler, string apiCall);
    }
}
