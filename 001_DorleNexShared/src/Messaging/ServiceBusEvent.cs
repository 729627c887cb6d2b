namespace DorleNex.Shared.Messaging
{
    public class ServiceBusEvent
    {
        public string EventId { get; set; }
        public object Sender { get; set; }
        public object[] Data { get; set; }

        public ServiceBusEvent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBusEvent"/> class.
        /// </summary>
        /// <param name="Sender">Sender.</param>
        /// <param name="EventID">Event identifier.</param>
        /// <param name="Data">Data.</param>
        public ServiceBusEvent(object Sender, string EventID, object[] Data)
        {
            // Prepare params
            this.Sender = Sender;
            this.EventId = EventID;
            this.Data = Data;
        }
    }
}
