/*
 * Prism event naming a structure whose link status changed.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class StructureLinkStatusChangedEvent : PubSubEvent<StructureLinkStatusChangedEventArgs> { }
}
