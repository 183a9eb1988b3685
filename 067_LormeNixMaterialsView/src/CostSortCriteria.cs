/*
 * Orders materials by cost under one effective date, for use as a sort criterion. Compare finds
 * each material's cost entry in the effective date's cost collection by category ID and material
 * ID. It then derives one number per material from either its length-based or its piece-based
 * cost. It returns the sign of the difference between the two numbers, swapped for descending
 * order.
 */
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Linq;
namespace LormeNix.Materials.View
{
    public class CostSortCriteria : MaterialSortCriteria
    {
        /// <summary>
        /// Read on every Compare call, so replacing EffectiveDate switches which cost collection
        /// later comparisons use.
        /// </summary>
        private EffectiveDateHandle _effectiveDate;

        public EffectiveDateHandle EffectiveDate
        {
            get { return _effectiveDate; }
            set { _effectiveDate = value; }
        }

        public CostSortCriteria(EffectiveDateHandle effectiveDate)
            : this(
                effectiveDate, true, SortDirection.Ascend)
        {
        }

        public CostSortCriteria(EffectiveDateHandle effectiveDate, bool isChecked, SortDirection sortDirection)
            : base(
                isChecked, "Cost", Resource.CommonSortProperty_Cost, sortDirection, SortDirection.SimpleList)
        {
            _effectiveDate = effectiveDate;
        }

        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            // A material with no cost entry sorts after every material that has one.
            ProductCostHandle priceX = _effectiveDate.ProductCostCollection.Find(x.MaterialCategoryID, x.Id);
            ProductCostHandle priceY = _effectiveDate.ProductCostCollection.Find(y.MaterialCategoryID, y.Id);
            // Missing entries are handled before the direction check, so they stay at the end in
            // descending order too, and two missing entries tie.
            if (priceX == null)
            {
                return priceY == null ? 0 : 1;
            }

            if (priceY == null)
            {
                return -1;
            }
			
            // Stays 0 when a length-based entry yields no length cost from
            // FindLengthCostForSorting. A length-based entry with an empty length list goes to the
            // piece-based branch instead.
            float costX = 0;
            float costY = 0;
            // Does length-based cost win?
            if (priceX.CostingMethod == CostingMethod.LengthBased && priceX.LengthCostCollection.Any())
            {
                var lengthBasedCost = MaterialListCostSortLogic.FindLengthCostForSorting(priceX);
                if (lengthBasedCost != null)
                {
                    MaterialListCostSortLogic.GetLengthBasedCostForSorting(x, lengthBasedCost, out costX);
                }
            }
            else
            {
                MaterialListCostSortLogic.GetPieceBasedCostForSorting(priceX, out costX);
            }

            if (priceY.CostingMethod == CostingMethod.LengthBased && priceY.LengthCostCollection.Any())
            {
                var lengthBasedCost = MaterialListCostSortLogic.FindLengthCostForSorting(priceY);
                if (lengthBasedCost != null)
                {
                    MaterialListCostSortLogic.GetLengthBasedCostForSorting(y, lengthBasedCost, out costY);
                }
            }
            else
            {
                MaterialListCostSortLogic.GetPieceBasedCostForSorting(priceY, out costY);
            }

            // Descending swaps the operands: costX 2.5 and costY 4.0 give Sign(-1.5) = -1
            // ascending, so x comes first, and Sign(1.5) = 1 descending.
            if (SortDirection != SortDirection.Ascend)
            {
                return Math.Sign(costY - costX);
            }
            return Math.Sign(costX - costY);
        }
    }
}
