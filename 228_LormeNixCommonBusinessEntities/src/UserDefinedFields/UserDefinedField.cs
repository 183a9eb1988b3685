using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.SecurityManagement;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
    /// <summary>
    /// Defines a custom field that users can add to business entity objects.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public class UserDefinedField : CacheableEntity, IDataTypeEntity, IDataTypeEntityValue
    {
        /// <summary>
        /// Set only while CopyContentsTo fills a copy, so that the copy raises no PropertyChanged.
        /// Being non-serialized, it reads false again after deserialization.
        /// </summary>
        [NonSerialized]
        private bool _ignoreChangeNotifications;

        #region Events/Delegates

        #endregion Events/Delegates

        #region Private variables

        private UserDefinedFieldLevel _businessObjectType;
        private string _fieldName;
        private DataType _fieldDataType;
        private bool _isActiveForSystem;
        private bool _isSecureForSystem;
        private bool _isHiddenForSystem;
        private string _minRange = string.Empty;
        private string _maxRange = string.Empty;
        private int? _scaleOfDecimal;
        private Guid? _selectionListCategoryId;
        private string _systemDefaultValue;
        private Guid? _systemDefaultId;
        private string _reportingField;

        /// <summary>
        /// The attribute names the link between fields and selection list items as given by its
        /// four arguments. The collection starts empty, and OnDeserialized recreates it if the
        /// serialized data left it null.
        /// </summary>
        [AssociateChildren("BusinessMgmt", "UserDefinedSelectionLists", "UserDefinedFieldsId", "ApplicationSelectionListsID")]
        private EntityCollection<ApplicationSelectionListItem> _selectionLists = new EntityCollection<ApplicationSelectionListItem>();

        // From the earlier versions, while we were supporting only selection list default.
        [Obsolete("Provided for backwards compatability only. Use _systemDefaultId instead.")]
        private Guid? _selectionListDefaultId;

        #endregion Private variables

        #region Constructors

        /// <summary>
        /// Parameterless Constructor.
        /// </summary>
        public UserDefinedField()
        {
        }

        /// <summary>
        /// Creates a new field for the specified level.
        /// </summary>
        /// <param name="level">UserDefinedFieldLevel to set.</param>
        public UserDefinedField(UserDefinedFieldLevel level)
        {
            // This goes through the property setter rather than the field, so a change
            // notification is raised even while the object is being built.
            this.BusinessObjectType = level;
        }

        /// <summary>
        /// Constructor for loading from db
        /// </summary>
        /// <param name="id">ID of this instance</param>
        /// <param name="businessObjectType">BusinessObjectType to set.</param>
        /// <param name="fieldName">FieldName to set.</param>
        /// <param name="fieldDataType">FieldDataType to set.</param>
        /// <param name="isActiveForSystem">IsActiveForSystem to set.</param>
        /// <param name="isHiddenForSystem">IsHiddenForSystem to set.</param>
        /// <param name="minRange">MinRange to set.</param>
        /// <param name="maxRange">MaxRange to set.</param>
        /// <param name="scaleOfDecimal">ScaleOfDecimal to set.</param>
        /// <param name="systemDefaultValue">SystemDefaultValue to set.</param>
        /// <param name="systemDefaultId">Optional Id of the default selection item or user.</param>
        /// <param name="selectionListCategoryId">SelectionListCategory to set.</param>
        /// <param name="timeStamp">TimeStamp to set</param>
        public UserDefinedField(Guid id, UserDefinedFieldLevel businessObjectType, string fieldName, DataType fieldDataType, bool isActiveForSystem, bool isHiddenForSystem, string minRange, string maxRange, int? scaleOfDecimal, string systemDefaultValue, Guid? systemDefaultId, Guid? selectionListCategoryId, SqlBinary timeStamp, string reportingField)
            : base(id)
        {
            // The loading constructor writes straight to the backing fields, so loading raises no
            // PropertyChanged and skips the FieldName rule that fills in ReportingField.
            // IsSecureForSystem is not a parameter, so it stays false here.
            TimeStamp = timeStamp;
            _businessObjectType = businessObjectType;
            _fieldName = fieldName;
            _fieldDataType = fieldDataType;
            _isActiveForSystem = isActiveForSystem;
            _isHiddenForSystem = isHiddenForSystem;
            _minRange = minRange;
            _maxRange = maxRange;
            _scaleOfDecimal = scaleOfDecimal;
            _systemDefaultValue = systemDefaultValue;
            _systemDefaultId = systemDefaultId;
            _selectionListCategoryId = selectionListCategoryId;
            _reportingField = reportingField;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="toCopy"><see cref="UserDefinedField"/> to copy.</param>
        protected UserDefinedField(UserDefinedField toCopy)
            : base(toCopy._id, toCopy._databaseId)
        {
            // The ChangeNotifications flag makes CopyContentsTo silence notifications on the
            // new instance while the property setters copy the values across.
            var context = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(this.GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
            toCopy.CopyContentsTo(context, this);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Used to specificy which scope of the application the userdefined field will appear in.
        /// </summary>
        public UserDefinedFieldLevel BusinessObjectType
        {
            get
            { return _businessObjectType; }

            set
            {
                if (_businessObjectType != value)
                {
                    _businessObjectType = value;
                    OnPropertyChanged("BusinessObjectType");
                }
            }
        }

        /// <summary>
        /// Name given to field.
        /// </summary>
        public string FieldName
        {
            get { return _fieldName; }
            set
            { 
                // ReportingField is derived only when the name actually changed and ReportingField
                // is still null, empty or whitespace. Set returning false on an unchanged value
                // keeps it from being recalculated. A null name would throw here, because Where
                // enumerates value.
                if(Set(ref _fieldName, value, nameof(FieldName)) && string.IsNullOrWhiteSpace(_reportingField))
                {
                    // Automatically fill out the corresponding reporting field property when it has not yet been set by the user.
                    var source = value.Where(c => char.IsLetterOrDigit(c) || c == '_');
                    // Only letters, digits and underscores are kept, so "Due Date (est.)" becomes
                    // "DueDateest". Once ReportingField is filled in, later renames leave it
                    // alone.
                    this.ReportingField = new string(source.ToArray());
                }
            }
        }

        /// <summary>
        /// Name used in design of reports.
        /// </summary>
        public string ReportingField
        {
            get { return _reportingField; }
            // SetString takes null and empty too, so the reporting name can be cleared. Clearing
            // it means the next FieldName change generates it again.
            set { SetString(ref _reportingField, value, () => this.ReportingField); }
        }

        /// <summary>
        /// Used to indicate whether this field is available for entry or not.
        /// </summary>
        public bool IsActiveForSystem
        { 
            get { return _isActiveForSystem; }
            set { Set(ref _isActiveForSystem, value, nameof(IsActiveForSystem)); }
        }

        /// <summary>
        /// Used to indicate whether this field is secure against security groups.
        /// </summary>
        public bool IsSecureForSystem
        { 
            get { return _isSecureForSystem; } 
            set { Set(ref _isSecureForSystem, value, nameof(IsSecureForSystem));}
        }
		
        /// <summary>
        /// Used to indicate whether a field is visible or not in the controls management.
        /// </summary>
        public bool IsHiddenForSystem
        { 
            get { return _isHiddenForSystem; } 
            set { Set(ref _isHiddenForSystem, value, nameof(IsHiddenForSystem)); }
        }

        /// <summary>
        /// Indicates what data type is allowed to be stored in this fields property.
        /// </summary>
        public DataType DataType
        {
            get
            { return _fieldDataType; }

            set
            {
                if (_fieldDataType != value)
                {
                    _fieldDataType = value;
                    OnPropertyChanged("DataType");
                }
            }
        }
        /// <summary>
        /// Indicates the minimum range allowable for this field.
        /// </summary>
        public string MinRange
        {
            get { return _minRange; }
            // The range is kept as text because its meaning depends on DataType. Nothing here
            // checks that it parses or that MinRange is not above MaxRange.
            set { Set(ref _minRange, value, nameof(MinRange)); }
        }

        /// <summary>
        /// Indicates the maximum range allowable for this field.
        /// </summary>
        public string MaxRange
        {
            get { return _maxRange; }
            set { Set(ref _maxRange, value, nameof(MaxRange)); }
        }

        /// <summary>
        /// Indicates the number of decimal places for the numeric data type. Defaults to 0.
        /// </summary>
        public int? DecimalPlaces { get { return _scaleOfDecimal; } set { if (_scaleOfDecimal != value) { _scaleOfDecimal = value; OnPropertyChanged("DecimalPlaces"); } } }

        /// <summary>
        /// Identifies the UDF as referencing a selection list.  This is an RFK to an ApplicationSelectionlistCategory.
        /// </summary>
        public Guid? SelectionListCategoryId
        {
            get
            { return _selectionListCategoryId; }
            set
            { Set(ref _selectionListCategoryId, value, () => this.SelectionListCategoryId); }
        }
        /// <summary>
        /// Indicates the system wide default value for this field.
        /// </summary>
        public string SystemDefaultValue
        {
            get
            { return _systemDefaultValue; }
            set
            { Set(ref _systemDefaultValue, value, nameof(SystemDefaultValue)); }
        }
        /// <summary>
        /// What value should selection list have by default upon its creation for the owner?
        /// </summary>
        public Guid? SystemDefaultId
        {
            get
            { return _systemDefaultId; }
            set
            { Set(ref _systemDefaultId, value, () => this.SystemDefaultId); }
        }
        #endregion Properties

        #region Readonly Properties

        /// <summary>
        /// All SelectionLists linked to this field.
        /// </summary>
        public EntityCollection<ApplicationSelectionListItem> SelectionLists
        {
            get { return this._selectionLists; }
        }

        /// <summary>
        /// Through IDataTypeEntityValue, a field definition exposes its system default as the
        /// value. This lets the same editing code work for both defaults and stored values.
        /// </summary>
        string IDataTypeEntityValue.Value
        {
            get { return this.SystemDefaultValue; }
            set { this.SystemDefaultValue = value; }
        }
        Guid? IDataTypeEntityValue.ValueId
        { 
            get { return this.SystemDefaultId; }
            set { this.SystemDefaultId = value; }
        }
        DataType IDataTypeEntityValue.DataType
            { get { return this.DataType; } }

        /// <summary>
        /// Returns the field's own Id, which matches UserDefinedValue, where ConfigurationId is the
        /// referenced field id.
        /// </summary>
        Guid IDataTypeEntityValue.ConfigurationId
            { get { return this.Id; } }

        #endregion Readonly Properties

        #region IDeserializable Support

        // Only required for IPersistentlySerializable.
        // Ensures that the _selectionListDefaultId is copied to _systemDefaultId on deserialization.
        // _selectionListDefaultId will no longer be serialized.
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Data written by older serialized forms holds the default selection item in
            // _selectionListDefaultId. It is moved to _systemDefaultId only for SelectionList
            // fields. For other types it is left where it is and is not used.
            if (_selectionListDefaultId.HasValue && this.DataType == DataType.SelectionList)
            {
                // Copy over the old default selection list to the newly name default field.
                _systemDefaultId = _selectionListDefaultId;
                _selectionListDefaultId = null;
            }

            // Deserialization can leave the collection null, for example when the serialized form
            // did not contain it. Recreating it here keeps SelectionLists from ever returning
            // null.
            if(_selectionLists == null)
            {
                _selectionLists = new EntityCollection<ApplicationSelectionListItem>();
            }
        }
        #endregion IDeserializable Support

        #region Overrides

        /// <summary>
        /// Creates a new <see cref="UserDefinedField"/> as a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
            return new UserDefinedField(this);
        }

        /// <summary>
        /// Copies this instance to <paramref name="target"/> using <paramref name="context"/>.
        /// </summary>
        /// <param name="context">The <see cref="CopyToEntityContext"/> being used.</param>
        /// <param name="target">The <see cref="BaseEntity"/> entity being copied.</param>
        /// <returns><see langword="true"/> if the copy succeeded; otherwise, <see langword="false"/>.</returns>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var t = (UserDefinedField)target;
            // Notifications stay suppressed only while the properties are assigned, and line 361
            // turns them back on. If an assignment throws, the target stays silent.
            t._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            t.Id = _id;
            t.DatabaseId = _databaseId;
            t.HasChildChanged = HasChildChanged;
            t.TimeStamp = TimeStamp;
            t.BusinessObjectType = _businessObjectType;
            // FieldName is assigned before ReportingField, so the automatic fill from the name can
            // run first. The source's ReportingField then overwrites it with the stored value,
            // blank or not.
            t.FieldName = _fieldName;
            t.DataType = _fieldDataType;
            t.IsActiveForSystem = _isActiveForSystem;
            t.IsSecureForSystem = _isSecureForSystem;
            t.IsHiddenForSystem = _isHiddenForSystem;
            t.MinRange = _minRange;
            t.MaxRange = _maxRange;
            t.DecimalPlaces = _scaleOfDecimal;
            t.SelectionListCategoryId = _selectionListCategoryId;
            t.SystemDefaultValue = _systemDefaultValue;
            t.SystemDefaultId = _systemDefaultId;
            t.ReportingField = _reportingField;

            // The items are deep-cloned so that source and copy never share item instances. Edits
            // to one do not show up in the other.
            t._selectionLists = CloningHelper.DeepCloneList(_selectionLists);

            t._ignoreChangeNotifications = false;

            return true;
        }

        /// <summary>
        /// Notify the container of property changes.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (_ignoreChangeNotifications)
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Checks whether there are changes between this instance and <paramref name="target"/>.
        /// </summary>
        /// <param name="context">The <see cref="ChangeDetectionContext"/> being used.</param>
        /// <param name="target">The other <see cref="BaseEntity"/> being compared to.</param>
        /// <returns><see langword="true"/> if there are changes; otherwise, <see langword="false"/>.</returns>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // The base result is trusted only when it reports a change. A false or null from the
            // base still leads to the field-by-field comparison below.
            var result = base.CheckIfHasChanges(context, target);

            if (result == true)
            {
                return true;
            }

            var t = target as UserDefinedField;
            if (t != null)
            {
                if (_id == t._id
                    && _businessObjectType == t._businessObjectType
                    && _fieldName == t._fieldName
                    && _fieldDataType == t._fieldDataType
                    && _isActiveForSystem == t._isActiveForSystem
                    && _isSecureForSystem == t._isSecureForSystem
					&& _isHiddenForSystem == t._isHiddenForSystem
					&& _minRange == t._minRange
					&& _maxRange == t._maxRange
					&& _scaleOfDecimal == t._scaleOfDecimal
                    && _selectionListCategoryId == t._selectionListCategoryId
                    && _systemDefaultValue == t._systemDefaultValue
                    && _systemDefaultId == t._systemDefaultId
                    && _reportingField == t._reportingField
                    )
                {
                    // Child selection list items are compared only under Deep detection. Other
                    // methods look at the scalar fields alone.
                    if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep
                        && ChangedEntityHelper.HasChanges(context, this._selectionLists, t._selectionLists))
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }

            // A target that is not a UserDefinedField is reported as unchanged.
            return false;
        }

        #endregion Overrides
    }
}
