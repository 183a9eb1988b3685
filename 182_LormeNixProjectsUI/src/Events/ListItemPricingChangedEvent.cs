/*
 * Prism event with a plain EventArgs payload, so subscribers get no data beyond the signal.
 */
using System;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ListItemPricingChangedEvent : PubSubEvent<EventArgs>
    {
    }
}
