/*
 * Prism event carrying the id of a model whose availability changed.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ModelAvailabilityChangedEvent : PubSubEvent<ModelAvailabilityChangedEventArgs>
    {
    }
}
