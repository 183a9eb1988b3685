/*
 * Prism event announcing a new sort type for the project tree.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectTreeSortTypeChangedEvent : PubSubEvent<ProjectTreeSortTypeChangedEventArgs>
    {
    }
}
