/*
 * Prism event that carries a docking Arrangement to subscribers through the event aggregator.
 */
using Prism.Events;

namespace LormeNix.Dashboard.UI.Events;

public class ArrangeDashboardEvent : PubSubEvent<LormeNix.Dashboard.UI.Docking.Arrangement>
{
}
