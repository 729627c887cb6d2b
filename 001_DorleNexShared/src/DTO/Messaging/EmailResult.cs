/*
 * Reports whether sending succeeded and gives an accompanying message.
 */
namespace DorleNex.Shared.DTO.Messaging
{
    public class EmailResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
