using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.V5Adapter
{
    /// <summary>
    /// The cost categories that the facilities use, as the materials model holds them.
    /// </summary>
    public static class FacilityMaterialCostCategoryAD
    {
        /// <summary>
        /// The ids of the facility's cost categories.
        /// </summary>
        public static IEnumerable<Guid> GetIdsByParent(Type parentType, Guid facilityId)
        {
            return DataModel.Instance.FacilityCostingCache.Where(model => model.FacilityID == facilityId).Select(model => model.Id).ToList();
        }

        public static FacilityMaterialCostCategory Get(Guid id)
        {
            var model = DataModel.Instance.FacilityCostingCache[id];
            return model == null ? null : model.Entity;
        }
    }
}
