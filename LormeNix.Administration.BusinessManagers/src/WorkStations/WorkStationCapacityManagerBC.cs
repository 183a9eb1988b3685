using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.DataAccess.WorkStations;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The manager controller of work station capacities.
    /// </summary>
    public class WorkStationCapacityManagerBC : ChildEntityManagerBC<WorkStationCapacity, WorkStationCapacityManagerBC>, IWorkStationCapacityManagerBC
    {
        protected override bool Realize(WorkStationCapacity entity)
        {
            return true;
        }

        /// <summary>
        /// Loads the facility calendar's stored capacities of the period (part 083's DAC) into it,
        /// and a copy of each into the cached calendar where one is given (the state the edits are
        /// compared with); a capacity already held (same id, or same work station and day) stays.
        /// </summary>
        public void GetWorkStationCapacitiesForTimePeriod(FacilityCalendar facilityCalendar, FacilityCalendar cachedFacilityCalendar, DateTime startDate, DateTime endDate)
        {
            if (facilityCalendar == null)
            {
                return;
            }

            IList<WorkStationCapacity> stored = ((WorkStationCapacityDAC)DAC).GetWorkStationCapacitiesForTimePeriod(facilityCalendar.Id, startDate, endDate);
            AddMissing(facilityCalendar, stored, false);
            if (cachedFacilityCalendar != null && !ReferenceEquals(cachedFacilityCalendar, facilityCalendar))
            {
                AddMissing(cachedFacilityCalendar, stored, true);
            }
        }

        private static void AddMissing(FacilityCalendar facilityCalendar, IEnumerable<WorkStationCapacity> stored, bool copy)
        {
            foreach (WorkStationCapacity capacity in stored)
            {
                if (!facilityCalendar.WorkStationCapacities.Any(held => held.Id == capacity.Id
                    || (held.WorkStationId == capacity.WorkStationId && held.CapacityDate.Date == capacity.CapacityDate.Date)))
                {
                    facilityCalendar.WorkStationCapacities.Add(copy ? (WorkStationCapacity)capacity.Clone() : capacity);
                }
            }
        }
    }
}
