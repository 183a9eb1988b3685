using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The manager controller of scheduling units.
    /// </summary>
    public class SchedulingUnitManagerBC : ChildEntityManagerBC<SchedulingUnit, SchedulingUnitManagerBC>
    {
        protected override bool Realize(SchedulingUnit entity)
        {
            return true;
        }
    }
}
