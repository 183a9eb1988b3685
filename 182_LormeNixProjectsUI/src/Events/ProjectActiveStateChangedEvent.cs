/*
 * Prism event reporting a change in the project's active state.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectActiveStateChangedEvent : PubSubEvent<ProjectActiveStateChangedEventArgs>
    {
    }
}
