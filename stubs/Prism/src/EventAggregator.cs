// Stand-in for Prism.Events' event aggregator (Prism.Core): one event instance per event type, and
// subscriptions by token, delivered on the publishing thread, the UI thread (the synchronization
// context the aggregator was made on) or a pool thread.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread,
    }

    /// <summary>Identifies one subscription, to end it with Unsubscribe or by disposing it.</summary>
    public sealed class SubscriptionToken : IDisposable
    {
        private Action<SubscriptionToken> _unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            _unsubscribe?.Invoke(this);
            _unsubscribe = null;
        }
    }

    public abstract class EventBase
    {
        /// <summary>The UI thread's context, handed on by the aggregator that made the event.</summary>
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        /// <summary>Gives the one instance of the event type, making it on first use.</summary>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _uiContext };
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public partial class PubSubEvent<TPayload>
    {
        private readonly Dictionary<SubscriptionToken, Action<TPayload>> _tokens = new Dictionary<SubscriptionToken, Action<TPayload>>();

        /// <summary>
        /// Subscribes an action delivered on the thread the option names. The stand-in always keeps
        /// the subscriber alive until Unsubscribe.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            Action<TPayload> delivery;
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    var context = SynchronizationContext
                        ?? throw new InvalidOperationException("To use the UIThread option, the event aggregator must be made on the UI thread.");
                    delivery = payload => context.Post(_ => action(payload), null);
                    break;
                case ThreadOption.BackgroundThread:
                    delivery = payload => Task.Run(() => action(payload));
                    break;
                default:
                    delivery = action;
                    break;
            }
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscribers)
            {
                _tokens.Add(token, delivery);
                _subscribers.Add(delivery);
            }
            return token;
        }

        /// <summary>As the three-argument form, delivering only the payloads the filter accepts.</summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            if (filter == null) throw new ArgumentNullException(nameof(filter));
            return Subscribe(payload => { if (filter(payload)) action(payload); }, threadOption, keepSubscriberReferenceAlive);
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscribers)
            {
                if (token != null && _tokens.TryGetValue(token, out var delivery))
                {
                    _tokens.Remove(token);
                    _subscribers.Remove(delivery);
                }
            }
        }
    }
}
