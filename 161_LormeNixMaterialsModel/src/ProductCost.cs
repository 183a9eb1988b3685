using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The cost of a material under an effective date, and how it is costed.
    /// </summary>
    public class ProductCost
    {
        private readonly Guid _id;
        private readonly Guid _materialCategoryId;
        private readonly Guid _materialId;
        private readonly CostingMethod _costingMethod;
        private readonly float _cost;
        private readonly float _price;
        private readonly CostingUnitBaseType _unitBaseType;
        private readonly bool _isUsedForCosting;
        private readonly bool _isStocked;

        public Guid Id => _id;
        public Guid MaterialCategoryId => _materialCategoryId;
        public Guid MaterialId => _materialId;
        public CostingMethod CostingMethod => _costingMethod;
        public float Cost => _cost;
        public float Price => _price;
        public CostingUnitBaseType UnitBaseType => _unitBaseType;
        public bool IsUsedForCosting => _isUsedForCosting;
        public bool IsStocked => _isStocked;

        /// <summary>
        /// The row version for optimistic concurrency; the providers read none, so it is empty.
        /// </summary>
        public Timestamp Timestamp => Timestamp.Empty;

        public ProductCost(Guid id, Guid materialCategoryId, Guid materialId, CostingMethod costingMethod, float cost, float price, CostingUnitBaseType unitBaseType, bool isUsedForCosting, bool isStocked)
        {
            _id = id;
            _materialCategoryId = materialCategoryId;
            _materialId = materialId;
            _costingMethod = costingMethod;
            _cost = cost;
            _price = price;
            _unitBaseType = unitBaseType;
            _isUsedForCosting = isUsedForCosting;
            _isStocked = isStocked;
        }

        /// <summary>
        /// Whether item holds the same values, its id aside; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(ProductCost item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _materialCategoryId == item._materialCategoryId
                && _materialId == item._materialId
                && _costingMethod == item._costingMethod
                && _cost == item._cost
                && _price == item._price
                && _unitBaseType == item._unitBaseType
                && _isUsedForCosting == item._isUsedForCosting
                && _isStocked == item._isStocked;
        }
    }
}
