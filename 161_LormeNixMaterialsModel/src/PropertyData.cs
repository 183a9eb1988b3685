using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The value of a user-defined property on a material.
    /// </summary>
    public class PropertyData
    {
        private readonly Guid _id;
        private readonly Guid _propertyTypeId;
        private readonly string _value;
        private readonly bool _isModifiable;
        private readonly DataTypeEnum _dataType;
        private readonly string _enumType;

        public Guid Id => _id;
        public Guid PropertyTypeId => _propertyTypeId;
        public string Value => _value;
        public bool IsModifiable => _isModifiable;
        public DataTypeEnum DataType => _dataType;
        public string EnumType => _enumType;

        public PropertyData(Guid id, Guid propertyTypeId, string value, bool isModifiable, DataTypeEnum dataType, string enumType)
        {
            _id = id;
            _propertyTypeId = propertyTypeId;
            _value = value;
            _isModifiable = isModifiable;
            _dataType = dataType;
            _enumType = enumType;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PropertyData item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _propertyTypeId == item._propertyTypeId
                && _value == item._value
                && _isModifiable == item._isModifiable
                && _dataType == item._dataType
                && _enumType == item._enumType;
        }
    }
}
