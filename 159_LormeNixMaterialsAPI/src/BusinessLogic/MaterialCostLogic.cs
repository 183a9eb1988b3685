using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using Usage = LormeNix.MaterialManagement.BusinessInterfaces.Usage;

namespace LormeNix.Materials.API.BusinessLogic
{
    /// <summary>
    /// Converts costs between pricing units by first multiplying up to a whole-item cost and then
    /// dividing by the target unit's measure. It also picks stock-length costs and rounds lengths
    /// to stock steps.
    /// </summary>
    public static class MaterialCostLogic
    {
        #region Private Variables
        private static LormeNix.Materials.ModelAccess.DataHandle _dataHandle { get { return MaterialApi.Instance.DataHandle; } }
        #endregion

        #region Constructors
        static MaterialCostLogic()
        {
            // Runs once before first use, so the model is registered before the data handle is
            // read.
            MaterialApi.Instance.RegisterModel();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method takes the current cost of a product cost and converts it to the new cost per.
        /// 
        /// Note: This method is designed for a product cost.
        /// </summary>
        /// <param name="newCost">The new cost delivered.</param>
        /// <param name="cost">The current cost to be converted.</param>
        /// <param name="newCostPer">The new cost per to convert the current cost to.</param>
        /// <param name="isPrice">If the cost is preferd as a price over a cost.</param>
        /// <param name="roundedLength">The length that the material will be rounded up to.</param>
        /// <returns></returns>
        public static bool CostPerConverter(out float newCost, ProductCostHandle cost, UnitBaseHandle newCostPer, bool isPrice, float roundedLength)
        {
            // Set up front so every failure path leaves -1.
            newCost = -1f;

            //validation
            if (cost == null)
                return false;

            //grab the distance either direct or calculated
            float cCost = isPrice ? cost.Price : cost.Cost;
            var currentCostPer = UnitBaseHandle.Get(cost.UnitBaseType);

            // When the units already match, nothing is looked up and Cost or Price passes straight
            // through.
            if (currentCostPer == newCostPer)
            {
                newCost = cCost;
                return true;
            }

            var material = MaterialApi.Definitions.FindMaterialModel(cost.MaterialCategoryID, cost.MaterialID);
            int quantity = 1;
            if (cost.CostingMethod == CostingMethod.Pack)
            {
                // A pack cost covers the whole pack, so the aggregate product's quantity scales
                // both conversion steps. This throws if the category or the aggregate entry is
                // missing.
                var item = _dataHandle.MaterialCategoryCollection.Find(material.MaterialCategoryId).AggregateProductCollection.FirstOrDefault(ap => ap.MaterialId == material.Id);
                quantity = item.Quantity;
            }

            //convert the currentCostPer to one unit distance, then to the new costing distance,
            //and return the final calculated cost if successful
            if (ConvertCostingEach(ref cCost, material, currentCostPer, false, roundedLength, quantity))
            {
                // Both steps must succeed. If either measure is near zero the result stays -1
                // rather than a divide-by-zero value.
                if (ConvertCostingEach(ref cCost, material, newCostPer, true, roundedLength, quantity))
                {
                    newCost = cCost;
                    return true;
                }
            }

            newCost = -1f;
            return false;
        }
        /// <summary>
        /// This method takes the current cost of a length cost and converts it to the new cost per.
        /// 
        /// Note: This method is designed for a length cost.
        /// </summary>
        /// <param name="newCost">The new cost delivered.</param>
        /// <param name="material">The material the cost is for.</param>
        /// <param name="cost">The current cost to be converted.</param>
        /// <param name="newCostPer">The new cost per to convert the current cost to.</param>
        /// <param name="isPrice">If the cost is preferd as a price over a cost.</param>
        /// <param name="roundedLength">The length that the material will be rounded up to.</param>
        /// <param name="quantity">The quantity of the product.</param>
        /// <returns></returns>
        public static bool CostPerConverter(out float newCost, IMaterialModel material, LengthCostHandle cost, UnitBaseHandle newCostPer, bool isPrice, float roundedLength, int quantity)
        {
            newCost = -1f;

            //validation

            if (cost == null)
                return false;

            //grab the distance either direct or calculated
            float cCost = isPrice ? cost.Price : cost.Cost;

            var currentCostPer = cost.UnitBaseType;
            // Compares the unit type enum directly; this overload is for a material model.
            if (currentCostPer == newCostPer.Type)
            {
                newCost = cCost;
                return true;
            }

            var currentCommon = UnitBaseHandle.Get(currentCostPer);

            //convert the currentCostPer to one unit distance, then to the new costing distance,
            //and return the final calculated cost if successful
            if (ConvertCostingEach(ref cCost, material, currentCommon, false, roundedLength, quantity))
            {
                // Example: 30 per length on a 10-long piece with quantity 1. Step one multiplies
                // by 10 to give 300, and step two to Piece leaves 300.
                if (ConvertCostingEach(ref cCost, material, newCostPer, true, roundedLength, quantity))
                {
                    newCost = cCost;
                    return true;
                }
            }
            newCost = -1f;
            return false;
        }
        /// <summary>
        /// This method takes the current cost of a length cost and converts it to the new cost per.
        /// 
        /// Note: This method is designed for a length cost for an IMaterialProduct
        /// </summary>
        /// <param name="newCost">The new cost delivered.</param>
        /// <param name="material">The material the cost is for.</param>
        /// <param name="cost">The current cost to be converted.</param>
        /// <param name="newCostPer">The new cost per to convert the current cost to.</param>
        /// <param name="isPrice">If the cost is preferd as a price over a cost.</param>
        /// <param name="roundedLength">The length that the material will be rounded up to.</param>
        /// <param name="quantity">The guantity of the material.</param>
        public static bool CostPerConverter(out float newCost, IMaterialProduct material, LengthCostHandle cost, UnitBaseHandle newCostPer, bool isPrice, float roundedLength, int quantity)
        {
            // Same flow as the model overload, but uses the product-handle conversion, which
            // handles hybrid and odd-size materials.
            newCost = -1f;

            //validation
            if (cost == null)
                return false;

            //grab the distance either direct or calculated
            float cCost = isPrice ? cost.Price : cost.Cost;

            var currentCostPer = cost.UnitBaseType;
            if (currentCostPer == newCostPer.Type)
            {
                newCost = cCost;
                return true;
            }

            var currentCommon = UnitBaseHandle.Get(currentCostPer);

            //convert the currentCostPer to one unit distance, then to the new costing distance,
            //and return the final calculated cost if successful
            if (ConvertCostingEach(ref cCost, material, currentCommon, false, roundedLength, quantity))
            {
                if (ConvertCostingEach(ref cCost, material, newCostPer, true, roundedLength, quantity))
                {
                    newCost = cCost;
                    return true;
                }
            }

            newCost = -1f;
            return false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Scales newCost by this material's measure in costingUnit. When isTargetUnit is false it
        /// multiplies, turning a per-unit cost into a whole cost. When it is true it divides,
        /// giving a per-unit cost. Piece is always factor 1, and None throws.
        /// </summary>
        private static bool ConvertCostingEach(ref float newCost, IMaterialModel v5mat, UnitBaseHandle costingUnit, bool isTargetUnit, float roundedLength, int quantity)
        {
            if (costingUnit == UnitBaseHandle.Piece)
                return true;

            if (costingUnit == UnitBaseHandle.None)
                throw new InvalidOperationException("The product cost unit base should never be of type None.");

            //retrieve a few things from our Material to make this code simpler later on
            var mat = v5mat.Entity;
            float costingEach = 1f;
            // The material's own length wins over roundedLength when it implements length, so
            // roundedLength only applies to materials without one.
            float length = roundedLength;


            var hasLength = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasLength;

            if (hasLength != null)
                length = hasLength.Length;


            //common costing ways.
            if (costingUnit == UnitBaseHandle.AreaSmall)
            {
                var intf = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasArea;
                if (intf != null)
                    costingEach = intf.Area * quantity;
            }
            else if (costingUnit == UnitBaseHandle.Weight)
            {
                var intf = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasWeight;
                if (intf != null)
                {
                    costingEach = intf.Weight * quantity;
                }
            }
            else if (costingUnit == UnitBaseHandle.Length)
            {
                // When there is no positive length, the factor falls back to the quantity alone
                // instead of zero.
                costingEach = length > 0 ? length * quantity : quantity;
            }
            else if (costingUnit == UnitBaseHandle.Actual_Volume)
            {
                var intfw = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasWidth;
                var intfd = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasDepth;
                if (intfw != null && intfd != null)
                {
                    // Example: length 8, width 2, depth 4 and quantity 1 give a factor of 64. If
                    // the width or depth interface is missing, the factor stays 1.
                    costingEach = length > 0 ? length * intfw.Width * intfd.Depth * quantity : quantity;
                }
            }
            else if (costingUnit == UnitBaseHandle.Nominal_Volume)
            {
                var intf = mat as LormeNix.MaterialManagement.BusinessInterfaces.IHasNominals;
                if (intf != null)
                    costingEach = length > 0 ? length * intf.NominalDepth * intf.NominalWidth * quantity : quantity;
            }



            //send back the adjustments to the current cost.
            if (Math.Abs(costingEach) < 0.00001f)
                return false;

            if (isTargetUnit)
                costingEach = 1f / costingEach;

            newCost = newCost * costingEach;
            return true;
        }
        private static bool ConvertCostingEach(ref float newCost, IMaterialProduct mat, UnitBaseHandle costingUnit, bool isTargetUnit, float roundedLength, int quantity)
        {
            if (costingUnit == UnitBaseHandle.Piece)
                return true;

            if (costingUnit == UnitBaseHandle.None)
                throw new InvalidOperationException("The product cost unit base should never be of type None.");


            float costingEach = 1f;
            float length = roundedLength;


            var hasLength = mat as IHasLength;
            if (hasLength != null)
                length = hasLength.Length;

            //Special Case - Hybrid
            if (mat is HybridHandle)
            {
                // A hybrid is measured by its first material, read as timber. The length was taken
                // from the hybrid itself before this swap.
                var lumberKey = (mat as HybridHandle).MaterialKeys.First();
                mat = _dataHandle.MaterialCategoryCollection[lumberKey] as TimberHandle;
            }

            //common costing ways.
            if (costingUnit == UnitBaseHandle.AreaSmall)
            {
                var intf = mat as IHasArea;
                if (intf != null)
                    costingEach = intf.Area * quantity;
            }
            else if (costingUnit == UnitBaseHandle.Weight)
            {
                var intf = mat as IHasWeight;
                if (intf != null)
                {
                    costingEach = intf.Weight * quantity;
                }
            }
            else if (costingUnit == UnitBaseHandle.Length)
            {
                costingEach = length > 0 ? length * quantity : quantity;
            }
            else if (costingUnit == UnitBaseHandle.Actual_Volume)
            {
                var intfw = mat as IHasWidth;
                var intfd = mat as IHasDepth;
                var intf = mat as IOddSize;

                if (intf != null)
                {
                    // Odd sizes use their undersized dimensions for actual volume, in preference
                    // to plain width and depth.
                    costingEach = length > 0 ? length * intf.WidthUndersize * intf.DepthUndersize * quantity : quantity; ;
                }
                else if (intfw != null && intfd != null)
                {
                    costingEach = length > 0 ? length * intfw.Width * intfd.Depth * quantity : quantity;
                }
            }
            else if (costingUnit == UnitBaseHandle.Nominal_Volume)
            {
                IHasNominals intf = mat as IHasNominals;
                if (mat is OddSizeHandle)
                {
                    var lumberKey = (mat as OddSizeHandle).ParentLumberKey;
                    // Nominal volume for an odd size comes from its parent timber's nominal sizes.
                    intf = _dataHandle.MaterialCategoryCollection[lumberKey] as TimberHandle;
                }

                if (intf != null)
                    costingEach = length > 0 ? length * intf.NominalDepth * intf.NominalWidth * quantity : quantity;
            }


            //send back the adjustments to the current cost.
            if (Math.Abs(costingEach) < 0.00001f)
                return false;

            if (isTargetUnit)
                costingEach = 1f / costingEach;

            newCost = newCost * costingEach;
            return true;
        }

        internal static LengthCostHandle GetMaterialCost(float materialLength, StockLengthUsageTypes usage, bool checkFlagIsSet, ProductCostHandle productCost, out float roundedLength)
        {
            // A null product cost is treated as an empty list, so the result is null with only
            // roundedLength set.
            return GetMaterialLengthCostBaseMethod(materialLength, usage, checkFlagIsSet, productCost?.LengthCostCollection ?? Enumerable.Empty<LengthCostHandle>(), true, out roundedLength);
        }
        public static LengthCostHandle GetMaterialLengthCostBaseMethod(float materialLength, Usage usage, bool checkFlagIsSet, IEnumerable<LengthCostHandle> costs, bool getCost, out float roundedLength)
        {

            return GetMaterialLengthCostBaseMethod(materialLength, (StockLengthUsageTypes)usage, checkFlagIsSet, costs, getCost, out roundedLength);

        }

        public static LengthCostHandle GetMaterialLengthCostBaseMethod(float materialLength, StockLengthUsageTypes usage, bool checkFlagIsSet, IEnumerable<LengthCostHandle> costs, bool getCost, out float roundedLength)
        {
            // roundedLength is always set, even when there are no costs to choose from.
            roundedLength = GetRoundedStockLength(materialLength);
            if (costs == null || !costs.Any())
                return null;

            // Sorted by stock length ascending, so the first valid entry is the shortest one that
            // fits.
            var sortedCosts = costs.OrderBy(mc => mc.StockLength);

            LengthCostHandle validLengthCost;
            if (getCost)
            {
                validLengthCost = sortedCosts.FirstOrDefault(mc => IsValidCost(mc, materialLength, usage, checkFlagIsSet));
            }
            else
            {
                validLengthCost = sortedCosts.FirstOrDefault(mc => IsValidInStock(mc, materialLength, usage, checkFlagIsSet));
            }

            if (validLengthCost != null)
            {
                // A normal match reports its stock length as the rounded length. An over-length
                // match keeps the stepped value.
                if (!validLengthCost.IsOverLength)
                    roundedLength = validLengthCost.StockLength;
            }
            else
                validLengthCost = sortedCosts.FirstOrDefault(mc => mc.IsRandomLength);

            return validLengthCost;
        }
        //Not a great name for this method, but the reason is that below tolerance we don't want to round up as we already are within a 'stock' length.
        internal static float GetRoundedStockLength(float materialLength)
        {
            float rMaterialLength = 0;
            float livingStockLength = 0;
            if (UnitsAPI.Instance.CurrentUnitScheme.Metric == false)
            {
                livingStockLength = 12f;
            }
            else
            {
                livingStockLength = 300f;
            }
            if (materialLength > 0)
            {
                var modulus = materialLength % livingStockLength;
                if (modulus == 0)
                {
                    rMaterialLength = materialLength;
                }
                else
                {
                    // Example in imperial, assuming the tolerance is below 2: 26 gives a remainder
                    // of 2, so the result is 12 × (2 + 1) = 36.
                    rMaterialLength = livingStockLength * (((int)(materialLength / livingStockLength)) + (modulus >= ConstantTable.CostLengthTolerance ? 1 : 0));
                }
            }
            return rMaterialLength ;
        }

        private static bool IsValidInStock(LengthCostHandle cost, float materialLength, Usage usage, bool checkFlagIsSet)
        {
            return IsValidCostOrStock(cost, materialLength, usage, checkFlagIsSet, false);
        }
        private static bool IsValidInStock(LengthCostHandle cost, float materialLength, StockLengthUsageTypes usage, bool checkFlagIsSet)
        {
            return IsValidCostOrStock(cost, materialLength, usage, checkFlagIsSet, false);
        }

        private static bool IsValidCost(LengthCostHandle cost, float materialLength, Usage usage, bool checkFlagIsSet)
        {
            return IsValidCostOrStock(cost, materialLength, usage, checkFlagIsSet, true);
        }
        private static bool IsValidCost(LengthCostHandle cost, float materialLength, StockLengthUsageTypes usage, bool checkFlagIsSet)
        {
            return IsValidCostOrStock(cost, materialLength, usage, checkFlagIsSet, true);
        }

        private static bool IsValidCostOrStock(LengthCostHandle cost, float materialLength, Usage usage, bool checkFlagIsSet, bool getValidCost)
        {

            return IsValidCostOrStock(cost, materialLength, (StockLengthUsageTypes)usage, checkFlagIsSet, getValidCost);

        }

        private static bool IsValidCostOrStock(LengthCostHandle cost, float materialLength, StockLengthUsageTypes usage, bool checkFlagIsSet, bool getValidCost)
        {
            if (cost == null)
                return false;

            // Random-length entries never match here; they are only a fallback.
            if (cost.IsRandomLength)
                return false;

            // A usage of None matches every entry; otherwise the entry must share at least one
            // usage bit.
            if (usage != StockLengthUsageTypes.None && (cost.Usage & usage) == StockLengthUsageTypes.None)
                return false;

            if (checkFlagIsSet)
            {
                // Costing lookups need only the costing flag, while stock lookups also need the
                // stocked flag.
                if (!cost.IsUsedForCosting || (!getValidCost && !cost.IsStocked))
                    return false;
            }

            var exactMatch = Math.Abs(cost.StockLength - materialLength) < ConstantTable.CostLengthTolerance;

            // if just a piece
            if ((cost.Usage & StockLengthUsageTypes.JustPiece) == StockLengthUsageTypes.JustPiece)
                return exactMatch;

            // Otherwise any stock length at least as long as the material fits, or one just short
            // of it within tolerance.
            return cost.StockLength >= materialLength || exactMatch;
        }
        #endregion
    }
}
