/*
 * Prism event carrying an order transaction and a parent id for imported items.
 */
using LormeNix.Foundation.UI.Events;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ItemsImportedEvent : PubSubEvent<ItemsImportedEventArgs>
    {
    }
}
