using System;
using System.Collections.Generic;
using System.Linq;
using DorleNex.Shared.Messaging.Collections;

namespace DorleNex.Shared.Messaging
{
    /// <summary>
    /// Provides abstraction for inter module communication
    /// </summary>
    public class ServiceBus : IServiceBus
    {
        /// <summary>
        /// Allocated lazily by EventHandlers, so code in this class goes through the property
        /// rather than this field and never sees it null.
        /// </summary>
        ServiceBusEventHandlerCollection m_EventHandlers;

        /// <summary>
        /// Gets the event handlers list. This method ensures the collection is allocated
        /// </summary>
        /// <value>The event handlers.</value>
        ServiceBusEventHandlerCollection EventHandlers
        {
            get
            {
                // If the list has not been initialized then initialise
                if (m_EventHandlers == null)
                {
                    m_EventHandlers = new ServiceBusEventHandlerCollection();
                }
                return m_EventHandlers;
            }
        }

        /// <summary>
        /// Registers an event handler for the specific event Id
        /// </summary>
        /// <param name="EventHandler">Event handler.</param>
        public void Register(ServiceBusEventHandler EventHandler)
        {
            // If the event handler not already registered
            // Do this to prevent double registration

            if (!EventHandlers.Contains(EventHandler))
            {
                EventHandlers.Add(EventHandler);
            }
        }

        public void Register(string EventId, Action<object, object[]> Action)
        {
            // Delegate equality compares both method and target, so the same method on the same
            // instance, registered again for the same id, is skipped here.
            if (EventHandlers.Any(h => h.EventId == EventId && h.EventAction == Action))
                return;

            ServiceBusEventHandler Handler = new ServiceBusEventHandler
            {
                EventId = EventId,
                EventAction = Action
            };

            // The handler built above is a new instance, so the check above is what keeps this
            // overload from adding duplicates.
            Register(Handler);
        }

        /// <summary>
        /// Des the register event handler.
        /// </summary>
        /// <param name="EventHandler">Event handler.</param>
        public void DeRegister(ServiceBusEventHandler EventHandler)
        {
            // If the event handler is in the list then remove it
            if (EventHandlers.Contains(EventHandler))
            {
                EventHandlers.Remove(EventHandler);
            }
        }

        /// <summary>
        /// Post a ServiceBusEvent.
        /// </summary>
        public void PostEvent(ServiceBusEvent Event)
        {
            // Get all the handlers for the event requested
            ServiceBusEventHandler[] Handlers = EventHandlers.HandlersForEvent(Event.EventId);

            // Loop through them and execute the required Actions
            foreach (ServiceBusEventHandler Handler in Handlers)
            {
                // Handlers registered without an action stay in the collection but are skipped
                // when an event is posted.
                if (null != Handler.EventAction)
                {
                    // Handlers run one after another on the posting thread. An exception from one
                    // stops the rest and reaches the caller of PostEvent.
                    Handler.EventAction(Event.Sender, Event.Data);
                }
            }
        }

        public void PostEvent(string EventId)
        {
            // Only the id is set, so Sender and Data reach handlers as ServiceBusEvent leaves them
            // by default.
            var Event = new ServiceBusEvent
            {
                EventId = EventId
            };

            // Post the event
            PostEvent(Event);
        }

        /// <summary>
        /// Clear all the events with a specific id
        /// </summary>
        /// <param name="EventID">Event identifier.</param>
        public void Clear(string EventID)
        {
            // Get all the handlers for the event requested
            ServiceBusEventHandler[] Handlers = EventHandlers.HandlersForEvent(EventID);

            // Loop through them
            foreach (ServiceBusEventHandler Handler in Handlers)
            {
                // If the event handler is in the list then remove it
                EventHandlers.Remove(Handler);
            }
        }
    }
}
