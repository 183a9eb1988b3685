using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessManagers.RoundingWastage
{
    /// <summary>
    /// The manager controller of the quantity rounding and wastage rules of a scheme.
    /// </summary>
    public static class QuantityRoundingWastageRuleManagerBC
    {
        /// <summary>
        /// The material's rule of the application, else its rule for every application; null when
        /// the scheme is missing, is disabled for the application or has no rule for the material.
        /// </summary>
        public static IQuantityRoundingWastageRule GetQuantityRoundingWastageRule(QuantityRoundingWastageScheme scheme, Guid materialsID, Guid? applicationCategoriesID)
        {
            if (scheme == null)
                return null;
            if (applicationCategoriesID.HasValue && applicationCategoriesID.Value != Guid.Empty
                && scheme.DisabledApplicationCategories.Any(app => app.Id == applicationCategoriesID.Value))
                return null;

            var rules = scheme.QuantityRoundingWastageRules.Where(r => r.MaterialsID == materialsID).ToList();
            return (IQuantityRoundingWastageRule)rules.FirstOrDefault(r => r.ApplicationCategoriesID == applicationCategoriesID)
                ?? rules.FirstOrDefault(r => !r.ApplicationCategoriesID.HasValue || r.ApplicationCategoriesID.Value == Guid.Empty);
        }

        /// <summary>
        /// The wastage quantity a rule adds: a percentage rounded up, the quantity topped up to the
        /// next multiple (41 by 10 gives 9), or a fixed quantity; 0 without a rule.
        /// </summary>
        public static float GetWastageQuantity(IQuantityRoundingWastageRule quantityRoundingWastageRule, float calculatedQuantity)
        {
            var rule = quantityRoundingWastageRule as QuantityRoundingWastageRule;
            if (rule == null)
                return 0;
            switch (rule.WastageType)
            {
                case WastageTypeEnum.Percent:
                    return (float)Math.Ceiling(calculatedQuantity * rule.WastageValue / 100);
                case WastageTypeEnum.RoundUpToNext:
                    int quantity = (int)calculatedQuantity;
                    int mod = quantity % (int)rule.WastageValue;
                    return mod == 0 ? 0 : (int)rule.WastageValue - mod;
                default:
                    return rule.WastageValue;
            }
        }
    }
}
