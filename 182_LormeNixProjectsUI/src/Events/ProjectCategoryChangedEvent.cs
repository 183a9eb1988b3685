/*
 * Prism event carrying the project's new category.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectCategoryChangedEvent : PubSubEvent<ProjectCategoryChangedEventArgs>
    {
    }
}
