using System;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Common;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Hanger price sorting criteria
    /// </summary>
    public class HangerPriceSortCriteria : MaterialSortCriteria
    {
        private readonly EffectiveDateHandle _effectiveDate;

        public HangerPriceSortCriteria(EffectiveDateHandle effectiveDate) : this(effectiveDate, true, SortDirection.Ascend) { }

        public HangerPriceSortCriteria(EffectiveDateHandle effectiveDate, bool isChecked, SortDirection sortDirection)
            : base(isChecked, "HangerPrice", Resource.CommonSortProperty_HangerPrice, sortDirection, SortDirection.SimpleList)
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

            if(pcy == null)
            {
                return -1;
            }

            float vx = pcx.Price;
            float vy = pcy.Price;

            // Every direction other than Ascend, Custom included, sorts descending.
            if (this.SortDirection != SortDirection.Ascend)
            {
                // Math.Sign returns -1, 0 or 1 from the float difference. Example: 3.5 and 2.0
                // give 1. A NaN price throws ArithmeticException.
                return Math.Sign(vy - vx);
            }

            return Math.Sign(vx - vy);
        }
    }
}
