/*
 * Orders materials by price under one effective date. Compare looks up each material's cost entry
 * by category ID and material ID and starts from its piece-based price. It replaces that price
 * with a length-based price when the entry is length-based and a length cost is found. It then
 * returns the sign of the difference, swapped for descending order.
 */
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Linq;

namespace LormeNix.Materials.View
{
    public class PriceSortCriteria : MaterialSortCriteria
    {
        private EffectiveDateHandle _effectiveDate;

        public EffectiveDateHandle EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }

        public PriceSortCriteria(EffectiveDateHandle effectiveDate)
            : this(
                effectiveDate, true, SortDirection.Ascend)
        {
        }

        public PriceSortCriteria(EffectiveDateHandle effectiveDate, bool isChecked, SortDirection sortDirection)
            : base(
                isChecked, "Price", Resource.CommonSortProperty_Price, sortDirection, SortDirection.SimpleList)
        {
            _effectiveDate = effectiveDate;
        }

        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            // A material with no cost entry is placed after every priced material, and unpriced
            // materials compare equal to one another.
            ProductCostHandle priceX = _effectiveDate.ProductCostCollection.Find(x.MaterialCategoryID, x.Id);
            ProductCostHandle priceY = _effectiveDate.ProductCostCollection.Find(y.MaterialCategoryID, y.Id);
            if (priceX == null || priceY == null)
            {
                // Worked cases: x missing and y present gives 1 - 0 = 1, x present and y missing
                // gives 0 - 1 = -1, and both missing give 0. This runs before the direction check,
                // so descending order keeps missing entries last.
                return (priceX == null ? 1 : 0) - (priceY == null ? 1 : 0);
            }

            float costX;
            // Both piece-based prices are taken first, so a length-based entry whose length cost
            // lookup returns null keeps its piece-based price instead of 0.
            MaterialListCostSortLogic.GetPieceBasedPriceForSorting(priceX, out costX);

            float costY;
            MaterialListCostSortLogic.GetPieceBasedPriceForSorting(priceY, out costY);

            if (priceX.CostingMethod == CostingMethod.LengthBased && priceX.LengthCostCollection.Any())
            {
                var lengthBasedCost = MaterialListCostSortLogic.FindLengthCostForSorting(priceX);
                if (lengthBasedCost != null)
                {
                    MaterialListCostSortLogic.GetLengthBasedPriceForSorting(x, lengthBasedCost, out costX);
                }
            }

            if (priceY.CostingMethod == CostingMethod.LengthBased && priceY.LengthCostCollection.Any())
            {
                var lengthBasedCost = MaterialListCostSortLogic.FindLengthCostForSorting(priceY);
                if (lengthBasedCost != null)
                {
                    MaterialListCostSortLogic.GetLengthBasedPriceForSorting(y, lengthBasedCost, out costY);
                }
            }

            // For example, costX 10 and costY 7 give Sign(3) = 1 ascending, which places y first,
            // and -1 descending.
            if (SortDirection != SortDirection.Ascend)
            {
                return Math.Sign(costY - costX);
            }
            return Math.Sign(costX - costY);
        }
    }
}
