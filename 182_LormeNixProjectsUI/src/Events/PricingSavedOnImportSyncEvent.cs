/*
 * Prism event signalling that pricing was saved during an import sync.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class PricingSavedOnImportSyncEvent : PubSubEvent<PricingSavedOnImportSyncEventArgs> { }
}
