/*
 * Prism event carrying the suppression type to lift when a group is created.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class UnsuppressGroupWhenGroupCreatedEvent : PubSubEvent<UnsuppressGroupWhenGroupCreatedEventArgs>
    {
    }
}
