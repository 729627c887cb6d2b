using DorleNex.Shared.DTO.Results;

namespace DorleNex.Shared.DTO.Interfaces
{
    /// <summary>
    /// Receives the result of a function the web page called, to answer the page.
    /// </summary>
    public interface IAMFFunctionDelegate
    {
        /// <summary>
        /// Receives the outcome, success or error, of the function the page called.
        /// </summary>
        void DidCompleteFunction(ActionResult result);
    }
}
