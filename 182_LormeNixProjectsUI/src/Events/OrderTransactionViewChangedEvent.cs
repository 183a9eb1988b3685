/*
 * Prism event signalling that the order transaction view changed, with no data.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class OrderTransactionViewChangedEvent: PubSubEvent<OrderTransactionViewChangedEventArgs>
    {
    }
}
