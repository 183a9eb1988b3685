// Stand-in for Prism.Events (Prism.Core): PubSubEvent<T>, an event that hands each published payload
// to its subscribers.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public partial class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Subscribes an action delivered on the publisher's thread; the token it gives unsubscribes
        /// it, as Prism's does.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscribers)
            {
                _subscribers.Remove(action);
                foreach (var token in new List<SubscriptionToken>(_tokens.Keys))
                {
                    if (_tokens[token] == action)
                    {
                        _tokens.Remove(token);
                        break;
                    }
                }
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers)
            {
                subscribers = _subscribers.ToArray();
            }
            foreach (var subscriber in subscribers)
            {
                subscriber(payload);
            }
        }
    }
}
