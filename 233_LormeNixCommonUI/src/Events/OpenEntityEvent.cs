/*
 * Prism pub-sub event that carries an OpenEntityEventArgs request to its subscribers.
 */
using Prism.Events;

namespace LormeNix.Common.UI.Events
{
    public sealed class OpenEntityEvent : PubSubEvent<OpenEntityEventArgs>
    {
    }
}
