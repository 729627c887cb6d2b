/*
 * Carries the message text of a network fault.
 */
namespace DorleNex.Shared.DTO.Network
{    
    public class NetworkFault
    {
        public string Message { get; set; }
    }
}
