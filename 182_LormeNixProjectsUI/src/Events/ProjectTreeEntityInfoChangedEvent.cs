/*
 * Prism event describing changes to entities shown in the project tree.
 */
using LormeNix.Foundation.UI.Events;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectTreeEntityInfoChangedEvent : PubSubEvent<ProjectTreeEntityInfoChangedEventArgs>
    {

    }
}
