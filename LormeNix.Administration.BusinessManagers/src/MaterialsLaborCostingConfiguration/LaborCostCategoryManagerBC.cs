using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost categories.
    /// </summary>
    public class LaborCostCategoryManagerBC : RootEntityManagerBC<LaborCostCategory, LaborCostCategoryManagerBC>
    {
        protected override bool Realize(LaborCostCategory entity)
        {
            return true;
        }

        /// <summary>
        /// Checks that no other category of the block bears the name.
        /// </summary>
        public bool IsLaborCostCategoryNameUnique(LaborCostCategory category)
        {
            return ((LaborCostCategoryDAC)DAC).IsLaborCostCategoryUnique(category.Name, category.Id, category.ConfigurationBlockId);
        }

        /// <summary>
        /// Whether a stored labor cost scheme lists one of the categories (labor cost categories or
        /// scheme categories).
        /// </summary>
        public bool AreLaborCostCategoriesInUsedByLaborCostScheme(IList categories)
        {
            HashSet<Guid> ids = CategoryIds(categories);
            return ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().GetAllItems()
                .Any(scheme => scheme.CostSchemeCategoriesCollection.Any(schemeCategory => ids.Contains(schemeCategory.LaborCostCategoriesId)));
        }

        /// <summary>
        /// Whether a calculation of another stored category takes one of the categories' results as
        /// its component data.
        /// </summary>
        public bool AreLaborCostCategoriesInUsedByCalculation(IList categories)
        {
            HashSet<Guid> ids = CategoryIds(categories);
            return GetAllItems().Where(category => !ids.Contains(category.Id))
                .SelectMany(category => category.LaborCostCalculationsCollection)
                .Any(calculation => UsesCategory(calculation, ids));
        }

        /// <summary>
        /// Copies the edited clone's values, children included, into the target copy.
        /// </summary>
        public void CopyClones(LaborCostCategory source, LaborCostCategory target)
        {
            ManagerBCHelper.DeepCopy(source, target, Cache);
        }

        internal static bool UsesCategory(LaborCostCalculation calculation, ICollection<Guid> categoryIds)
        {
            return calculation.ComponentDataType == ComponentDataType.LaborCostCategory
                && calculation.ComponentDataId.HasValue && categoryIds.Contains(calculation.ComponentDataId.Value);
        }

        private static HashSet<Guid> CategoryIds(IList categories)
        {
            var ids = new HashSet<Guid>();
            foreach (object item in categories)
            {
                if (item is LaborCostCategory category)
                {
                    ids.Add(category.Id);
                }
                else if (item is LaborCostSchemeCategory schemeCategory)
                {
                    ids.Add(schemeCategory.LaborCostCategoriesId);
                }
            }
            return ids;
        }
    }
}
