using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A rule of a material cost scheme that prices a component product type from a cost category.
    /// </summary>
    public class MaterialCostComponentRule
    {
        private readonly Guid _id;
        private readonly CostConsumptionProductType _productType;
        private readonly Guid _materialCostCategoryId;
        private readonly bool _isObsolete;

        public Guid Id => _id;
        public CostConsumptionProductType ProductType => _productType;
        public Guid MaterialCostCategoryId => _materialCostCategoryId;
        public bool IsObsolete => _isObsolete;

        public MaterialCostComponentRule(Guid id, CostConsumptionProductType productType, Guid materialCostCategoryId, bool isObsolete)
        {
            _id = id;
            _productType = productType;
            _materialCostCategoryId = materialCostCategoryId;
            _isObsolete = isObsolete;
        }

        /// <summary>
        /// Whether item holds the same values, its id aside; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MaterialCostComponentRule item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _productType == item._productType
                && _materialCostCategoryId == item._materialCostCategoryId
                && _isObsolete == item._isObsolete;
        }
    }
}
