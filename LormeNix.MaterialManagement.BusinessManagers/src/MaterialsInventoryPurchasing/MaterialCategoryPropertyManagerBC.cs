using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of the properties a material category gives its materials.
    /// </summary>
    public static class MaterialCategoryPropertyManagerBC
    {
        public static IEnumerable<MaterialCategoryProperty> GetByMaterialCategory(Guid materialCategoryId)
        {
            return DataModel.Instance.MaterialCategoryPropertyCache.GetByMaterialCategory(materialCategoryId)
                .Where(m => m.IsValid).Select(m => m.Entity).ToList();
        }
    }
}
