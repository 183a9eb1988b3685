using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking
{
    /// <summary>
    /// The shifts' manager, as the manual production tracking screen (part 182) is handed it.
    /// </summary>
    public interface IShiftManagerBC
    {
        Shift Get(Guid id = default(Guid), long? databaseId = null);

        List<Tuple<Guid, long>> GetShiftIdsByProductionDate(DateTime productionDate, Guid facilityId);
    }
}
