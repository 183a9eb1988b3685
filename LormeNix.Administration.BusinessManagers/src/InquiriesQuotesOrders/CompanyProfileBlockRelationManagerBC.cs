using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of company profiles' relations to configuration blocks.
    /// </summary>
    public partial class CompanyProfileBlockRelationManagerBC : RootEntityManagerBC<CompanyProfileBlockRelation, CompanyProfileBlockRelationManagerBC>, ICompanyProfileBlockRelationManagerBC
    {
        protected override bool Realize(CompanyProfileBlockRelation entity)
        {
            return true;
        }

        /// <summary>
        /// The company's relation to the configuration block; null where it has none (or no block).
        /// </summary>
        public CompanyProfileBlockRelation GetCompanyProfileBlockRelation(Guid companyProfileId, IConfigurationBlock configurationBlock)
        {
            if (configurationBlock == null)
            {
                return null;
            }
            return GetAllItems().FirstOrDefault(relation => relation.CompanyProfileId == companyProfileId && relation.ConfigurationBlockId == configurationBlock.Id);
        }

        /// <summary>
        /// The company's relations to the configuration blocks (a new company has none stored), with a
        /// new active relation, and new details, to the organization's company block where the company
        /// has none there yet. The organization's company block (the nearest one up its parents) is
        /// handed back in selectedCompanyBlock.
        /// </summary>
        public List<CompanyProfileBlockRelation> PopulateCompanyProfileBlockRelations(CompanyProfile companyProfile, IOrganization organization,
            bool isNewCompany, IAdminSyncManager syncManager, ref IConfigurationBlock selectedCompanyBlock)
        {
            selectedCompanyBlock = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(organization);
            var relations = new List<CompanyProfileBlockRelation>();
            if (!isNewCompany)
            {
                relations.AddRange(GetAllItems(typeof(CompanyProfile), companyProfile.Id).Cast<CompanyProfileBlockRelation>());
            }

            IConfigurationBlock block = selectedCompanyBlock;
            if (block != null && !relations.Any(relation => relation.ConfigurationBlockId == block.Id))
            {
                var relation = new CompanyProfileBlockRelation(Guid.NewGuid(), block.Id, companyProfile.Id, true, SqlBinary.Null)
                {
                    CompanyProfile = companyProfile,
                    ConfigurationBlock = block,
                };
                relation.CompanyProfileBlockDetails = new CompanyProfileBlockDetails(Guid.NewGuid()) { CompanyProfileBlockRelationId = relation.Id };
                relations.Add(relation);
            }
            return relations;
        }

        /// <summary>
        /// Stores the company and its relations (each with its details) in one transaction: what
        /// differs from the loaded copies is inserted, updated or deleted. The rules that a save
        /// breaks stop it.
        /// </summary>
        public List<BrokenRule> UpdateCompanyProfileChanges(CompanyProfile companyProfile, IEnumerable<CompanyProfileBlockRelation> relations, CompanyProfileBlockRelation currentRelation)
        {
            var brokenRules = new List<BrokenRule>();
            var companyManager = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>();
            var allRelations = relations.ToList();
            if (currentRelation != null && !allRelations.Contains(currentRelation))
            {
                allRelations.Add(currentRelation);
            }

            TransactionManager.DefaultInstance.ExecuteWithTransaction(() =>
            {
                brokenRules.AddRange(companyManager.UpdateChanges(companyManager.GetChanges(companyProfile)));
                foreach (CompanyProfileBlockRelation relation in allRelations)
                {
                    if (brokenRules.Count > 0)
                    {
                        break;
                    }
                    brokenRules.AddRange(UpdateChanges(GetChanges(relation)));
                }
                return brokenRules;
            });
            return brokenRules;
        }

        /// <summary>
        /// The companies whose details in a configuration block name the tax rate group.
        /// </summary>
        public EntityCollection<CompanyProfile> GetCompanyProfilesByTaxRateGroup(TaxRateGroup taxRateGroup)
        {
            var companies = new EntityCollection<CompanyProfile>();
            foreach (CompanyProfileBlockRelation relation in GetAllItems())
            {
                if (relation.CompanyProfileBlockDetails?.TaxGroupId == taxRateGroup.Id && relation.CompanyProfile != null && !companies.Contains(relation.CompanyProfile))
                {
                    companies.Add(relation.CompanyProfile);
                }
            }
            return companies;
        }
    }
}
