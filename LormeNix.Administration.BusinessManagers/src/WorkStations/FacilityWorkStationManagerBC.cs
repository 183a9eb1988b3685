using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The manager controller of a facility's work stations (the work stations it uses, with their
    /// cost schemes and whether each is in use).
    /// </summary>
    public class FacilityWorkStationManagerBC : RootEntityManagerBC<FacilityWorkStation, FacilityWorkStationManagerBC>
    {
        protected override bool Realize(FacilityWorkStation entity)
        {
            return true;
        }

        /// <summary>
        /// The ids and names of the facility's work stations, by name. By default only the active
        /// stations that the facility has in use, other than the system-defined one; the flags
        /// widen that: a leading blank entry (<paramref name="includeNone"/>), inactive stations,
        /// stations the facility no longer uses (<paramref name="forStructure"/>: a structure may
        /// still name one), the system-defined station; <paramref name="assemblyOnly"/> keeps only
        /// the assembly stations.
        /// </summary>
        public IEnumerable<IdValuePair> GetFacilityWorkStationIdAndNames(Guid facilityId, bool includeNone = true, bool includeInactive = false, bool forStructure = false,
            bool includeSystemDefined = false, bool assemblyOnly = false)
        {
            var workStationManagerBC = ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>();
            var result = new List<IdValuePair>();
            foreach (FacilityWorkStation facilityWorkStation in GetAllItems(typeof(Facility), facilityId).OfType<FacilityWorkStation>())
            {
                WorkStation workStation = workStationManagerBC.Get(facilityWorkStation.WorkStationID);
                if (workStation != null
                    && (includeInactive || workStation.IsActive)
                    && (forStructure || facilityWorkStation.InUse)
                    && (includeSystemDefined || !workStation.IsSystemDefined)
                    && (!assemblyOnly || workStation.IsAssembly)
                    && result.All(pair => pair.Id != workStation.Id))
                {
                    result.Add(new IdValuePair(workStation.Id, workStation.Name));
                }
            }

            result.Sort((first, second) => string.Compare(first.Value, second.Value, StringComparison.CurrentCultureIgnoreCase));
            if (includeNone)
            {
                result.Insert(0, new IdValuePair(Guid.Empty, string.Empty));
            }

            return result;
        }
    }
}
