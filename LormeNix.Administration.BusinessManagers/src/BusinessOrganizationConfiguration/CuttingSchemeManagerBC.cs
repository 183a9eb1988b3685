using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel.Implementation;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of a facility's cutting schemes, as the management facility data API
    /// (part 153) reads them.
    /// </summary>
    public class CuttingSchemeManagerBC : ChildEntityManagerBC<CuttingScheme, CuttingSchemeManagerBC>
    {
        protected override bool Realize(CuttingScheme entity)
        {
            return true;
        }

        /// <summary>
        /// The cutting schemes (id and sort file name) the facility offers, as the database lists
        /// them; none for an unknown facility.
        /// </summary>
        public IEnumerable<CuttingSchemeInfo> GetAvailableCuttingSchemes(Guid facilityId)
        {
            return new CuttingSchemeDAC().GetAvailableCuttingSchemes(facilityId);
        }
    }
}
