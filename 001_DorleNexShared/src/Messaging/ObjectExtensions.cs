namespace DorleNex.Shared.Messaging
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Create a new bus event from an existing object
        /// </summary>
        /// <param name="Sender"></param>
        public static ServiceBusEvent CreateEvent(this object Sender, string EventId, object[] Data)
        {
            return new ServiceBusEvent
            {
                Sender = Sender,
                EventId = EventId,
                Data = Data
            };


        }
    }
}
