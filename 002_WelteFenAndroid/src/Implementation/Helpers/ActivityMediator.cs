/*
 * Relays string messages from one activity to subscribers through a single event; Send does
 * nothing when there are no subscribers, and Clear drops every handler.
 */
namespace WelteFen.Implementation.Helpers
{
    public class ActivityMediator
    {
        public delegate void MessageReceivedEventHandler(string message);

        public event MessageReceivedEventHandler ActivityMessageReceived;

        public void Send(string response)
        {
            ActivityMessageReceived?.Invoke(response);
        }

        public void Clear()
        {
            ActivityMessageReceived = null;
        }
    }
}
