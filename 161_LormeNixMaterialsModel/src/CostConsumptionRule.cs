using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A cost wastage rule of a scheme: the cost added for a product type of a material category.
    /// </summary>
    public class CostConsumptionRule
    {
        private readonly Guid _id;
        private readonly Guid _materialCategoryId;
        private readonly CostConsumptionProductType _productType;
        private readonly float _costValue;
        private readonly bool _isObsolete;

        public Guid Id => _id;
        public Guid MaterialCategoryId => _materialCategoryId;
        public CostConsumptionProductType ProductType => _productType;
        public float CostValue => _costValue;
        public bool IsObsolete => _isObsolete;

        public CostConsumptionRule(Guid id, Guid materialCategoryId, CostConsumptionProductType productType, float costValue, bool isObsolete)
        {
            _id = id;
            _materialCategoryId = materialCategoryId;
            _productType = productType;
            _costValue = costValue;
            _isObsolete = isObsolete;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(CostConsumptionRule item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _materialCategoryId == item._materialCategoryId
                && _productType == item._productType
                && _costValue == item._costValue
                && _isObsolete == item._isObsolete;
        }
    }
}
