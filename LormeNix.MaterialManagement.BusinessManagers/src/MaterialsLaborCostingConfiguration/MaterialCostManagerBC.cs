using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Legacy;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;
using MaterialCost = LormeNix.MaterialManagement.BusinessEntities.MaterialCost;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of material costs: the costs of a cost effective date come from the
    /// material business model's cost cache, and the stock length picked for a member length follows
    /// the costing rules of the stock lengths (usage, costing and stocked flags, random lengths as
    /// the fallback).
    /// </summary>
    public static class MaterialCostManagerBC
    {
        /// <summary>
        /// Loads every cost of the effective date into the cost cache at once.
        /// </summary>
        public static void BulkLoadByParent(CostEffectiveDate costEffectiveDate)
        {
            if (costEffectiveDate == null)
                return;
            DataModel.Instance.MaterialCostCache.GetMaterialCosts(GetEffectiveDateModel(costEffectiveDate));
        }

        /// <summary>
        /// The costs of a material at an effective date; empty when either is missing.
        /// </summary>
        public static IEnumerable<IMaterialCost> GetMaterialCosts(IMaterial material, CostEffectiveDate costEffectiveDate)
        {
            if (material == null || costEffectiveDate == null)
                return Enumerable.Empty<IMaterialCost>();
            return DataModel.Instance.MaterialCostCache.GetMaterialCosts(GetEffectiveDateModel(costEffectiveDate), material.Id)
                .Select(model => (IMaterialCost)model.Entity).ToList();
        }

        /// <summary>
        /// The aggregate costs of a material at an effective date. Unless inventory is checked, an
        /// aggregate whose costs were not yet read has them read with the date.
        /// </summary>
        public static IEnumerable<IMaterialCost> GetAggregateMaterialCosts(IMaterial material, CostEffectiveDate costEffectiveDate, bool checkingForInventory)
        {
            return GetMaterialCosts(material, costEffectiveDate).OfType<MaterialCost>().Where(cost => cost.IsAggregate).Cast<IMaterialCost>().ToList();
        }

        /// <summary>
        /// The costs of an effective date by material.
        /// </summary>
        public static MaterialCostMap GetMaterialCostsMap(CostEffectiveDate costEffectiveDate)
        {
            return new MaterialCostMap(DataModel.Instance.CostEffectiveDateCache.BuildEffectiveDateKey(costEffectiveDate), DataModel.Instance);
        }

        /// <summary>
        /// The stock length cost used to cost a member of the length: the shortest stock length of
        /// the usage that holds it (an exact match only for a piece), else the random length.
        /// roundedLength is the stock length chosen, or the length stepped up to the next foot
        /// (300 metric) when an over length or nothing was chosen.
        /// </summary>
        public static StockLengthMaterialCost GetMaterialCost(float materialLength, Usage usage, bool checkFlagIsSet, IEnumerable<StockLengthMaterialCost> costs, out float roundedLength)
        {
            return GetLengthCost(materialLength, usage, checkFlagIsSet, costs, true, out roundedLength);
        }

        /// <summary>
        /// As GetMaterialCost, but a stocked length is needed when the flags are checked.
        /// </summary>
        public static StockLengthMaterialCost GetMaterialStock(float materialLength, Usage usage, bool checkFlagIsSet, IEnumerable<StockLengthMaterialCost> costs, out float roundedLength)
        {
            return GetLengthCost(materialLength, usage, checkFlagIsSet, costs, false, out roundedLength);
        }

        /// <summary>
        /// The longest stocked length of the usage (no random or over length), or -1 when there is
        /// none.
        /// </summary>
        public static float GetMaterialMaxLengthBaseMethod(IMaterial material, Usage usage, CostEffectiveDate costEffectiveDate)
        {
            if (material == null)
                return -1.0f;
            var longest = GetMaterialCosts(material, costEffectiveDate).OfType<StockLengthMaterialCost>()
                .Where(cost => cost.IsStocked && (cost.LengthUsage & usage) != Usage.None && !cost.IsRandomLength && !cost.IsOverLength)
                .OrderByDescending(cost => cost.StockLength)
                .FirstOrDefault();
            return longest == null ? -1.0f : longest.StockLength;
        }

        public static bool CostPerConverter(out float newCost, IMaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice)
        {
            return CostPerConverter(out newCost, cost, newCostPer, isPrice, -1f);
        }

        public static bool CostPerConverter(out float newCost, IMaterialCost cost, CostingUnitBaseType newCostPer, float roundedLength)
        {
            return CostPerConverter(out newCost, cost, newCostPer, false, roundedLength);
        }

        /// <summary>
        /// Converts a cost (or its price) to the given unit: per unit (a piece), per foot or per
        /// length of the member, or left in the cost's own unit (Default). The member length is the
        /// rounded length when given, else the cost's stock length. False, with -1, when the cost is
        /// missing or has no length to convert by.
        /// </summary>
        public static bool CostPerConverter(out float newCost, IMaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice, float roundedLength)
        {
            var materialCost = cost as MaterialCost;
            if (materialCost == null)
            {
                newCost = -1;
                return false;
            }

            float value = isPrice ? materialCost.Price : materialCost.Cost;
            var stockLengthCost = materialCost as StockLengthMaterialCost;
            float length = roundedLength > 0 ? roundedLength : (stockLengthCost != null ? stockLengthCost.StockLength : 0f);

            switch (newCostPer)
            {
                case CostingUnitBaseType.Default:
                case CostingUnitBaseType.Undefined:
                    newCost = value;
                    return true;
                case CostingUnitBaseType.Unit:
                case CostingUnitBaseType.Piece:
                    // A stock length cost is given per length; a piece costs the whole length.
                    newCost = stockLengthCost != null ? value * length : value;
                    return stockLengthCost == null || length > 0;
                case CostingUnitBaseType.Length:
                case CostingUnitBaseType.Foot:
                    if (stockLengthCost == null)
                    {
                        if (length <= 0)
                        {
                            newCost = -1;
                            return false;
                        }
                        newCost = value / length;
                    }
                    else
                    {
                        newCost = value;
                    }
                    // The model length is inches (imperial): a foot is twelve of them.
                    if (newCostPer == CostingUnitBaseType.Foot)
                        newCost *= 12f;
                    return true;
                default:
                    newCost = value;
                    return true;
            }
        }

        public static MaterialCost CreateStockLengthMaterialCostByParent(CostEffectiveDate costEffectiveDate, Material material)
        {
            return new StockLengthMaterialCost(material, costEffectiveDate);
        }

        public static MaterialCost CreateNonStockLengthMaterialCostByParent(CostEffectiveDate costEffectiveDate, Material material)
        {
            return new NonStockLengthMaterialCost(true, 0, 0, material, costEffectiveDate, default(BusinessEntities.CostingUnitBaseType), false);
        }

        /// <summary>
        /// A new cost is costed per lineal length when it is a stock length cost, else each.
        /// </summary>
        public static void SetCostDefaultUnit(MaterialCost cost)
        {
            cost.BasedUnitsType = cost.IsStockLength ? BusinessEntities.CostingUnitBaseType.Lineal : BusinessEntities.CostingUnitBaseType.Each;
        }

        public static void Insert(MaterialCost cost)
        {
            DataModel.Instance.MaterialCostCache.Insert(cost);
        }

        public static void Update(MaterialCost cost)
        {
            DataModel.Instance.MaterialCostCache.Update(cost);
        }

        public static void Delete(MaterialCost cost)
        {
            DataModel.Instance.MaterialCostCache.Delete(cost);
        }

        private static CostEffectiveDateModel GetEffectiveDateModel(CostEffectiveDate costEffectiveDate)
        {
            return DataModel.Instance.CostEffectiveDateCache[DataModel.Instance.CostEffectiveDateCache.BuildEffectiveDateKey(costEffectiveDate)];
        }

        private static StockLengthMaterialCost GetLengthCost(float materialLength, Usage usage, bool checkFlagIsSet, IEnumerable<StockLengthMaterialCost> costs, bool getCost, out float roundedLength)
        {
            roundedLength = GetRoundedStockLength(materialLength);
            if (costs == null || !costs.Any())
                return null;

            var sortedCosts = costs.OrderBy(cost => cost.StockLength);
            var validCost = sortedCosts.FirstOrDefault(cost => IsValidCostOrStock(cost, materialLength, usage, checkFlagIsSet, getCost));
            if (validCost != null)
            {
                if (!validCost.IsOverLength)
                    roundedLength = validCost.StockLength;
            }
            else
            {
                validCost = sortedCosts.FirstOrDefault(cost => cost.IsRandomLength);
            }
            return validCost;
        }

        /// <summary>
        /// Below the tolerance a length is already a stock length; above it, it steps up to the
        /// next foot (300 metric).
        /// </summary>
        private static float GetRoundedStockLength(float materialLength)
        {
            float step = UnitsAPI.Instance.InternalUnits == InternalUnits.Metric ? 300f : 12f;
            if (materialLength <= 0)
                return 0;
            float modulus = materialLength % step;
            if (modulus == 0)
                return materialLength;
            return step * ((int)(materialLength / step) + (modulus >= ConstantTable.CostLengthTolerance ? 1 : 0));
        }

        private static bool IsValidCostOrStock(StockLengthMaterialCost cost, float materialLength, Usage usage, bool checkFlagIsSet, bool getValidCost)
        {
            if (cost == null || cost.IsRandomLength)
                return false;
            if (usage != Usage.None && (cost.LengthUsage & usage) == Usage.None)
                return false;
            if (checkFlagIsSet && (!cost.IsUsedForCosting || (!getValidCost && !cost.IsStocked)))
                return false;
            bool exactMatch = Math.Abs(cost.StockLength - materialLength) < ConstantTable.CostLengthTolerance;
            if ((cost.StockLengthUsage & StockLengthUsageTypes.Precut) == StockLengthUsageTypes.Precut)
                return exactMatch;
            return cost.StockLength >= materialLength || exactMatch;
        }
    }
}
