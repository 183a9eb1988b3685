using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Whether a facility tracks structures with a job restrictor tracking point (one that, once
    /// completed, restricts the structure), as the order transaction overview (part 182) asks before
    /// it sets up its structure list.
    /// </summary>
    public partial class TrackingPointDefinitionManagerBC
    {
        /// <summary>
        /// True where the facility has an active tracking point at the structure level whose
        /// definition is active and a job restrictor; false for an unknown facility.
        /// </summary>
        public bool HasAnyStructureRestrictorTrackingPoints(Guid facilityId)
        {
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
            if (facility == null || facility.TrackingPointFacilities == null)
            {
                return false;
            }

            var restrictorDefinitionIds = GetTrackingPointDefinitionsForLevel(BusinessObjectType.Structure)
                .Where(definition => definition != null && definition.IsActive && definition.IsJobRestrictor)
                .Select(definition => definition.Id)
                .ToList();

            return facility.TrackingPointFacilities
                .Any(tpf => tpf != null && tpf.IsActive && restrictorDefinitionIds.Contains(tpf.TrackingPointDefinitionId));
        }
    }
}
