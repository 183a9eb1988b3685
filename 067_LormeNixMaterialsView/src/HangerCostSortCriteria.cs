using System;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Hanger sort criteria
    /// </summary>
    public class HangerCostSortCriteria : MaterialSortCriteria
    {
        private readonly EffectiveDateHandle _effectiveDate;

        public HangerCostSortCriteria(EffectiveDateHandle effectiveDate) : this(effectiveDate, true, SortDirection.Ascend) { }

        public HangerCostSortCriteria(EffectiveDateHandle effectiveDate, bool isChecked, SortDirection sortDirection)
            : base(isChecked, "HangerCost", Resource.CommonSortProperty_HangerCost, sortDirection, SortDirection.SimpleList)
        {
            _effectiveDate = effectiveDate;
        }

        /// <summary>
        /// Evaluate the materials.
        /// </summary>
        /// <param name="x">A material.</param>
        /// <param name="y">Another material.</param>
        /// <returns>-1 if x preceeds y, 0 if equal, 1 if x succeeds y</returns>
        public override int Compare(MaterialHandle x, MaterialHandle y)
        {
            var pcx = _effectiveDate.ProductCostCollection.Find(x.MaterialCategoryID, x.Id);
            var pcy = _effectiveDate.ProductCostCollection.Find(y.MaterialCategoryID, y.Id);
            if (pcx == null)
            {
                // A material with no cost entry sorts after every material that has one.
                return pcy == null ? 0 : 1;
            }

            if (pcy == null)
            {
                return -1;
            }

            float vx = pcx.Cost;
            float vy = pcy.Cost;

            // Anything other than Ascend, Custom included, sorts descending.
            if (this.SortDirection != SortDirection.Ascend)
            {
                return Math.Sign(vy - vx);
            }

            // Math.Sign throws ArithmeticException if a cost is NaN.
            return Math.Sign(vx - vy);
        }
    }
}
