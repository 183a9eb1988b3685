using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager of scheduled events, as the admin screens' services (part 135) are handed it.
    /// </summary>
    public interface IScheduledEventManagerBC : IRootEntityManagerBC<ScheduledEvent>
    {
    }
}
