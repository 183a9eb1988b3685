using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A property of a material category: the property type it shows and the unit it is displayed in.
    /// </summary>
    public class PropertyDefinition
    {
        private readonly Guid _id;
        private readonly Guid _propertyTypeId;
        private readonly int _displayUnitType;

        public Guid Id => _id;
        public Guid PropertyTypeId => _propertyTypeId;
        public int DisplayUnitType => _displayUnitType;

        public PropertyDefinition(Guid id, Guid propertyTypeId, int displayUnitType)
        {
            _id = id;
            _propertyTypeId = propertyTypeId;
            _displayUnitType = displayUnitType;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PropertyDefinition item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _propertyTypeId == item._propertyTypeId
                && _displayUnitType == item._displayUnitType;
        }
    }
}
