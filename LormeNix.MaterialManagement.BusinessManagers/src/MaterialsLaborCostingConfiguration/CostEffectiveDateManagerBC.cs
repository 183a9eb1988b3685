using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of the cost effective dates of a cost category: the date in force
    /// now, or at a given date, is the latest one not after it.
    /// </summary>
    public static class CostEffectiveDateManagerBC
    {
        public static CostEffectiveDate GetCurrentCostEffectiveDate(MaterialCostCategory costCategory)
        {
            return GetNearestCostEffectiveDate(costCategory, DateTime.Now);
        }

        /// <summary>
        /// The latest effective date of the category on or before the date; when all are later,
        /// the earliest. Null for a null category or one without dates.
        /// </summary>
        public static CostEffectiveDate GetNearestCostEffectiveDate(MaterialCostCategory costCategory, DateTime costDate)
        {
            if (costCategory == null)
                return null;
            var dates = DataModel.Instance.CostEffectiveDateCache.GetEffectiveDates(costCategory.Id)
                .Where(model => model.IsValid)
                .OrderBy(model => model.DateTime)
                .ToList();
            if (dates.Count == 0)
                return null;
            var nearest = dates.LastOrDefault(model => model.DateTime <= costDate) ?? dates[0];
            return nearest.Entity;
        }
    }
}
