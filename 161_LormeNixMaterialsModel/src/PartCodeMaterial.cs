using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The part code of a material, at system level (no facility) or for a facility.
    /// </summary>
    public class PartCodeMaterial
    {
        private readonly Guid _id;
        private readonly Guid _materialId;
        private readonly Guid _facilityId;
        private readonly PartCodeValue _partCodeValue;

        public Guid Id => _id;
        public Guid MaterialId => _materialId;
        public Guid FacilityId => _facilityId;
        public PartCodeValue PartCodeValue => _partCodeValue;

        public PartCodeMaterial(Guid id, Guid materialId, Guid facilityId, PartCodeValue partCodeValue)
        {
            _id = id;
            _materialId = materialId;
            _facilityId = facilityId;
            _partCodeValue = partCodeValue;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PartCodeMaterial item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _materialId == item._materialId
                && _facilityId == item._facilityId
                && (_partCodeValue == null ? item._partCodeValue == null : _partCodeValue.Same(item._partCodeValue));
        }
    }
}
