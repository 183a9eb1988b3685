using System;
using Prism.Events;

namespace LormeNix.Common.UI.Utility
{
    /// <summary>
    /// Provides extension methods to the <see cref="PubSubEvent{TPayload}"/>.
    /// </summary>
    public static class PubSubEventExtensions
    {
        /// <summary>
        /// Subscribes delegate action with a filter to allow conditional execution of the event handler
        /// using specified dispatched type. The <see cref="PubSubEvent{TPayload}"/> holds the references
        /// using WeakReference.
        /// </summary>
        /// <typeparam name="TPayload">Data type of the argument to be passed to event handler.</typeparam>
        /// <param name="event">The PubSubEvent</param>
        /// <param name="action">Action to execute when an event is published 
        /// that passes the specified filter.</param>
        /// <param name="threadOption">
        /// ThreadOption determines which thread event handler is invoked.</param>
        /// <param name="filter">A predicate for filtering the event being published</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies this request 
        /// and can be used to <see cref="PubSubEvent{TPayload}.Unsubscribe"/> from the 
        /// <see cref="PubSubEvent{TPayload}"/>.</returns>
        public static SubscriptionToken Subscribe<TPayload>(this PubSubEvent<TPayload> @event, 
            Action<TPayload> action,
            ThreadOption threadOption, Predicate<TPayload> filter)
        {
            // A null event throws ArgumentNullException before any subscription is made.
            if (@event == null)
                throw new ArgumentNullException("@event");

            // Passing false means the event keeps only a weak reference to the action. The
            // subscriber must stay referenced elsewhere, or the handler stops being called once it
            // is collected.
            return @event.Subscribe(action, threadOption, false, filter);
        }

        /// <summary>
        /// Subscribes delegate action with a filter to allow conditional execution of the event handler.
        /// The <see cref="PubSubEvent{TPayload}"/> holds the references using WeakReference.
        /// </summary>
        /// <typeparam name="TPayload">Data type of the argument to be passed to event handler.</typeparam>
        /// <param name="event">The PubSubEvent</param>
        /// <param name="action">Action to execute when an event is published 
        /// that passes the specified filter.</param>
        /// <param name="filter">A predicate for filtering the event being published</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies this request 
        /// and can be used to <see cref="PubSubEvent{TPayload}.Unsubscribe"/> from the 
        /// <see cref="PubSubEvent{TPayload}"/>.</returns>
        public static SubscriptionToken Subscribe<TPayload>(this PubSubEvent<TPayload> @event,
            Action<TPayload> action,
            Predicate<TPayload> filter)
        {
            // Handlers run on the publishing thread. A null event is rejected by the overload this
            // call forwards to.
            return @event.Subscribe(action, ThreadOption.PublisherThread, filter);
        }
    }
}
