using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.DataAccess.ProductionManualTracking;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking
{
    /// <summary>
    /// The manager controller of a facility's production shifts.
    /// </summary>
    public class ShiftManagerBC : RootEntityManagerBC<Shift, ShiftManagerBC>, IShiftManagerBC
    {
        protected override bool Realize(Shift entity)
        {
            return true;
        }

        /// <summary>
        /// The ids (and database ids) of the facility's shifts in effect on the production date
        /// (part 117's DAC).
        /// </summary>
        public List<Tuple<Guid, long>> GetShiftIdsByProductionDate(DateTime productionDate, Guid facilityId)
        {
            return ((ShiftDAC)DAC).GetShiftsByEffectiveDate(productionDate, facilityId);
        }
    }
}
