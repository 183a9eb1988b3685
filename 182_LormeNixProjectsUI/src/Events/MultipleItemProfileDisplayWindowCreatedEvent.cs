/*
 * Prism event signalling that the multiple-item profile display window was created.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class MultipleItemProfileDisplayWindowCreatedEvent : PubSubEvent<MultipleItemProfileDisplayWindowCreatedEventArgs>
    {
    }
}
