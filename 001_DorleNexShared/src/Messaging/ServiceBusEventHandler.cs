using System;

namespace DorleNex.Shared.Messaging
{
    public class ServiceBusEventHandler
    {
        public string EventId { get; set; }
        public Action<object, object[]> EventAction { get; set; }

        public ServiceBusEventHandler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceBusEventHandler"/> class.
        /// </summary>
        /// <param name="EventId">Event identifier.</param>
        /// <param name="Action">Action.</param>
        public ServiceBusEventHandler(string EventId, Action<object, object[]> Action)
        {
            this.EventId = EventId;
            this.EventAction = Action;
        }
    }
}
