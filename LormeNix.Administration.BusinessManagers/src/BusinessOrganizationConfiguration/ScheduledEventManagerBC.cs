using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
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
    }
}
