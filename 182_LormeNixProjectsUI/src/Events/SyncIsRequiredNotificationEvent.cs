/*
 * Prism event notifying that a structure requires a sync.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class SyncIsRequiredNotificationEvent : PubSubEvent<SyncIsRequiredNotificationEventArgs>
    {
    }
}
