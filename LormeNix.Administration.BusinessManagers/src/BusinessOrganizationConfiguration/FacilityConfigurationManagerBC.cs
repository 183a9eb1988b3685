using System;
using System.Collections.Generic;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of facility configurations.
    /// </summary>
    public class FacilityConfigurationManagerBC : RootEntityManagerBC<FacilityConfiguration, FacilityConfigurationManagerBC>, IFacilityConfigurationManagerBC
    {
        protected override bool Realize(FacilityConfiguration entity)
        {
            return true;
        }

        /// <summary>
        /// The configurations of one facility, read from the database.
        /// </summary>
        public IList<FacilityConfiguration> GetFacilityConfigurationsByFacilityId(Guid facilityId)
        {
            return ((FacilityConfigurationDAC)DAC).GetFacilityConfigurationsByFacilityId(facilityId);
        }
    }
}
