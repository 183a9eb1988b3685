using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The manager controller of work station capacities.
    /// </summary>
    public class WorkStationCapacityManagerBC : ChildEntityManagerBC<WorkStationCapacity, WorkStationCapacityManagerBC>
    {
        protected override bool Realize(WorkStationCapacity entity)
        {
            return true;
        }
    }
}
