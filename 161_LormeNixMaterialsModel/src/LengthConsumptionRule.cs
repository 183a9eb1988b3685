using System;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A length rounding and wastage rule: the wastage, stock length and costing applied to a member
    /// type of an application or material category, up to a maximum length.
    /// </summary>
    public class LengthConsumptionRule
    {
        private readonly Guid _id;
        private readonly Guid _applicationId;
        private readonly WastageTypeEnum _wastageType;
        private readonly float _wastageValue;
        private readonly bool _isObsolete;
        private readonly Guid _entityTypeSubGroupId;
        private readonly short _entityTypeMember;
        private readonly Guid _materialCategoryId;
        private readonly float _maxLength;
        private readonly StockTypeEnum _stockType;
        private readonly float _stockValue;
        private readonly CostTypeEnum _costType;

        public Guid Id => _id;
        public Guid ApplicationId => _applicationId;
        public WastageTypeEnum WastageType => _wastageType;
        public float WastageValue => _wastageValue;
        public bool IsObsolete => _isObsolete;
        public Guid EntityTypeSubGroupId => _entityTypeSubGroupId;
        public short EntityTypeMember => _entityTypeMember;
        public Guid MaterialCategoryId => _materialCategoryId;
        public float MaxLength => _maxLength;
        public StockTypeEnum StockType => _stockType;
        public float StockValue => _stockValue;
        public CostTypeEnum CostType => _costType;

        public LengthConsumptionRule(Guid id, Guid applicationId, WastageTypeEnum wastageType, float wastageValue, bool isObsolete, Guid entityTypeSubGroupId, short entityTypeMember, Guid materialCategoryId, float maxLength, StockTypeEnum stockType, float stockValue, CostTypeEnum costType)
        {
            _id = id;
            _applicationId = applicationId;
            _wastageType = wastageType;
            _wastageValue = wastageValue;
            _isObsolete = isObsolete;
            _entityTypeSubGroupId = entityTypeSubGroupId;
            _entityTypeMember = entityTypeMember;
            _materialCategoryId = materialCategoryId;
            _maxLength = maxLength;
            _stockType = stockType;
            _stockValue = stockValue;
            _costType = costType;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(LengthConsumptionRule item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _applicationId == item._applicationId
                && _wastageType == item._wastageType
                && _wastageValue == item._wastageValue
                && _isObsolete == item._isObsolete
                && _entityTypeSubGroupId == item._entityTypeSubGroupId
                && _entityTypeMember == item._entityTypeMember
                && _materialCategoryId == item._materialCategoryId
                && _maxLength == item._maxLength
                && _stockType == item._stockType
                && _stockValue == item._stockValue
                && _costType == item._costType;
        }
    }
}
