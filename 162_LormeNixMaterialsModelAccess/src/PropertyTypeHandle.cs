using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over one stored material property type. Values of the type are matched by
    /// its field name, the type id as text.
    /// </summary>
    public sealed class PropertyTypeHandle : HandleBase<IPropertyTypeProvider>
    {
        private readonly string _fieldName;
        private string _name;
        private string _description;
        private bool _isUserDefined;
        private DataTypeEnum _dataType;
        private short _measurementType;
        private string _enumType;

        public string FieldName => _fieldName;

        public string Name
        {
            get { return _name; }
            set { if (value == _name) return; _name = value; OnPropertyChanged(); }
        }

        public string Description
        {
            get { return _description; }
            set { if (value == _description) return; _description = value; OnPropertyChanged(); }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { if (value == _isUserDefined) return; _isUserDefined = value; OnPropertyChanged(); }
        }

        public DataTypeEnum DataType
        {
            get { return _dataType; }
            set { if (value == _dataType) return; _dataType = value; OnPropertyChanged(); }
        }

        public short MeasurementType
        {
            get { return _measurementType; }
            set { if (value == _measurementType) return; _measurementType = value; OnPropertyChanged(); }
        }

        public string EnumType
        {
            get { return _enumType; }
            set { if (value == _enumType) return; _enumType = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A new user-defined property type.
        /// </summary>
        public PropertyTypeHandle(Guid id, string name, string description, DataTypeEnum dataType, short measurementType, string enumType)
            : this(id, name, description, true, dataType, measurementType, enumType)
        {
        }

        /// <summary>
        /// A new property type, user-defined or not.
        /// </summary>
        public PropertyTypeHandle(Guid id, string name, string description, bool isUserDefined, DataTypeEnum dataType, short measurementType, string enumType)
        {
            Id = id;
            _fieldName = id.ToString();
            _name = name;
            _description = description;
            _isUserDefined = isUserDefined;
            _dataType = dataType;
            _measurementType = measurementType;
            _enumType = enumType;
            Altered = true;
        }

        internal PropertyTypeHandle(IPropertyTypeProvider provider)
            : base(provider)
        {
            PropertyType type = provider.PropertyType;
            Id = type.Id;
            _fieldName = type.Id.ToString();
            _name = type.Name;
            _description = type.Description;
            _isUserDefined = type.IsUserDefined;
            _dataType = type.DataType;
            _measurementType = type.MeasurementType;
            _enumType = type.EnumType;
        }

        public void Set(PropertyType type)
        {
            Name = type.Name;
            Description = type.Description;
            IsUserDefined = type.IsUserDefined;
            DataType = type.DataType;
            MeasurementType = type.MeasurementType;
            EnumType = type.EnumType;
        }

        internal IPropertyTypeProvider Commit(Transaction transaction, IDataProvider parentProvider)
        {
            if (!Altered && Provider != null)
                return Provider;
            var type = new PropertyType(Id, _name, _description, _isUserDefined, _dataType, _measurementType, _enumType);
            IPropertyTypeProvider provider = Provider != null
                ? Provider.Update(transaction.Provider, type)
                : parentProvider.InsertPropertyType(transaction.Provider, type);
            transaction.AddCallback(OnCommitComplete, provider);
            return provider;
        }

        public override string ToString() => _name;

        /// <summary>
        /// A new user-defined property type with a fresh id, its values set through the properties.
        /// </summary>
        public PropertyTypeHandle()
            : this(Guid.NewGuid(), string.Empty, string.Empty, true, DataTypeEnum.NotDefined, 0, string.Empty)
        {
        }
    }
}
