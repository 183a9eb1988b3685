using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of scheduled events.
    /// </summary>
    public partial class ScheduledEventManagerBC : RootEntityManagerBC<ScheduledEvent, ScheduledEventManagerBC>, IScheduledEventManagerBC
    {
        protected override bool Realize(ScheduledEvent entity)
        {
            return true;
        }

        /// <summary>
        /// Reads the event's action (what a clear event clears, the report scheme a report event
        /// runs) by the event's database id; an event not yet stored keeps the one it was made with.
        /// </summary>
        public void RealizeScheduledEvent(ScheduledEvent scheduledEvent)
        {
            if (!scheduledEvent.DatabaseId.HasValue)
            {
                return;
            }

            var dac = (ScheduledEventDAC)DAC;
            long id = scheduledEvent.DatabaseId.Value;
            switch (scheduledEvent.EventType)
            {
                case EventType.ClearValues:
                    scheduledEvent.ActionConfiguration = dac.GetClearTrackingPointAction(id);
                    break;
                case EventType.Report:
                    scheduledEvent.ActionConfiguration = dac.GetReportAction(id);
                    break;
            }
        }
    }
}
