using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost schemes.
    /// </summary>
    public partial class LaborCostSchemeManagerBC : RootEntityManagerBC<LaborCostScheme, LaborCostSchemeManagerBC>
    {
        protected override bool Realize(LaborCostScheme entity)
        {
            return true;
        }

        public IList<LaborCostScheme> GetCostSchemesByBlock(Guid configurationBlockId)
        {
            return GetIdsByParent(typeof(ConfigurationBlock), configurationBlockId).Select(id => Get(id, true)).Where(scheme => scheme != null).ToList();
        }

        public IList<LaborCostScheme> GetShallowLoadedCostSchemesByBlock(Guid configurationBlockId)
        {
            return GetIdsByParent(typeof(ConfigurationBlock), configurationBlockId)
                .Select(id => GetShallowIfNotInCache(id, out bool _)).Where(scheme => scheme != null).ToList();
        }

        public static bool IsLaborCostSchemeNameUnique(LaborCostScheme scheme)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, LaborCostScheme>(
                LaborCostSchemeBC.CustomFunction.IsLaborCostSchemeUnique, scheme);
        }

        /// <summary>
        /// A new scheme of the configuration block.
        /// </summary>
        public static LaborCostScheme GetCostScheme(IConfigurationBlock configurationBlock)
        {
            return new LaborCostScheme(Guid.NewGuid()) { ConfigurationBlock = configurationBlock };
        }

        /// <summary>
        /// The scheme of the link; null for no link.
        /// </summary>
        public LaborCostScheme GetLaborCostSchemeByLaborCostSchemeFacility(LaborCostSchemeFacility laborCostSchemeFacility)
        {
            return laborCostSchemeFacility == null ? null : Get(laborCostSchemeFacility.LaborCostSchemeId);
        }

        /// <summary>
        /// The facilities whose default scheme the scheme is.
        /// </summary>
        public static List<Facility> GetListOfFacilitiesReferencingSchemeAsDefault(LaborCostScheme scheme)
        {
            var facilityManager = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            return scheme.LaborCostSchemeFacilities.Where(link => link.IsDefault)
                .Select(link => facilityManager.Get(link.FacilityId)).Where(facility => facility != null).ToList();
        }

        /// <summary>
        /// The schemes of the costing blocks from the facility up to the top organization, and the
        /// facility's default scheme (null where it has none).
        /// </summary>
        public IList<LaborCostScheme> GetCostSchemesByFacility(Facility facility, out LaborCostScheme defaultScheme)
        {
            var schemes = new List<LaborCostScheme>();
            for (IOrganization organization = facility; organization != null; organization = organization.Parent)
            {
                ConfigurationBlock block = ConfigurationBlockManagerBC.GetInOrganizationByType<LaborCostSchemeConfigurationBlockElement>(organization);
                if (block != null)
                {
                    schemes.AddRange(GetCostSchemesByBlock(block.Id).Where(scheme => !schemes.Any(known => known.Id == scheme.Id)));
                }
            }

            LaborCostSchemeFacility defaultLink = facility.LaborCostSchemeFacilities?.FirstOrDefault(link => link.IsDefault);
            defaultScheme = defaultLink == null ? null : schemes.FirstOrDefault(scheme => scheme.Id == defaultLink.LaborCostSchemeId) ?? Get(defaultLink.LaborCostSchemeId);
            return schemes;
        }

        /// <summary>
        /// Whether the scheme category may take the new place in the list: a category is costed after
        /// the categories whose results its calculations use, so it may not move above one of those,
        /// nor below one that uses its own result.
        /// </summary>
        public static bool CanLaborCostCategoryMoveToNewPosition(IList<LaborCostSchemeCategory> schemeCategories, LaborCostSchemeCategory movedCategory, int newItemOrder)
        {
            int oldItemOrder = movedCategory.ItemOrder;
            LaborCostCategory moved = CategoryOf(movedCategory);
            var movedId = new[] { movedCategory.LaborCostCategoriesId };
            foreach (LaborCostSchemeCategory other in schemeCategories.Where(category => category != movedCategory))
            {
                bool passed = newItemOrder < oldItemOrder
                    ? other.ItemOrder >= newItemOrder && other.ItemOrder < oldItemOrder
                    : other.ItemOrder <= newItemOrder && other.ItemOrder > oldItemOrder;
                if (!passed)
                {
                    continue;
                }

                if (newItemOrder < oldItemOrder)
                {
                    var otherId = new[] { other.LaborCostCategoriesId };
                    if (moved != null && moved.LaborCostCalculationsCollection.Any(calculation => LaborCostCategoryManagerBC.UsesCategory(calculation, otherId)))
                    {
                        return false;
                    }
                }
                else
                {
                    LaborCostCategory otherCategory = CategoryOf(other);
                    if (otherCategory != null && otherCategory.LaborCostCalculationsCollection.Any(calculation => LaborCostCategoryManagerBC.UsesCategory(calculation, movedId)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The scheme category's labor cost category: the loaded one, else the stored one.
        /// </summary>
        private static LaborCostCategory CategoryOf(LaborCostSchemeCategory schemeCategory)
        {
            return schemeCategory.LaborCostCategory
                ?? ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>().Get(schemeCategory.LaborCostCategoriesId);
        }
    }
}
