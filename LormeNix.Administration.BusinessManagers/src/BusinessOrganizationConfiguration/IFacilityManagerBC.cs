using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The facilities' manager, as the production integration service (part 150) is handed it.
    /// </summary>
    public interface IFacilityManagerBC
    {
        /// <summary>
        /// The facilities that are active.
        /// </summary>
        List<Facility> GetActiveFacilities(bool includeDependentEntities);
    }
}
