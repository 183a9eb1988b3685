using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The cost category a facility uses, whether it is the facility's default, and the date it
    /// prices at, if one is set.
    /// </summary>
    public class FacilityCosting
    {
        private readonly Guid _id;
        private readonly Guid _facilityId;
        private readonly Guid _blockId;
        private readonly Guid _costCategoryId;
        private readonly bool _isDefault;
        private readonly DateTime? _effectiveDate;

        public Guid Id => _id;
        public Guid FacilityId => _facilityId;
        public Guid BlockId => _blockId;
        public Guid CostCategoryId => _costCategoryId;
        public bool IsDefault => _isDefault;
        public DateTime? EffectiveDate => _effectiveDate;
        public CostCategoryKey CostCategoryKey => new CostCategoryKey(_blockId, _costCategoryId);

        public FacilityCosting(Guid id, Guid facilityId, Guid blockId, Guid costCategoryId, bool isDefault, DateTime? effectiveDate)
        {
            _id = id;
            _facilityId = facilityId;
            _blockId = blockId;
            _costCategoryId = costCategoryId;
            _isDefault = isDefault;
            _effectiveDate = effectiveDate;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(FacilityCosting item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _facilityId == item._facilityId
                && _blockId == item._blockId
                && _costCategoryId == item._costCategoryId
                && _isDefault == item._isDefault
                && _effectiveDate == item._effectiveDate;
        }
    }
}
