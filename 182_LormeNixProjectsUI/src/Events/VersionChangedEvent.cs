/*
 * Prism event announcing a version change on an order transaction.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class VersionChangedEvent : PubSubEvent<VersionChangedEventArgs>
    {
    }
}
