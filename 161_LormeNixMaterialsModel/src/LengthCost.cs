using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The cost of one stock length of a material under an effective date.
    /// </summary>
    public class LengthCost
    {
        private readonly Guid _id;
        private readonly float _stockLength;
        private readonly OverLengthOptions _lengthInfo;
        private readonly StockLengthUsageTypes _usage;
        private readonly float _cost;
        private readonly float _price;
        private readonly CostingUnitBaseType _unitBaseType;
        private readonly bool _isUsedForCosting;
        private readonly bool _isStocked;

        public Guid Id => _id;
        public float StockLength => _stockLength;
        public OverLengthOptions LengthInfo => _lengthInfo;
        public StockLengthUsageTypes Usage => _usage;
        public float Cost => _cost;
        public float Price => _price;
        public CostingUnitBaseType UnitBaseType => _unitBaseType;
        public bool IsUsedForCosting => _isUsedForCosting;
        public bool IsStocked => _isStocked;

        /// <summary>
        /// The row version for optimistic concurrency; the providers read none, so it is empty.
        /// </summary>
        public Timestamp Timestamp => Timestamp.Empty;

        public LengthCost(Guid id, float stockLength, OverLengthOptions lengthInfo, StockLengthUsageTypes usage, float cost, float price, CostingUnitBaseType unitBaseType, bool isUsedForCosting, bool isStocked)
        {
            _id = id;
            _stockLength = stockLength;
            _lengthInfo = lengthInfo;
            _usage = usage;
            _cost = cost;
            _price = price;
            _unitBaseType = unitBaseType;
            _isUsedForCosting = isUsedForCosting;
            _isStocked = isStocked;
        }

        /// <summary>
        /// Whether item holds the same values, its id aside; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(LengthCost item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _stockLength == item._stockLength
                && _lengthInfo == item._lengthInfo
                && _usage == item._usage
                && _cost == item._cost
                && _price == item._price
                && _unitBaseType == item._unitBaseType
                && _isUsedForCosting == item._isUsedForCosting
                && _isStocked == item._isStocked;
        }
    }
}
