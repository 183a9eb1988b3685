/*
 * Prism event naming a structure whose tract master status changed.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public class TractMasterStatusChangedEvent : PubSubEvent<TractMasterStatusChangedEventArgs> { }
}
