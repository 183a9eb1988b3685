using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessLogic.WorkStations;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The manager controller of work stations.
    /// </summary>
    public class WorkStationManagerBC : RootEntityManagerBC<WorkStation, WorkStationManagerBC>, IWorkStationManagerBC
    {
        protected override bool Realize(WorkStation entity)
        {
            return true;
        }

        /// <summary>
        /// Every work station, read from the database.
        /// </summary>
        public List<WorkStation> GetAllWorkStations()
        {
            return GetAllItems().Cast<WorkStation>().ToList();
        }

        /// <summary>
        /// The system-defined work station (the one every facility calendar holds); null where
        /// there is none.
        /// </summary>
        public WorkStation GetSystemDefinedDummyWorkStation()
        {
            return GetAllWorkStations().FirstOrDefault(workStation => workStation.IsSystemDefined);
        }

        /// <summary>
        /// The rules broken by removing the work station (where it is in use), from the database.
        /// </summary>
        public IEnumerable<BrokenRule> CheckWorkStationInUse(WorkStation workStation)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<BrokenRule>, WorkStation>(
                WorkStationBC.CustomFunction.CheckWorkstationInUse, workStation.Id);
        }
    }
}
