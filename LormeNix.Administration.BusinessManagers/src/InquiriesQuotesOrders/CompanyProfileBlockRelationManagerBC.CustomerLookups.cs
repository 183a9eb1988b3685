using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The look-ups of a company's block relation the projects screens (part 182) make for a
    /// customer: by the organization (a facility) whose company block holds the relation, and the
    /// customer's sales person.
    /// </summary>
    public partial class CompanyProfileBlockRelationManagerBC
    {
        /// <summary>
        /// The company's relation to the organization's company block (the nearest one up its
        /// parents); null for no company, no organization or no relation there.
        /// </summary>
        public CompanyProfileBlockRelation GetCompanyProfileBlockRelation(CompanyProfile companyProfile, IOrganization organization)
        {
            if (companyProfile == null || organization == null)
            {
                return null;
            }

            return GetCompanyProfileBlockRelation(companyProfile.Id, ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(organization));
        }

        /// <summary>
        /// The company's sales person as its block details name one: those of an active relation
        /// first; null where no relation's details name one.
        /// </summary>
        public Guid? GetSalesPersonByCompanyProfile(Guid companyProfileId)
        {
            return GetAllItems(typeof(CompanyProfile), companyProfileId).Cast<CompanyProfileBlockRelation>()
                .OrderByDescending(relation => relation.IsActive)
                .Select(relation => relation.CompanyProfileBlockDetails?.SalesPersonId)
                .FirstOrDefault(salesPersonId => salesPersonId.HasValue);
        }
    }

    public partial interface ICompanyProfileBlockRelationManagerBC
    {
        CompanyProfileBlockRelation GetCompanyProfileBlockRelation(CompanyProfile companyProfile, IOrganization organization);

        Guid? GetSalesPersonByCompanyProfile(Guid companyProfileId);
    }
}
