/*
 * Prism event announcing pricing changes for one or more entities.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class PricingChangedEvent : PubSubEvent<PricingChangedEventArgs>
    {
    }
}
