/*
 * Prism pub-sub event that delivers OrganizationChangedEventArgs to every subscriber.
 */
using Prism.Events;

namespace LormeNix.Common.UI.Events
{
    public sealed class OrganizationChangedEvent : PubSubEvent<OrganizationChangedEventArgs>
    {
    }
}
