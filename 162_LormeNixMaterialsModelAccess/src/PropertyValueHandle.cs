using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over the value of one property a user declared on a material. The value is
    /// kept as text (an enumeration member by its name, stored as its number); its field name is
    /// the property type id as text.
    /// </summary>
    public sealed class PropertyValueHandle : HandleBase<IPropertyDataProvider>, IMaterialPropertyValue
    {
        private readonly Guid _propertyTypeId;
        private string _value;
        private bool _isModifiable;
        private DataTypeEnum _dataType;
        private string _enumType;

        public Guid PropertyTypeID => _propertyTypeId;

        public string FieldName => _propertyTypeId.ToString();

        public string Value
        {
            get { return _value; }
            set { if (value == _value) return; _value = value; OnPropertyChanged(); }
        }

        public bool IsModifiable
        {
            get { return _isModifiable; }
            set { if (value == _isModifiable) return; _isModifiable = value; OnPropertyChanged(); }
        }

        public DataTypeEnum DataType => _dataType;

        /// <summary>
        /// The name of the enum an enumeration value belongs to, or empty.
        /// </summary>
        public string EnumType => _enumType;

        /// <summary>
        /// The value as a member of its enum, or null when the property holds no enumeration.
        /// </summary>
        public Enum ValueAsEnum => UDMPropertyValueHelper.ConvertToEnum(_enumType, StoredValue);

        /// <summary>
        /// The value as stored: an enumeration member as its number, anything else as it is.
        /// </summary>
        private string StoredValue => UDMPropertyValueHelper.ConvertFromEnumNameString(_enumType, _value);

        public PropertyValueHandle(Guid id, Guid propertyTypeId, string enumType, string value, bool isModifiable)
        {
            Id = id;
            _propertyTypeId = propertyTypeId;
            _enumType = enumType ?? string.Empty;
            _dataType = string.IsNullOrEmpty(_enumType) ? DataTypeEnum.Text : DataTypeEnum.Enum;
            _value = value;
            _isModifiable = isModifiable;
            Altered = true;
        }

        internal PropertyValueHandle(IPropertyDataProvider provider)
            : base(provider)
        {
            PropertyData data = provider.PropertyData;
            Id = data.Id;
            _propertyTypeId = data.PropertyTypeId;
            _dataType = data.DataType;
            _enumType = data.EnumType ?? string.Empty;
            _value = UDMPropertyValueHelper.ConvertToEnumNameString(_enumType, data.Value);
            _isModifiable = data.IsModifiable;
        }

        /// <summary>
        /// A copy with a new id, to be inserted with the material it is copied to.
        /// </summary>
        public PropertyValueHandle(PropertyValueHandle source)
            : this(Guid.NewGuid(), source)
        {
        }

        /// <summary>
        /// A copy under the given id.
        /// </summary>
        public PropertyValueHandle(Guid id, PropertyValueHandle source)
        {
            Id = id;
            _propertyTypeId = source._propertyTypeId;
            _value = source._value;
            _isModifiable = source._isModifiable;
            _dataType = source._dataType;
            _enumType = source._enumType;
            Altered = true;
        }

        internal IPropertyDataProvider Commit(Transaction transaction, IUserDefinedMaterialProvider parentProvider, DataSyncInfo syncInfo)
        {
            if (!Altered && Provider != null)
                return Provider;
            var data = new PropertyData(Id, _propertyTypeId, StoredValue, _isModifiable, _dataType, _enumType);
            IPropertyDataProvider provider = Provider != null
                ? Provider.Update(transaction.Provider, data)
                : parentProvider.Insert(transaction.Provider, data);
            syncInfo.SetHasChanges();
            transaction.AddCallback(OnCommitComplete, provider);
            return provider;
        }

        public override string ToString() => _value;
    }
}
