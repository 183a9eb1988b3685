using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The servicing periods' contract, as the projects shell (part 182) registers it and the
    /// scheduling screens (part 183) are handed it.
    /// </summary>
    public interface IServicingPeriodManagerBC
    {
    }

    /// <summary>
    /// The manager controller of work stations' servicing periods.
    /// </summary>
    public class ServicingPeriodManagerBC : RootEntityManagerBC<ServicingPeriod, ServicingPeriodManagerBC>, IServicingPeriodManagerBC
    {
        protected override bool Realize(ServicingPeriod entity)
        {
            return true;
        }
    }
}
