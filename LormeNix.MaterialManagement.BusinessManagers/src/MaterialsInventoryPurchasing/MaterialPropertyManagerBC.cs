using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of the material property types, and of which of them the system
    /// defines (the rest are a user's own, set per material).
    /// </summary>
    public static class MaterialPropertyManagerBC
    {
        public static MaterialProperty Get(Guid id)
        {
            var model = DataModel.Instance.MaterialPropertyCache[id];
            return model == null || !model.IsValid ? null : model.Entity;
        }

        public static IEnumerable<MaterialProperty> GetAllItems()
        {
            return DataModel.Instance.MaterialPropertyCache.Where(m => m.IsValid).Select(m => m.Entity).ToList();
        }

        public static IEnumerable<Guid> GetSystemLevelMaterialPropertyIds()
        {
            return DataModel.Instance.MaterialPropertyCache.Where(m => m.IsValid && !m.IsUserDefined).Select(m => m.Id).ToList();
        }
    }
}
