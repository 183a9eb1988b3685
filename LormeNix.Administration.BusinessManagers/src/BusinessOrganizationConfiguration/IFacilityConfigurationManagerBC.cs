using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager of facility configurations, as the admin screens' services (part 135) are handed it.
    /// </summary>
    public interface IFacilityConfigurationManagerBC : IRootEntityManagerBC<FacilityConfiguration>
    {
        IList<FacilityConfiguration> GetFacilityConfigurationsByFacilityId(Guid facilityId);
    }
}
