using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The suppliers an organization may use (the supplier group screens of part 182 list them).
    /// </summary>
    public partial class CompanyProfileManagerBC
    {
        /// <summary>
        /// The active companies of the supplier type whose relation to the organization's company
        /// block (the nearest one up its parents) is active, by id and name, in name order; none
        /// where there is no organization or no such block.
        /// </summary>
        public List<IdValuePair> GetActiveSuppliersAtOrganization(IOrganization organization)
        {
            var suppliers = new List<IdValuePair>();
            IConfigurationBlock block = organization == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(organization);
            if (block == null)
            {
                return suppliers;
            }

            var relationManagerBC = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>();
            foreach (CompanyProfileBlockRelation relation in relationManagerBC.GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<CompanyProfileBlockRelation>().Where(relation => relation.IsActive))
            {
                CompanyProfile company = relation.CompanyProfile ?? Get(relation.CompanyProfileId);
                if (company != null && company.IsActive && company.Types.Any(type => type.Id == SystemSelectionListItemIds.Supplier)
                    && suppliers.All(supplier => supplier.Id != company.Id))
                {
                    suppliers.Add(new IdValuePair(company.Id, company.Name));
                }
            }

            return suppliers.OrderBy(supplier => supplier.Value).ToList();
        }
    }
}
