/*
 * Prism event announcing that a structure was synced with its model.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class StructureSyncedWithModelEvent : PubSubEvent<StructureSyncedWithModelEventArgs>
    {

    }
}
