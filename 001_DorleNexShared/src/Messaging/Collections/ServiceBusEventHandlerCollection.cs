/*
 * A collection of bus event handlers that can be narrowed to the callable handlers registered for
 * one event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DorleNex.Shared.Messaging.Collections
{
    public class ServiceBusEventHandlerCollection : Collection<ServiceBusEventHandler>
    {
        /// <summary>
        /// Handlerses for event.
        /// </summary>
        /// <returns>The for event.</returns>
        /// <param name="EventId">Event identifier.</param>
        public ServiceBusEventHandler[] HandlersForEvent(string EventId)
        {
            // Event ids match regardless of case, and handlers without an action are dropped, so
            // every result can be invoked directly.
            return Items.Where((item) => item.EventId.ToLower().Equals(EventId.ToLower()))
                .Where((item) => item.EventAction != null).ToArray();
        }
    }
}
