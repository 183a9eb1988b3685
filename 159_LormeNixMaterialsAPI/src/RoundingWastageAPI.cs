namespace LormeNix.Materials.API
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.EntityTypes;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Materials.API.BusinessLogic;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.BusinessEntities;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.MaterialManagement.Resources;
    using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

    /// <summary>
    /// API class for rounding and wastage operations.
    /// </summary>
    public class RoundingWastageAPI
    {
        private readonly MaterialApi _materialApi;
        /// <summary>
        /// The instance is created eagerly when the type initialises, so MaterialApi.Instance must
        /// be usable at that point.
        /// </summary>
        private static readonly RoundingWastageAPI _instance = new RoundingWastageAPI();

        internal static RoundingWastageAPI Instance
        {
            get { return _instance; }
        }

        private RoundingWastageAPI()
        {
            _materialApi = MaterialApi.Instance;
        }

        /// <summary>
        /// Returns the LengthConsumptionSchemes for the provided organization.
        /// </summary>
        /// <param name="org">The organization.</param>
        /// <returns>An IEnumerable of <see cref="LengthConsumptionSchemeHandle"/>s.</returns>
        public IEnumerable<LengthConsumptionSchemeHandle> GetLengthConsumptionSchemes(IOrganization org)
        {
            return MaterialApi.Instance.GetCostingConfigurationBlock(org).LengthConsumptionSchemeCollection;
        }

        /// <summary>
        /// Gets the length rounding wastage rule for the given length, or null if no rule applies.
        /// </summary>
        /// <remarks>
        /// This method assumes that all rule.MaxLengths are non-negative.
        /// </remarks>
        /// <param name="length">Length</param>
        /// <param name="trussTypeID">TrussType Id</param>
        /// <param name="memberType">Member Type</param>
        /// <param name="appCatId">Application Category Id</param>
        /// <param name="matCatId">Material Category Id</param>
        /// <param name="rules">Rules</param>
        /// <returns>If rule is null, no rule applies</returns>
        public LengthConsumptionRuleHandle GetLengthRoundingWastageRule(
            float length,
            Guid trussTypeID,
            EntityTypeMember memberType,
            Guid appCatId,
            Guid matCatId,
            IEnumerable<LengthConsumptionRuleHandle> rules)
        {
            // Rules are searched in four tiers from most to least specific: member property,
            // application plus material category, application only, material category only. The
            // first tier holding a rule whose MaxLength covers the length wins, and later tiers
            // are never consulted even if they hold a tighter rule.
            EntityTypeManager entityType = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
            Guid? subGroupID = entityType.GetSubGroupIDByEntityTypeID(trussTypeID, entityType.GetRoundingWastageGroup());
            EntityTypeMember memberTypeToCheck = memberType;
            if (entityType.GetVisibleMemberTypesForEntityType(trussTypeID).Contains(memberType))
            {
                // Member rules apply only when the member type is visible for this truss type and
                // the truss type maps to a subgroup in the rounding wastage group. If subGroupID
                // is null, every rule is filtered out here and the search drops through to the
                // application and material tiers.
                foreach (LengthConsumptionRuleHandle rule in rules.Where(r => r.EntityTypeMember != 0)
                    .Where(r => subGroupID.HasValue && r.EntityTypeSubGroupID == subGroupID.GetValueOrDefault() && r.EntityTypeMember == (int)memberTypeToCheck)
                    .OrderBy(r => r.MaxLength))
                {
                    // Member Property rules take absolute precedence
                    if (rule.MaxLength >= length)
                    {
                        return rule;
                    }
                }
            }

            // Within each tier rules are ordered by ascending MaxLength, so the smallest band that
            // still covers the length is chosen. For example, with bands of 3000 and 6000 and a
            // length of 4500, the 6000 rule is returned. A length equal to MaxLength counts as
            // covered.
            foreach (LengthConsumptionRuleHandle rule in rules.Where(r => r.ApplicationID != Guid.Empty && r.MaterialCategoryID != Guid.Empty)
                .Where(r => r.ApplicationID == appCatId && r.MaterialCategoryID == matCatId)
                .OrderBy(r => r.MaxLength))
            {
                // Application and Material type both take precedence over Material Type
                if (rule.MaxLength >= length)
                {
                    return rule;
                }
            }

            foreach (LengthConsumptionRuleHandle rule in rules.Where(r => r.ApplicationID != Guid.Empty && r.MaterialCategoryID == Guid.Empty)
                .Where(r => r.ApplicationID == appCatId)
                .OrderBy(r => r.MaxLength))
            {
                // Application specific rules take precedence over Material Type rules
                if (rule.MaxLength >= length)
                {
                    return rule;
                }
            }

            foreach (LengthConsumptionRuleHandle rule in rules.Where(r => r.ApplicationID == Guid.Empty && r.MaterialCategoryID != Guid.Empty)
                .Where(r => r.MaterialCategoryID == matCatId)
                .OrderBy(r => r.MaxLength))
            {
                // Material type rules are the least specific, so will be the last rule checked.
                if (rule.MaxLength >= length)
                {
                    // A length longer than every MaxLength in a tier skips that whole tier rather
                    // than taking its largest band.
                    return rule;
                }
            }

            // No rules found, return null
            return null;
        }

        /// <summary>
        /// Gets the length rounding wastage rule for the given length, or null if no rule applies.
        /// </summary>
        /// <param name="length">Length</param>
        /// <param name="trussTypeID">TrussType Id</param>
        /// <param name="memberType">Member Type</param>
        /// <param name="appCatId">Application Category Id</param>
        /// <param name="matCatId">Material Category Id</param>
        /// <param name="schemeId">The length consumption scheme Id to use. If not provided
        /// then no rule will be returned.</param>
        /// <returns>Null if no rule applies.</returns>
        public LengthConsumptionRuleHandle GetLengthRoundingWastageRule(
            float length,
            Guid trussTypeID,
            EntityTypeMember memberType,
            Guid appCatId,
            Guid matCatId,
            Guid schemeId)
        {
            // Configuration blocks are searched in order, and the first block holding a scheme
            // with this id supplies it. An empty id never matches, so no rule is returned and the
            // rule collection is never read.
            LengthConsumptionSchemeHandle scheme = null;
            if (schemeId != Guid.Empty)
            {
                foreach (BlockHandle block in _materialApi.DataHandle.GetConfigurationBlocks())
                {
                    scheme = block.LengthConsumptionSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
                    if (scheme != null)
                        break;
                }
            }

            // Length Consumption Scheme not found, return null
            if (scheme == null)
                return null;

            return GetLengthRoundingWastageRule(length, trussTypeID, memberType, appCatId, matCatId, scheme.LengthConsumptionRuleCollection);
        }

        /// <summary>
        /// Calculates length wastage from the provided rule and actual length.
        /// </summary>
        /// <param name="rule">Length Consumption rule; cannot be null.</param>
        /// <param name="actualLength">Current length of the member</param>
        /// <returns>Wastage Length</returns>
        public float CalculateWastageLength(LengthConsumptionRuleHandle rule, float actualLength)
        {
            if (rule == null) throw new ArgumentNullException(nameof(rule));

            float wastageLength;
            switch (rule.WastageType)
            {
                case RoundingWastage.WastageTypeEnum.Percent:
                    // WastageValue is a percentage of the actual length. For example, 5 on a
                    // length of 2400 gives 120. Both operands are float, so a fractional
                    // percentage is kept.
                    wastageLength = actualLength * (rule.WastageValue / 100);
                    break;
                case RoundingWastage.WastageTypeEnum.Value:
                    // Absolute wastage is a fixed length added regardless of the member's length.
                    wastageLength = rule.WastageValue;
                    break;
                case RoundingWastage.WastageTypeEnum.None:
                // Any unrecognised wastage type is treated like None and adds no wastage.
                default:
                    wastageLength = 0;
                    break;
            }

            return wastageLength;
        }

        /// <summary>
        /// Calculates the stock length from the provided rule, actual length and wastage length.
        /// </summary>
        /// <param name="rule">Length Consumption rule; cannot be null.</param>
        /// <param name="lengthCosts">Length costs; cannot be null.</param>
        /// <param name="actualLength">Actual Length.</param>
        /// <param name="wastageLength">Wastage Length.</param>
        /// <returns>Stock length.</returns>
        public float CalculateStockLength(
            LengthConsumptionRuleHandle rule,
            IEnumerable<LengthCostHandle> lengthCosts,
            float actualLength,
            float wastageLength)
        {
            if (rule == null) throw new ArgumentNullException(nameof(rule));
            if (lengthCosts == null) throw new ArgumentNullException(nameof(lengthCosts));

            // Rounding always works on actual length plus wastage, never on the actual length
            // alone.
            float totalLength = actualLength + wastageLength;
            float stockLength = totalLength;

            switch (rule.StockType)
            {
                case RoundingWastage.StockTypeEnum.Actual:
                    return stockLength;

                case RoundingWastage.StockTypeEnum.RoundUpIncrement:
                    return CalculateRoundUpIncrementLength(rule, stockLength, totalLength);

                case RoundingWastage.StockTypeEnum.RoundUpStock:
                    return CalculateRoundUpStockLength(rule, lengthCosts, stockLength, totalLength);

                default:
                    // Unlike wastage type, an unrecognised stock type throws instead of falling
                    // back, so adding a StockTypeEnum value needs a case here.
                    throw new NotImplementedException(string.Format("Unexpected rule.StockType value '{0}'", rule.StockType));
            }
        }

        private float CalculateRoundUpIncrementLength(
            LengthConsumptionRuleHandle rule,
            float stockLength,
            float totalLength)
        {
            // The sign of StockValue picks the direction: a positive value rounds up to the next
            // multiple and a negative value rounds down. Zero means no increment and returns the
            // length unchanged, which also avoids dividing by zero.
            int sign = Math.Sign(rule.StockValue);
            if (sign == 0)
                return stockLength;

            float roundingLength = Math.Abs(rule.StockValue);
            // For example, a total of 2520 with StockValue 300 gives 8.4, which is ceiled to 9 and
            // becomes 2700. With StockValue -300 it is floored to 8 and becomes 2400.
            stockLength = totalLength / roundingLength;
            stockLength = sign == 1 ? (float)Math.Ceiling(stockLength) : (float)Math.Floor(stockLength);
            stockLength *= roundingLength;
            return stockLength;
        }

        private float CalculateRoundUpStockLength(
            LengthConsumptionRuleHandle rule,
            IEnumerable<LengthCostHandle> lengthCosts,
            float stockLength,
            float totalLength)
        {
            // Only stocked lengths are considered, largest first. The same ordered sequence is
            // handed to the cost lookup, so the lookup sees stocked lengths only.
            IEnumerable<LengthCostHandle> orderedLengthCosts = lengthCosts
                .Where(lch => lch.IsStocked)
                .OrderByDescending(lch => lch.StockLength);
            LengthCostHandle largestNonBespoke = orderedLengthCosts.FirstOrDefault();

            // If there is no non-bespoke stock or the largest one can hold the total length, look up the stock length.
            if (largestNonBespoke == null || largestNonBespoke.StockLength + ConstantTable.CostLengthTolerance > totalLength)
            {
                // The out argument overwrites stockLength with the length chosen by the lookup.
                MaterialCostLogic.GetMaterialLengthCostBaseMethod(
                    totalLength,
                    Usage.None,
                    true,
                    orderedLengthCosts,
                    true,
                    out stockLength);
            }

            return stockLength;
        }

        /// <summary>
        /// Returns the QuantityConsumptionSchemes for the provided organization.
        /// </summary>
        /// <param name="org">The organization.</param>
        /// <returns>An IEnumerable of <see cref="QuantityConsumptionSchemeHandle"/>s.</returns>
        public IEnumerable<QuantityConsumptionSchemeHandle> GetQuantityConsumptionSchemes(IOrganization org)
        {
            return MaterialApi.Instance.GetCostingConfigurationBlock(org).QuantityConsumptionSchemeCollection;
        }

        /// <summary>
        /// Returns the QuantityConsumptionScheme for the provided scheme id, or null if such a scheme cannot be found.
        /// </summary>
        /// <param name="schemeId">The quantity consumption scheme id</param>
        /// <returns>A <see cref="QuantityConsumptionSchemeHandle"/>; null if not found.</returns>
        public QuantityConsumptionSchemeHandle GetQuantityConsumptionScheme(Guid schemeId)
        {
            if (schemeId != Guid.Empty)
            {
                foreach (BlockHandle block in _materialApi.DataHandle.GetConfigurationBlocks())
                {
                    QuantityConsumptionSchemeHandle scheme = block.QuantityConsumptionSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
                    if (scheme != null)
                        return scheme;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the quantity rounding wastage rule for the given length, or null if no rule applies.
        /// </summary>
        /// <param name="schemeId">The scheme id.</param>
        /// <param name="materialId">The MaterialID</param>
        /// <param name="appCatId">Application Category Id</param>
        /// <returns>Null if no rule applies.</returns>
        public QuantityConsumptionRuleHandle GetQuantityRoundingWastageRule(Guid schemeId, Guid materialId, Guid appCatId)
        {
            QuantityConsumptionSchemeHandle scheme = GetQuantityConsumptionScheme(schemeId);

            // Scheme not found, return null
            if (scheme == null)
                return null;

            // If appCatId is empty, it will pass this check, and will be tested
            // against a.ApplicationID[Guid.Empty] in a rule.
            if (appCatId != Guid.Empty && scheme.DisabledApplications.Any(id => id == appCatId))
                return null;

            // An application-specific rule is preferred. A rule with an empty ApplicationID is the
            // fallback for the material. When several rules match, the first in collection order
            // is used.
            QuantityConsumptionRuleHandle rule = scheme.QuantityConsumptionRuleCollection.FirstOrDefault(r => r.MaterialID == materialId && r.ApplicationID == appCatId);
            if (rule == null)
            {
                rule = scheme.QuantityConsumptionRuleCollection.FirstOrDefault(r => r.MaterialID == materialId && r.ApplicationID == Guid.Empty);
            }

            return rule;
        }

        /// <summary>
        /// Gets the quantity wastage for the given parameters, using GetQuantityRoundingWastageRule
        /// to determine the appropriate rule. If no rule is found, will return 0.
        /// </summary>
        /// <param name="schemeId">Id of the Quantity Consumption Scheme to use.</param>
        /// <param name="materialId">MaterialID</param>
        /// <param name="appCatId">Application Category Id</param>
        /// <param name="calculatedQuantity">The base calculated quantity of wastage required</param>
        /// <returns>The wastage quantity, or 0 if no rule applicable.</returns>
        public float GetWastageQuantity(Guid schemeId, Guid materialId, Guid appCatId, float calculatedQuantity)
        {
            QuantityConsumptionRuleHandle rule = GetQuantityRoundingWastageRule(schemeId, materialId, appCatId);
            if (rule == null)
                return 0;

            if (rule.WastageType == RoundingWastage.WastageTypeEnum.Percent)
                return (float)Math.Ceiling(calculatedQuantity * rule.WastageValue / 100);
            else if (rule.WastageType == RoundingWastage.WastageTypeEnum.RoundUpToNext)
            {
                // The wastage tops the quantity up to the next multiple of WastageValue. For
                // example, 41 with a multiple of 10 gives 9, and 40 gives 0. The quantity is
                // truncated to an integer first, so 41.7 is treated as 41. A WastageValue that
                // truncates to 0 makes the modulo throw DivideByZeroException.
                int quantity = (int)calculatedQuantity;
                int mod = quantity % (int)rule.WastageValue;
                return mod == 0 ? 0 : (int)rule.WastageValue - mod;
            }
            else
                return rule.WastageValue;
        }

        /// <summary>
        /// Returns the CostConsumptionSchemes for the provided organization.
        /// </summary>
        /// <param name="org">The organization.</param>
        /// <returns>An IEnumerable of <see cref="CostConsumptionSchemeHandle"/>s.</returns>
        public IEnumerable<CostConsumptionSchemeHandle> GetCostWastageSchemes(IOrganization org)
        {
            return MaterialApi.Instance.GetCostingConfigurationBlock(org).CostConsumptionSchemeCollection;
        }

        /// <summary>
        /// Gets the cost wastage rule for the given consumption scheme id.
        /// </summary>
        /// <param name="rules">The collection of rules to search; cannot be null.</param>
        /// <param name="productType">The product type to check; this will narrow the search collection.</param>
        /// <param name="materialCategoriesId">The material category to check; this will narrow the search collection.</param>
        /// <returns>The matching rule, or null if no rule was found.</returns>
        public CostConsumptionRuleHandle GetCostWastageRule(IEnumerable<CostConsumptionRuleHandle> rules, Common.CostConsumptionProductType productType, Guid materialCategoriesId)
        {
            if (rules == null)
                throw new ArgumentNullException(nameof(rules));

            // Both product type and material category must match exactly. There is no fallback to
            // a less specific rule, and the first match in collection order wins.
            return rules.FirstOrDefault(rule => rule.ProductType == productType && rule.MaterialCategoryId == materialCategoriesId);
        }

        /// <summary>
        /// Gets the cost wastage rule for the given consumption scheme id.
        /// </summary>
        /// <param name="schemeId">The cost consumption scheme id</param>
        /// <param name="productType">The product type to check</param>
        /// <param name="materialCategoriesId">The material category to check</param>
        /// <returns>The matching rule, or null if no scheme or rule was found.</returns>
        public CostConsumptionRuleHandle GetCostWastageRule(Guid schemeId, Common.CostConsumptionProductType productType, Guid materialCategoriesId)
        {
            if (schemeId == Guid.Empty)
                return null;

            CostConsumptionSchemeHandle costConsumptionScheme = null;

            foreach (BlockHandle block in _materialApi.DataHandle.GetConfigurationBlocks())
            {
                costConsumptionScheme = block.CostConsumptionSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
                if (costConsumptionScheme != null)
                {
                    // The first block containing the scheme decides the answer. If that scheme has
                    // no matching rule, null is returned without searching later blocks.
                    return GetCostWastageRule(costConsumptionScheme.CostConsumptionRuleCollection, productType, materialCategoriesId);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the adjusted cost for the given scheme id, product type and material category id.
        /// </summary>
        /// <param name="schemeId">The Cost Consumption Scheme Id</param>
        /// <param name="productType">The product type</param>
        /// <param name="materialCategoriesId">The material category id</param>
        /// <param name="originalCost">The original non-wastage adjusted cost</param>
        /// <returns>The adjusted cost, or the original cost if no appropriate rule was found.</returns>
        public float GetCostWastageAdjustedCost(Guid schemeId, Common.CostConsumptionProductType productType, Guid materialCategoriesId, float originalCost)
        {
            CostConsumptionRuleHandle rule = GetCostWastageRule(schemeId, productType, materialCategoriesId);
            if (rule != null)
            {
                // CostValue is a percentage uplift. For example, 10 on a cost of 200 gives 220,
                // and a negative value lowers the cost.
                return (1 + rule.CostValue / 100) * originalCost;
            }

            return originalCost;
        }

        /// <summary>
        /// Gets the Rounding Wastage Schemes for the optionally provided model and the provided schemeType.
        /// </summary>
        /// <param name="blockId">The OrganizationID</param>
        /// <param name="schemeType">The SchemeType</param>
        public IEnumerable<IdValuePair> GetRoundingWastageSchemeModels(Guid blockId, SchemeType schemeType)
        {
            BlockHandle blockHandle = MaterialApi.Instance.DataHandle.SelectBlockHandle(blockId);
            // An unrecognised scheme type returns an empty sequence rather than throwing. The
            // results are lazy Select projections over the block's collections.
            switch (schemeType)
            {
                case SchemeType.CostWastage:
                    return blockHandle.CostConsumptionSchemeCollection.Select(s => new IdValuePair(s.Id, s.Name));
                case SchemeType.LengthWastage:
                    return blockHandle.LengthConsumptionSchemeCollection.Select(s => new IdValuePair(s.Id, s.Name));
                case SchemeType.QuantityWastage:
                    return blockHandle.QuantityConsumptionSchemeCollection.Select(s => new IdValuePair(s.Id, s.Name));
                default:
                    return Enumerable.Empty<IdValuePair>();
            }

        }
    }
}
