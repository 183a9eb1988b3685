/*
 * Prism event carrying seal groups whose status changed, scoped to a shell.
 */
using LormeNix.Foundation.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class SealsStatusChangedEvent : PubSubEvent<SealsStatusChangedEventArgs>
    {
    }
}
