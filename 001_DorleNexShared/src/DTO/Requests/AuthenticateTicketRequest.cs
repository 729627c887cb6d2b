/*
 * Carries the single ticket string used to authenticate.
 */
namespace DorleNex.Shared.DTO.Requests
{    
    public class AuthenticateTicketRequest
    {        
        public string Ticket { get; set; }
    }
}
