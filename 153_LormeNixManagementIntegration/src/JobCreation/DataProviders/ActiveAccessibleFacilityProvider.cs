/*
 * Builds the list of facilities a job can be created in. It asks the business organization
 * configuration service for the operating company's facilities, passing true as the second
 * argument. It keeps only those that are Active and carry the Truss product flag.
 * GetProjectFacility then checks a chosen facility against that filtered list and falls back to
 * the list's first entry. The operating company comes from the injected operating company
 * provider, so each call to GetActiveActiveFacilities first resolves the company and then queries
 * the service.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
// IBusinessOrganizationConfigurationService (GetFacilities) is held by 135, LormeNix.Admin.UI.Services.
using LormeNix.Admin.UI.Services;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class ActiveAccessibleFacilityProvider : IActiveAccessibleFacilityDataProvider
    {
        #region Private Fieids

        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly IOperatingCompanyDataProvider _operatingCompanyProvider;

        #endregion

        public ActiveAccessibleFacilityProvider(IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, IOperatingCompanyDataProvider operatingCompanyProvider)
        {
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _operatingCompanyProvider = operatingCompanyProvider;
        }

        public List<Facility> GetActiveAccessibleFacilities()
        {
            List<Facility> accessibleFacilities = new List<Facility>();
            var allAccessibleFacilities = _businessOrganizationConfigurationService.GetFacilities(_operatingCompanyProvider.GetOperatingCompany(), true);

            foreach (var facility in allAccessibleFacilities)
            {
                // HasFlag means a facility whose ProductType combines Truss with other flags still
                // qualifies; a facility without the Truss bit is dropped even if it is active.
                if (facility.Active == ActiveStatus.Active && facility.ProductType.HasFlag(FacilityTypes.Truss))
                {
                    accessibleFacilities.Add(facility);
                }
            }

            return accessibleFacilities;
        }

        public Facility GetProjectFacility(IEnumerable<Facility> activeAccessibleFacilities, Facility projectFacility)
        {
            // Contains uses Facility's equality against the supplied list, so a null or unlisted
            // projectFacility is replaced by the first accessible facility; when the list is
            // empty, FirstOrDefault yields null.
            if (!activeAccessibleFacilities.Contains(projectFacility))
            {
                projectFacility = activeAccessibleFacilities.FirstOrDefault();
            }
            return projectFacility;
        }
    }
}
