/*
 * Pairs a success flag with a message, both supplied at construction. There is no parameterless
 * constructor, and a null message is kept as given.
 */
namespace DorleNex.Shared.DTO.Results
{
    public class StatusResult
    {
        #region Public Constructors
        public StatusResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }
        #endregion

        #region Public Properties
        public bool Success { get; set; }
        public string Message { get; set; }
        #endregion
    }
}
