using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration;

namespace LormeNix.MaterialManagement.BusinessManagers.RoundingWastage
{
    /// <summary>
    /// The manager controller of the length rounding and wastage rules: which rule of a scheme
    /// applies to a member, the wastage it adds and the stock length the member is costed at.
    /// </summary>
    public static class LengthRoundingWastageRuleManagerBC
    {
        /// <summary>
        /// The rule for a member of the length: rules of its application and material category
        /// first, then of its application, then of its material category; within each, the
        /// smallest maximum length that still covers the length. Null when none applies. The
        /// member rules of a truss type's sub group are resolved by the entity type manager (part
        /// 240), which is not in the build; they are not consulted here.
        /// </summary>
        public static ILengthRoundingWastageRule GetRoundingWastageRule(float length, Guid trussTypeID, EntityTypeMember memberType, Guid applicationCategoriesID, Guid materialCategoriesID, IEnumerable<LengthRoundingWastageRule> rules)
        {
            if (rules == null)
                return null;
            var live = rules.Where(r => !r.IsObsolete).ToList();

            var tiers = new[]
            {
                live.Where(r => r.ApplicationCategoriesID.HasValue && r.MaterialCategoriesID.HasValue
                    && r.ApplicationCategoriesID.Value == applicationCategoriesID && r.MaterialCategoriesID.Value == materialCategoriesID),
                live.Where(r => r.ApplicationCategoriesID.HasValue && !r.MaterialCategoriesID.HasValue
                    && r.ApplicationCategoriesID.Value == applicationCategoriesID),
                live.Where(r => !r.ApplicationCategoriesID.HasValue && r.MaterialCategoriesID.HasValue
                    && r.MaterialCategoriesID.Value == materialCategoriesID),
            };
            foreach (var tier in tiers)
            {
                var rule = tier.OrderBy(r => r.MaxLength).FirstOrDefault(r => r.MaxLength >= length);
                if (rule != null)
                    return rule;
            }
            return null;
        }

        /// <summary>
        /// The wastage a rule adds to a member: a percentage of its length (5 % of 2400 is 120) or
        /// a fixed length; none otherwise.
        /// </summary>
        public static float CalculateWastageLength(ILengthRoundingWastageRule rule, float actualLength)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
            var lengthRule = (LengthRoundingWastageRule)rule;
            switch (lengthRule.WastageType)
            {
                case WastageTypeEnum.Percent:
                    return actualLength * (lengthRule.WastageValue / 100);
                case WastageTypeEnum.Value:
                    return lengthRule.WastageValue;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The stock length of a member with its wastage: the length itself (Actual), rounded to a
        /// multiple of the rule's increment (up for a positive increment, down for a negative one:
        /// 2520 by 300 gives 2700), or the stock length that holds it (RoundUpStock) when the
        /// longest stocked length does.
        /// </summary>
        public static float CalculateStockLength(ILengthRoundingWastageRule rule, IEnumerable<StockLengthMaterialCost> lengths, float actualLength, float wastageLength)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
            if (lengths == null)
                throw new ArgumentNullException("lengths");
            var lengthRule = (LengthRoundingWastageRule)rule;
            float totalLength = actualLength + wastageLength;

            switch (lengthRule.StockType)
            {
                case StockTypeEnum.Actual:
                    return totalLength;

                case StockTypeEnum.RoundUpIncrement:
                    int sign = Math.Sign(lengthRule.StockValue);
                    if (sign == 0)
                        return totalLength;
                    float increment = Math.Abs(lengthRule.StockValue);
                    float steps = totalLength / increment;
                    steps = sign == 1 ? (float)Math.Ceiling(steps) : (float)Math.Floor(steps);
                    return steps * increment;

                case StockTypeEnum.RoundUpStock:
                    var stocked = lengths.Where(l => l.IsStocked).OrderByDescending(l => l.StockLength).ToList();
                    var largest = stocked.FirstOrDefault();
                    float stockLength = totalLength;
                    if (largest == null || largest.StockLength + ConstantTable.CostLengthTolerance > totalLength)
                    {
                        MaterialCostManagerBC.GetMaterialCost(totalLength, Usage.None, true, stocked, out stockLength);
                    }
                    return stockLength;

                default:
                    throw new NotImplementedException(string.Format("Unexpected rule.StockType value '{0}'", lengthRule.StockType));
            }
        }
    }
}
