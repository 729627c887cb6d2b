/*
 * Returns the outcome of re-authentication.
 */
namespace DorleNex.Shared.DTO.Responses
{        
    public class ReauthenticationResponse
    {
        public bool Success { get; set; }
        public string Ticket { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so the success flag and ticket are both set when
        /// the object is created.
        /// </summary>
        public ReauthenticationResponse(bool success, string ticket)
        {
            Success = success;
            Ticket = ticket;
        }
    }
}
