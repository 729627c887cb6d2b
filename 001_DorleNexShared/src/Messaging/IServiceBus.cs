/*
 * Declares an event bus. Handlers are registered as objects or as event-ID actions taking a sender
 * and argument array. Events are posted as objects or bare IDs, and events can be cleared by ID.
 */
using System;

namespace DorleNex.Shared.Messaging
{
	public interface IServiceBus
	{
		void Clear(string EventID);
		void DeRegister(ServiceBusEventHandler EventHandler);
		void PostEvent(ServiceBusEvent Event);
		void PostEvent(string EventId);
		void Register(ServiceBusEventHandler EventHandler);
		void Register(string EventId, Action<object, object[]> Action);
	}
}
