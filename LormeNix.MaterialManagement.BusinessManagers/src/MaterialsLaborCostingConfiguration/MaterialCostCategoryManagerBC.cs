using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of material cost categories, the price lists of a costing
    /// configuration block, held in the material business model's cost category cache.
    /// </summary>
    public static class MaterialCostCategoryManagerBC
    {
        /// <summary>
        /// Adds the cost categories of the block to the collection.
        /// </summary>
        public static void GetByParent(IConfigurationBlock block, IList<MaterialCostCategory> costCategories)
        {
            if (block == null)
                throw new ArgumentNullException("block");
            foreach (var model in DataModel.Instance.MaterialCostCategoryCache.GetByParent(block.Id).Where(m => m.IsValid))
            {
                costCategories.Add(model.Entity);
            }
        }

        /// <summary>
        /// The block's default cost category, or null when it has none.
        /// </summary>
        public static MaterialCostCategory GetDefaultCostCategoryByParent(IConfigurationBlock block)
        {
            var model = DataModel.Instance.MaterialCostCategoryCache.GetDefaultCostCategory(block.Id);
            return model == null || !model.IsValid ? null : model.Entity;
        }

        /// <summary>
        /// The cost category of the id, or null when no block holds it.
        /// </summary>
        public static MaterialCostCategory Get(Guid materialCostCategoriesId)
        {
            if (materialCostCategoriesId == Guid.Empty)
                return null;
            var key = DataModel.Instance.DataHandle.FindCostCategoryKey(materialCostCategoriesId);
            if (key == null)
                return null;
            var model = DataModel.Instance.MaterialCostCategoryCache[key];
            return model.IsValid ? model.Entity : null;
        }

        /// <summary>
        /// The cost category without its effective dates and costs read: the model's entity is
        /// built from the category's own record.
        /// </summary>
        public static MaterialCostCategory GetShallowMaterialCostCategoryByMaterialCostCategoryId(Guid materialCostCategoriesId)
        {
            return Get(materialCostCategoriesId);
        }

        public static void Insert(MaterialCostCategory costCategory)
        {
            DataModel.Instance.MaterialCostCategoryCache.Insert(costCategory);
        }

        public static void Update(MaterialCostCategory costCategory)
        {
            DataModel.Instance.MaterialCostCategoryCache.Update(costCategory);
        }

        public static void Delete(MaterialCostCategory costCategory)
        {
            DataModel.Instance.MaterialCostCategoryCache.Delete(costCategory);
        }
    }
}
