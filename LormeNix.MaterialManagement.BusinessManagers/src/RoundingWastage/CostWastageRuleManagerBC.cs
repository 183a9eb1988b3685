using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessManagers.RoundingWastage
{
    /// <summary>
    /// The manager controller of the cost wastage rules of a scheme.
    /// </summary>
    public static class CostWastageRuleManagerBC
    {
        /// <summary>
        /// The scheme's rule for the product type and material category; null when the scheme is
        /// missing or has none.
        /// </summary>
        public static ICostWastageRule GetCostWastageRule(CostWastageScheme scheme, CostConsumptionProductTypeEnum productType, Guid materialCategoriesId)
        {
            if (scheme == null)
                return null;
            return scheme.CostWastageRules.FirstOrDefault(rule => rule.ProductType == productType && rule.MaterialCategoriesID == materialCategoriesId);
        }

        /// <summary>
        /// The cost raised by the rule's percentage (10 on 200 gives 220); the cost itself without
        /// a rule.
        /// </summary>
        public static float GetCostWastageAdjustedCost(ICostWastageRule costWastageRule, float originalCost)
        {
            var rule = costWastageRule as CostWastageRule;
            if (rule == null)
                return originalCost;
            return (1 + rule.CostValue / 100) * originalCost;
        }
    }
}
