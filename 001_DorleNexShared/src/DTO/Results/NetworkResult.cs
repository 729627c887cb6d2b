/*
 * A success flag and message, with the message starting as an empty string rather than null.
 */
namespace DorleNex.Shared.DTO.Results
{
    public class NetworkResult
    {
        #region Public Constructors
        public NetworkResult()
        {
            Message = string.Empty;
        }
        #endregion

        #region Public Properties
        public bool Success;
        public string Message;
        #endregion
    }
}
