/*
 * Keeps one handler list per event type: Subscribe appends, UnSubscribe drops one matching entry,
 * and Notify calls the listed handlers in subscription order.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Kernel;

namespace Zaltanix.Messaging
{
    /// <summary>
    /// The one bus behind IMessageBus and IMessageBusGlobalSubscriber: an event reaches the handlers
    /// subscribed to its type.
    /// </summary>
    public class MessageBus : IMessageBusGlobalSubscriber
    {
        public abstract class MessageBusEvent : IMessageBusEvent
        {
        }

        /// <summary>
        /// Duplicates are kept, so a handler subscribed twice runs twice.
        /// </summary>
        private readonly Dictionary<Type, List<Action<IMessageBusEvent>>> _handlers = new Dictionary<Type, List<Action<IMessageBusEvent>>>();

        public void Subscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            if (!_handlers.TryGetValue(typeof(T), out handlers))
                _handlers[typeof(T)] = handlers = new List<Action<IMessageBusEvent>>();
            handlers.Add(handler);
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handler) where T : IMessageBusEvent
        {
            List<Action<IMessageBusEvent>> handlers;
            // Nothing happens for a type that was never subscribed.
            if (_handlers.TryGetValue(typeof(T), out handlers))
                handlers.Remove(handler);
        }

        /// <summary>
        /// Handlers may subscribe or unsubscribe while the event is delivered.
        /// </summary>
        public void Notify<T>(T busEvent) where T : IMessageBusEvent
        {
            // Handlers are found by the event's runtime type, so subscribers of a base type miss
            // derived events; a null event uses T.
            Type type = busEvent == null ? typeof(T) : busEvent.GetType();
            List<Action<IMessageBusEvent>> handlers;
            // Because the list is copied first, a handler removed mid-delivery still gets this
            // event, and one added waits for the next.
            if (_handlers.TryGetValue(type, out handlers))
                foreach (Action<IMessageBusEvent> handler in handlers.ToArray())
                    handler(busEvent);
        }
    }
}
