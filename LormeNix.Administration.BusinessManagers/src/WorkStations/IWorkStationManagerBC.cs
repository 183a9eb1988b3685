using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The work stations' manager, as the admin screens (part 135) are handed it.
    /// </summary>
    public interface IWorkStationManagerBC : IRootEntityManagerBC<WorkStation>
    {
        List<WorkStation> GetAllWorkStations();

        WorkStation GetSystemDefinedDummyWorkStation();

        IEnumerable<BrokenRule> CheckWorkStationInUse(WorkStation workStation);
    }
}
