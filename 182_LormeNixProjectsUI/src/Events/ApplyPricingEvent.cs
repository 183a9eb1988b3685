/*
 * Prism event whose subscribers receive ApplyPricingEventArgs naming the entity to price.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ApplyPricingEvent : PubSubEvent<ApplyPricingEventArgs>
    {
    }
}
