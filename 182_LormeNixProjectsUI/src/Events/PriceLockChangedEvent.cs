/*
 * Prism event announcing a price lock change on a set of entities.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class PriceLockChangedEvent : PubSubEvent<PriceLockChangedEventArgs>
    {
    }
}
