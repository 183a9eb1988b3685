using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A user-defined property type: its data type, what it measures and, for an enumeration, the
    /// enumeration's type.
    /// </summary>
    public class PropertyType
    {
        private readonly Guid _id;
        private readonly string _name;
        private readonly string _description;
        private readonly bool _isUserDefined;
        private readonly DataTypeEnum _dataType;
        private readonly short _measurementType;
        private readonly string _enumType;

        public Guid Id => _id;
        public string Name => _name;
        public string Description => _description;
        public bool IsUserDefined => _isUserDefined;
        public DataTypeEnum DataType => _dataType;
        public short MeasurementType => _measurementType;
        public string EnumType => _enumType;

        public PropertyType(Guid id, string name, string description, bool isUserDefined, DataTypeEnum dataType, short measurementType, string enumType)
        {
            _id = id;
            _name = name;
            _description = description;
            _isUserDefined = isUserDefined;
            _dataType = dataType;
            _measurementType = measurementType;
            _enumType = enumType;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(PropertyType item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _name == item._name
                && _description == item._description
                && _isUserDefined == item._isUserDefined
                && _dataType == item._dataType
                && _measurementType == item._measurementType
                && _enumType == item._enumType;
        }
    }
}
