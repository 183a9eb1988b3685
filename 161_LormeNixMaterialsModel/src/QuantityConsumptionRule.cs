using System;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A quantity rounding and wastage rule: the wastage applied to a material, or a material
    /// category, of an application category.
    /// </summary>
    public class QuantityConsumptionRule
    {
        private readonly Guid _id;
        private readonly Guid _applicationId;
        private readonly WastageTypeEnum _wastageType;
        private readonly float _wastageValue;
        private readonly bool _isObsolete;
        private readonly Guid _materialCategoryId;
        private readonly Guid _materialId;

        public Guid Id => _id;
        public Guid ApplicationId => _applicationId;
        public WastageTypeEnum WastageType => _wastageType;
        public float WastageValue => _wastageValue;
        public bool IsObsolete => _isObsolete;
        public Guid MaterialCategoryId => _materialCategoryId;
        public Guid MaterialId => _materialId;

        public QuantityConsumptionRule(Guid id, Guid applicationId, WastageTypeEnum wastageType, float wastageValue, bool isObsolete, Guid materialCategoryId, Guid materialId)
        {
            _id = id;
            _applicationId = applicationId;
            _wastageType = wastageType;
            _wastageValue = wastageValue;
            _isObsolete = isObsolete;
            _materialCategoryId = materialCategoryId;
            _materialId = materialId;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(QuantityConsumptionRule item)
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
                && _materialCategoryId == item._materialCategoryId
                && _materialId == item._materialId;
        }
    }
}
