/*
 * Creates company profile relations inside configuration blocks and derives display values from
 * the block's organization. It also deletes all relations of a block in one call, reporting
 * failures as broken rules instead of throwing.
 */
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.DataAccess.InquiriesQuotesOrders;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.Resources;

    /// <summary>
    /// This class manages Company Profile Block Relation items.
    /// </summary>
    public class CompanyProfileBlockRelationBC
        : ConfigurationBlockItemBC<CompanyProfileBlockRelation>
    {
        /// <summary>
        /// Icon keys that GetIconName picks from according to the block's organization type.
        /// </summary>
        private const string OperatingIcon = "Operating";
        private const string BusinessIcon = "Business";
        private const string FacilityIcon = "Faclity";

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            // Returns null when the parent is not a ConfigurationBlock, so callers must handle a
            // missing entity.
            CompanyProfileBlockRelation entity = null;
            var block = parent as ConfigurationBlock;
            if (block != null)
            {
                entity = new CompanyProfileBlockRelation();
                entity.ConfigurationBlock = block;
            }

            return entity;
        }

        public static string GetOrganizationName(CompanyProfileBlockRelation companyProfileBlockRelation)
        {
            string organizationName = string.Empty;
            // Any null in the chain from relation to organization yields an empty string rather
            // than null.
            if (companyProfileBlockRelation?.ConfigurationBlock?.Organization != null)
            {
                organizationName = companyProfileBlockRelation.ConfigurationBlock.Organization.Name;
            }

            return organizationName;
        }

        public static string GetIconName(CompanyProfileBlockRelation companyProfileBlockRelation)
        {
            string iconName = string.Empty;
            if (companyProfileBlockRelation?.ConfigurationBlock != null)
            {
                // Facility is tested first, and a Business is split by IsOperatingCompany. A null
                // block, a null organization or any other organization type leaves the empty
                // string.
                if (companyProfileBlockRelation.ConfigurationBlock.Organization is Facility)
                {
                    iconName = FacilityIcon;
                }
                else if (companyProfileBlockRelation.ConfigurationBlock.Organization is Business)
                {
                    if (((Business)companyProfileBlockRelation.ConfigurationBlock.Organization).IsOperatingCompany)
                    {
                        iconName = OperatingIcon;
                    }
                    else
                    {
                        iconName = BusinessIcon;
                    }
                }
            }

            return iconName;
        }

        public IList<BrokenRule> DeleteAllRelationsInBlock(Guid blockId)
        {
            var brokenRules = new List<BrokenRule>();

            try
            {
                // A false result from the DAC becomes a generic deleting-data rule, and any
                // exception is turned into a rule by HandleException. An empty list therefore
                // means the delete reported success.
                if (!(this.DAC as CompanyProfileBlockRelationDAC).DeleteAllRelationsInBlock(blockId))
                {
                    brokenRules.Add(new BrokenRule(Resource.System_Error_DeletingData, null));
                }
            }
            catch (Exception ex)
            {
                if (brokenRules == null)
                {
                    brokenRules = new List<BrokenRule>();
                }

                brokenRules.Add(this.HandleException(ex));
            }

            return brokenRules;
        }
    }
}
