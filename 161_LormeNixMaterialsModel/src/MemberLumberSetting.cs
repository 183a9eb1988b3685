using System;
using LormeNix.Materials.Common.Truss;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The lumber setting of a truss member type in a truss lumber default: its fixity, orientation,
    /// consider list and default material.
    /// </summary>
    public class MemberLumberSetting
    {
        private readonly Guid _id;
        private readonly Fixity _fixity;
        private readonly Guid _considerListId;
        private readonly Guid _defaultMaterialId;
        private readonly Fixity.OrientationOptionsEnum _orientation;
        private readonly short _entityTypeMember;

        public Guid Id => _id;
        public Fixity Fixity => _fixity;
        public Guid ConsiderListId => _considerListId;
        public Guid DefaultMaterialId => _defaultMaterialId;
        public Fixity.OrientationOptionsEnum Orientation => _orientation;
        public short EntityTypeMember => _entityTypeMember;

        public MemberLumberSetting(Guid id, Fixity fixity, Guid considerListId, Guid defaultMaterialId, Fixity.OrientationOptionsEnum orientation, short entityTypeMember)
        {
            _id = id;
            _fixity = fixity;
            _considerListId = considerListId;
            _defaultMaterialId = defaultMaterialId;
            _orientation = orientation;
            _entityTypeMember = entityTypeMember;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(MemberLumberSetting item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && (_fixity == null ? item._fixity == null : _fixity.Same(item._fixity))
                && _considerListId == item._considerListId
                && _defaultMaterialId == item._defaultMaterialId
                && _orientation == item._orientation
                && _entityTypeMember == item._entityTypeMember;
        }
    }
}
