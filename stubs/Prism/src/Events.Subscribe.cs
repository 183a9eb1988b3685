// Stand-in for Prism.Events (Prism.Core): PubSubEvent<T>.Subscribe with a thread option alone, which
// keeps no strong reference in Prism; the stand-in keeps every subscriber until Unsubscribe.
using System;

namespace Prism.Events
{
    public partial class PubSubEvent<TPayload>
    {
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }
    }
}
