/*
 * Prism event naming a structure and the model removed from it.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class StructureRemovedModelEvent : PubSubEvent<StructureRemovedModelEventArgs>
    {
    }
}
