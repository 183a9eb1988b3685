using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The companies a facility works with (the management facility data API, part 153, lists them).
    /// </summary>
    public partial class CompanyProfileManagerBC
    {
        /// <summary>
        /// The active companies, of every type, whose relation to the facility's company block (the
        /// nearest one up its parents) is active, in name order; none where the facility is unknown
        /// or has no such block.
        /// </summary>
        public IEnumerable<CompanyProfile> GetActiveCompaniesAtOrganization(Guid organizationId)
        {
            var companies = new List<CompanyProfile>();
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(organizationId);
            IConfigurationBlock block = facility == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(facility);
            if (block == null)
            {
                return companies;
            }

            var relationManagerBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            foreach (CompanyProfileBlockRelation relation in relationManagerBC.GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<CompanyProfileBlockRelation>().Where(relation => relation.IsActive))
            {
                CompanyProfile company = relation.CompanyProfile ?? Get(relation.CompanyProfileId);
                if (company != null && company.IsActive && companies.All(known => known.Id != company.Id))
                {
                    companies.Add(company);
                }
            }

            return companies.OrderBy(company => company.Name).ToList();
        }
    }
}
