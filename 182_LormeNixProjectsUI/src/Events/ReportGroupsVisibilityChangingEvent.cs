/*
 * Prism event carrying a pending change to report group visibility.
 */
using LormeNix.Foundation.UI.Events;
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ReportGroupsVisibilityChangingEvent : PubSubEvent<ReportGroupsVisibilityChangingEventArgs>
    {
    }
}
