using System;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Clipboard element for a single point aggregate product cost
    /// </summary>
    [Serializable]
    internal class ClipboardAggregateProductCostItem : ClipboardProductCostItem
    {
        /// <summary>
        /// The id is fixed at construction and travels with the serialized clipboard item, so a
        /// paste can find the aggregate product the cost belonged to.
        /// </summary>
        private readonly Guid _parentMaterialId;

        #region Accessors

        /// <summary>
        /// The parent AggregateProduct
        /// </summary>
        public Guid ParentMaterialId
        {
            get
            {
                return _parentMaterialId;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Catch-all constructor
        /// </summary>
        /// <param name="productCost">The product cost relationship</param>
        /// <param name="parentMaterialId">The id of the parent aggregate product</param>
        public ClipboardAggregateProductCostItem(ProductCostHandle productCost, Guid parentMaterialId)
            : base(productCost)
        {
            _parentMaterialId = parentMaterialId;
        }
        #endregion

    }
}
