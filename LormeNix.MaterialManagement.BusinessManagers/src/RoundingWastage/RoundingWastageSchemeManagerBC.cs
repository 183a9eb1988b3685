using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.BusinessManagers.RoundingWastage
{
    /// <summary>
    /// The manager controller of the rounding and wastage schemes of a costing configuration block
    /// (length, quantity and cost wastage schemes) and of the length rules they hold, kept in the
    /// material business model's consumption scheme caches.
    /// </summary>
    public static class RoundingWastageSchemeManagerBC
    {
        /// <summary>
        /// Adds the block's length, quantity and cost wastage schemes to the collection.
        /// </summary>
        public static void GetByParent(IConfigurationBlock block, IList<RoundingWastageScheme> schemes)
        {
            foreach (var scheme in GetSchemes(block.Id))
            {
                schemes.Add(scheme);
            }
        }

        public static IEnumerable<IRoundingWastageScheme> GetRoundingWastageSchemeModelByBlock(Guid blockId)
        {
            return GetSchemes(blockId).Cast<IRoundingWastageScheme>().ToList();
        }

        /// <summary>
        /// The scheme of the id, whichever kind it is; null when no block holds it.
        /// </summary>
        public static RoundingWastageScheme Get(Guid schemeId)
        {
            var data = DataModel.Instance;
            var length = data.LengthConsumptionSchemeCache[schemeId];
            if (length != null && length.IsValid)
                return length.Entity;
            var quantity = data.QuantityConsumptionSchemeCache[schemeId];
            if (quantity != null && quantity.IsValid)
                return quantity.Entity;
            var cost = data.CostConsumptionSchemeCache[schemeId];
            if (cost != null && cost.IsValid)
                return cost.Entity;
            return null;
        }

        public static void Insert(RoundingWastageScheme scheme)
        {
            if (scheme is LengthRoundingWastageScheme)
                DataModel.Instance.LengthConsumptionSchemeCache.Insert((LengthRoundingWastageScheme)scheme);
            else if (scheme is CostWastageScheme)
                DataModel.Instance.CostConsumptionSchemeCache.Insert((CostWastageScheme)scheme);
            else
                DataModel.Instance.QuantityConsumptionSchemeCache.Insert((QuantityRoundingWastageScheme)scheme);
        }

        public static void Update(RoundingWastageScheme scheme)
        {
            if (scheme is LengthRoundingWastageScheme)
                DataModel.Instance.LengthConsumptionSchemeCache.Update((LengthRoundingWastageScheme)scheme);
            else if (scheme is CostWastageScheme)
                DataModel.Instance.CostConsumptionSchemeCache.Update((CostWastageScheme)scheme);
            else
                DataModel.Instance.QuantityConsumptionSchemeCache.Update((QuantityRoundingWastageScheme)scheme);
        }

        /// <summary>
        /// A length rule is stored with the length scheme that holds it.
        /// </summary>
        public static void Insert(LengthRoundingWastageRule rule)
        {
            DataModel.Instance.LengthConsumptionRuleCache.Insert(rule);
        }

        public static void Update(LengthRoundingWastageRule rule)
        {
            DataModel.Instance.LengthConsumptionRuleCache.Update(rule);
        }

        private static IEnumerable<RoundingWastageScheme> GetSchemes(Guid blockId)
        {
            var data = DataModel.Instance;
            return data.LengthConsumptionSchemeCache.GetByParent(blockId).Where(m => m.IsValid).Select(m => (RoundingWastageScheme)m.Entity)
                .Concat(data.QuantityConsumptionSchemeCache.GetByParent(blockId).Where(m => m.IsValid).Select(m => (RoundingWastageScheme)m.Entity))
                .Concat(data.CostConsumptionSchemeCache.GetByParent(blockId).Where(m => m.IsValid).Select(m => (RoundingWastageScheme)m.Entity))
                .ToList();
        }
    }
}
