using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of facilities.
    /// </summary>
    public class FacilityManagerBC : RootEntityManagerBC<Facility, FacilityManagerBC>
    {
        protected override bool Realize(Facility entity)
        {
            return true;
        }

        /// <summary>
        /// The logged-in user's home facility, read from the database; null where he has none.
        /// </summary>
        public Facility GetHomeFacility()
        {
            Guid homeFacilityId = CommonApplicationModel.HomeFacilityId;
            return homeFacilityId == Guid.Empty ? null : Get(homeFacilityId);
        }
    }
}
