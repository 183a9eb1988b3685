using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of material categories and the materials they hold, as the material
    /// business model's category and material caches keep them.
    /// </summary>
    public static class MaterialCategoryManagerBC
    {
        /// <summary>
        /// The material category of the id, or null when there is none.
        /// </summary>
        public static MaterialCategory Get(Guid materialCategoriesId)
        {
            MaterialCategoryModel model;
            if (!DataModel.Instance.MaterialCategoryCache.TryGetValue(materialCategoriesId, out model) || model == null || !model.IsValid)
                return null;
            return model.Entity;
        }

        /// <summary>
        /// Adds every material category of the organization's catalogue to the collection.
        /// </summary>
        public static void GetByParent(IOrganization organization, IList<MaterialCategory> materialCategories)
        {
            foreach (var model in DataModel.Instance.MaterialCategoryCache.Where(m => m.IsValid))
            {
                materialCategories.Add(model.Entity);
            }
        }

        /// <summary>
        /// The material of the id in the category, or null when the category does not hold it.
        /// </summary>
        public static IMaterial GetMaterial(Guid materialsId, Guid materialCategoriesId)
        {
            var category = Get(materialCategoriesId);
            return category == null ? null : category.Materials.FirstOrDefault(m => m.Id == materialsId);
        }

        /// <summary>
        /// The material of the id in whichever category holds it, or null.
        /// </summary>
        public static IMaterial GetMaterial(Guid materialsId)
        {
            var model = DataModel.Instance.MaterialCache[materialsId];
            return model == null || !model.IsValid ? null : model.Entity;
        }

        /// <summary>
        /// Reads the materials that any block holds in inventory into the material cache.
        /// </summary>
        public static void LoadInventoriedMaterials()
        {
            DataModel.Instance.MaterialCategoryCache.GetAllInventoryMaterials();
        }

        public static void Insert(MaterialCategory materialCategory)
        {
            DataModel.Instance.MaterialCategoryCache.Insert(materialCategory);
        }

        public static void Update(MaterialCategory materialCategory)
        {
            DataModel.Instance.MaterialCategoryCache.Update(materialCategory);
        }
    }
}
