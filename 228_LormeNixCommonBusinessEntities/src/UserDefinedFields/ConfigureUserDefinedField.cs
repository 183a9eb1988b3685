/*
 * ConfigureUserDefinedField stores how one user-defined field is set up for one facility: whether
 * it is active, its sort order, and a default given as text, as an id, or by deferring to the
 * system default. It links to the field by id and, optionally, by the UserDefinedField object,
 * which the Associate attribute pairs with the id field. The IDataTypeEntityValue members expose
 * the facility default through the generic Value and ValueId names, and ParentId reports the
 * facility. Code written against those interfaces can therefore handle this entity like the others
 * that implement them.
 */
using System;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
    [Serializable]
    [PersistentlySerializable]
    public class ConfigureUserDefinedField : BaseEntity, IParentId, IDataTypeEntityValue
    {
        private Guid _facilityId;
        private Guid _userDefinedFieldId;

        [Associate("_userDefinedFieldId")]
        private UserDefinedField _userDefinedField;

        private string _facilityDefaultValue;
        private Guid? _facilityDefaultId;
        private bool _isActiveForFacility;
        private bool _useSystemDefault;
        private int _fieldSort;

        /// <summary>
        /// Only OnDeserialized reads this field; no constructor or property assigns it.
        /// </summary>
        [Obsolete("Provided for backwards compatibility only. Use _facilityDefaultId instead.")]
        private Guid? _selectionListDefaultId;

        public ConfigureUserDefinedField()
        {
        }

        /// <summary>
        /// A null field is allowed here and leaves UserDefinedFieldId as Guid.Empty.
        /// </summary>
        public ConfigureUserDefinedField(UserDefinedField userDefinedField, Guid facilityId)
        {
            _userDefinedField = userDefinedField;
            _userDefinedFieldId = userDefinedField != null ? userDefinedField.Id : Guid.Empty;
            _facilityId = facilityId;
        }

        /// <summary>
        /// Builds the entity from stored values. Only the field id is set, not the UserDefinedField
        /// object, so DataType reports its Boolean fallback until that object is assigned.
        /// </summary>
        public ConfigureUserDefinedField(Guid id, Guid facilityId, Guid userDefinedFieldId, string facilityDefaultValue, Guid? defaultValueId,
            bool isActiveForFacility, bool useSystemDefault, int fieldSort, SqlBinary timeStamp)
            : base(id, null)
        {
            TimeStamp = timeStamp;
            _facilityId = facilityId;
            _userDefinedFieldId = userDefinedFieldId;
            _facilityDefaultValue = facilityDefaultValue;
            _facilityDefaultId = defaultValueId;
            _isActiveForFacility = isActiveForFacility;
            _useSystemDefault = useSystemDefault;
            _fieldSort = fieldSort;
        }

        /// <summary>
        /// Copies the configuration values and the same UserDefinedField reference, but not the
        /// source's id or timestamp. A null source throws NullReferenceException.
        /// </summary>
        public ConfigureUserDefinedField(ConfigureUserDefinedField source)
        {
            _facilityId = source.FacilityId;
            _facilityDefaultId = source.FacilityDefaultId;
            _facilityDefaultValue = source.FacilityDefaultValue;
            _isActiveForFacility = source.IsActiveForFacility;
            _userDefinedFieldId = source.UserDefinedFieldId;
            _userDefinedField = source.UserDefinedField;
            _useSystemDefault = source.UseSystemDefault;
            _fieldSort = source.FieldSort;
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
            set { Set(ref _facilityId, value, "FacilityId"); }
        }

        public Guid UserDefinedFieldId
        {
            get { return _userDefinedFieldId; }
            set { Set(ref _userDefinedFieldId, value, "UserDefinedFieldId"); }
        }

        public UserDefinedField UserDefinedField
        {
            get { return _userDefinedField; }
            // Assigning the same instance does nothing. Otherwise the id is taken from the new
            // object and a single notification is raised, for UserDefinedField only, even though
            // UserDefinedFieldId changes as well.
            set
            {
                if (ReferenceEquals(_userDefinedField, value))
                {
                    return;
                }

                _userDefinedField = value;
                _userDefinedFieldId = _userDefinedField.Id;
                OnPropertyChanged("UserDefinedField");
            }
        }

        public string FacilityDefaultValue
        {
            get { return _facilityDefaultValue; }
            set { Set(ref _facilityDefaultValue, value, "FacilityDefaultValue"); }
        }

        public Guid? FacilityDefaultId
        {
            get { return _facilityDefaultId; }
            set { Set(ref _facilityDefaultId, value, () => FacilityDefaultId); }
        }

        public bool IsActiveForFacility
        {
            get { return _isActiveForFacility; }
            set { Set(ref _isActiveForFacility, value, "IsActiveForFacility"); }
        }

        public bool UseSystemDefault
        {
            get { return _useSystemDefault; }
            set { Set(ref _useSystemDefault, value, "UseSystemDefault"); }
        }

        #region IParentId Members

        /// <summary>
        /// The facility is the parent, so ParentId always equals FacilityId.
        /// </summary>
        public Guid ParentId
        {
            get { return _facilityId; }
        }

        #endregion

        /// <summary>
        /// Sort order
        /// </summary>
        public int FieldSort
        {
            get { return _fieldSort; }
            set { Set(ref _fieldSort, value, "FieldSort"); }
        }

        #region IDataTypeEntityValue Members

        string IDataTypeEntityValue.Value
        {
            get { return FacilityDefaultValue; }
            set { FacilityDefaultValue = value; }
        }

        Guid? IDataTypeEntityValue.ValueId
        {
            get { return FacilityDefaultId; }
            set { FacilityDefaultId = value; }
        }

        public DataType DataType
        {
            // Falls back to DataType.Boolean when no field object is attached, as happens after
            // the storage constructor.
            get { return UserDefinedField != null ? UserDefinedField.DataType : DataType.Boolean; }
        } 

        Guid IDataTypeEntityValue.ConfigurationId
        {
            get { return UserDefinedFieldId; }
        }

        #endregion

        /// <summary>
        /// Runs after deserialization. A value found in _selectionListDefaultId is moved into
        /// _facilityDefaultId and the source field is cleared, so a stream that carries only
        /// _selectionListDefaultId still yields FacilityDefaultId. When that field has no value,
        /// the deserialized _facilityDefaultId stays as it was read.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (_selectionListDefaultId.HasValue)
            {
                _facilityDefaultId = _selectionListDefaultId;
                _selectionListDefaultId = null;
            }
        }
    }
}
