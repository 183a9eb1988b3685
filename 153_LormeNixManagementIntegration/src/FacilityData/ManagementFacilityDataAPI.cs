/*
 * Provides facility-level lookups and one update for the management application, fetching each
 * manager object from the ManagerBCMapper singleton at the point of use. Cutting schemes are
 * passed straight through. Company profiles are filtered by the requested type and flattened into
 * CompanyProfileData, and customers also carry an accounting system id read from their block
 * relation to the facility. Saving sends those ids back in one call, as id pairs for the facility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.ManagementApp.Interfaces.FacilityData;

namespace LormeNix.Management.Integration.FacilityData
{
    public class ManagementFacilityDataAPI : BaseManagementAPI, IManagementFacilityDataAPI
    {
        public ManagementFacilityDataAPI() : base(false)
        {
        }

        public IEnumerable<CuttingSchemeInfo> GetCuttingSchemes(Guid facilityId)
        {
            return ManagerBCMapper.Instance
                .GetManagerBC<CuttingSchemeManagerBC, CuttingScheme>()
                .GetAvailableCuttingSchemes(facilityId);
        }

        public IEnumerable<CompanyProfileData> GetActiveCompanyProfiles(Guid facilityId, 
            CompanyProfileType companyProfileType)
        {
            var companyProfilesList = new List<CompanyProfileData>();
            // Loaded once before the loop because the customer branch needs it for every
            // block-relation lookup.
            var facility = ManagerBCMapper.Instance
                .GetManagerBC<FacilityManagerBC, Facility>()
                .Get(facilityId);
            var companyProfiles = ManagerBCMapper.Instance
                .GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()
                .GetActiveCompaniesAtOrganization(facilityId);

            // Maps the requested type onto the selection-list type that profiles are tagged with.
            // Any CompanyProfileType other than Customer or Supplier stays Undefined, so the
            // method returns an empty list without filtering.
            var companyTypeToSelect = ApplicationSelectionListItemType.Undefined;
            switch (companyProfileType)
            {
                case CompanyProfileType.Customer :
                    companyTypeToSelect = ApplicationSelectionListItemType.Customer;
                    break;
                case CompanyProfileType.Supplier:
                    companyTypeToSelect = ApplicationSelectionListItemType.Supplier;
                    break;
            }

            if (companyTypeToSelect != ApplicationSelectionListItemType.Undefined)
            {
                var companyProfileBlockRelationManagerBC =
                    ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC,
                        CompanyProfileBlockRelation>();
                // A profile is kept if any one of its Types matches, so a profile tagged as both
                // customer and supplier appears in either request.
                foreach (var companyProfile in companyProfiles.Where(cp => cp.Types.Any(t => t.ApplicationSelectionListItemType == companyTypeToSelect)))
                {
                    var accountingSystemId = "";
                    
                    // Only customers need the per-facility accounting id, so suppliers skip the
                    // block-relation lookup and keep the initial empty value.
                    if (companyProfileType == CompanyProfileType.Customer)
                    {
                        accountingSystemId = companyProfileBlockRelationManagerBC.GetCompanyProfileBlockRelation(companyProfile, facility)
                            .CompanyProfileBlockDetails.AccountingSystemId;
                    }
                    
                    companyProfilesList.Add(new CompanyProfileData()
                        {Id = companyProfile.Id, Name = companyProfile.Name, 
                        CompanyId = companyProfile.CompanyId, AccountingSystemId = accountingSystemId});
                }
            }

            return companyProfilesList;
        }

        public void SaveCompanyProfileAccountSystemIDs(Guid facilityId,
            IEnumerable<CompanyProfileData> companyProfiles)
        {
            // A null collection means nothing to save, and no update call is made. An empty
            // collection still reaches the update, as an empty list.
            if (companyProfiles == null)
            {
                return;
            }

            // Each profile is reduced to its Id and AccountingSystemId, and other fields such as
            // Name are dropped. Duplicate ids are passed on as separate pairs.
            List<Tuple<Guid, string>> companyProfileSystemIds = new List<Tuple<Guid, string>>();

            foreach (CompanyProfileData companyProfile in companyProfiles)
            {
                companyProfileSystemIds.Add(new Tuple<Guid, string>(companyProfile.Id, companyProfile.AccountingSystemId));
            }
            
            ManagerBCMapper.Instance
                .GetManagerBC<CompanyProfileBlockDetailsManagerBC, CompanyProfileBlockDetails>()
                .UpdateCompanyProfileAccountSystemIDs(facilityId, companyProfileSystemIds);
        }
    }
}
