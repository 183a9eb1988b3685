using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
    /// <summary>
    /// Used for holding custom field data along with the field to which the data applies.
    /// </summary>
    public class UserDefinedValue : BaseEntity, IParentId, IDataTypeEntityValue
    {
        /// <summary>
        /// Set only while CopyContentsTo fills a copy, so the copy raises no PropertyChanged. It is
        /// not serialized.
        /// </summary>
        [NonSerialized]
        private bool _ignoreChangeNotifications;

        #region Events/Delegates

        #endregion Events/Delegates

        #region Private variables

        private Guid _userDefinedFieldId;
        private Guid _ownerId;
        private string _fieldValue;
        private Guid? _valueId;

        /// <summary>
        /// The Associate attribute ties this reference to _userDefinedFieldId. The two properties
        /// below keep the id and the reference consistent.
        /// </summary>
        [Associate("_userDefinedFieldId")]
        private UserDefinedField _userDefinedField;
        private long _ownerDbId;
        private UserDefinedValueOwnerType _ownerType;

        #endregion Private variables

        #region Constructors

        /// <summary>
        /// Parameterless Constructor.
        /// </summary>
        public UserDefinedValue() { }

        /// <summary>
        /// Creates a new empty UserDefinedValue with the specified Id.
        /// </summary>
        /// <param name="id">Id to use for the new UserDefinedValue.</param>
        public UserDefinedValue(Guid id)
            : base(id)
        { }

        /// <summary>
        /// Constructor for loading from db
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userDefinedFieldId">UserDefinedFieldID to set.</param>
        /// <param name="ownerId">OwnerId to set.</param>
        /// <param name="fieldValue">FieldValue to set.</param>
        /// <param name="valueId">Optional Id of the selection item or user.</param>
        /// <param name="timeStamp">TimeStamp to set</param>
        public UserDefinedValue(Guid id, Guid userDefinedFieldId, Guid ownerId, string fieldValue, Guid? valueId, SqlBinary timeStamp, long ownerDbId, UserDefinedValueOwnerType ownerType, long udvDatabaseId)
            : base(id, udvDatabaseId)
        {
            // Loading sets the fields directly, so no notifications are raised and the
            // id/reference consistency rule is not applied. _userDefinedField stays null until it
            // is assigned.
            _userDefinedFieldId = userDefinedFieldId;
            _ownerId = ownerId;
            _fieldValue = fieldValue;
            _valueId = valueId;
            TimeStamp = timeStamp;
            _ownerDbId = ownerDbId;
            _ownerType = ownerType;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="toCopy"><see cref="UserDefinedValue"/> to copy.</param>
        protected UserDefinedValue(UserDefinedValue toCopy)
            : base(toCopy._id, toCopy._databaseId)
        {
            var context = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(this.GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
            toCopy.CopyContentsTo(context, this);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Identifies the User Defined Field this value is for.
        /// </summary>
        public Guid UserDefinedFieldId
        {
            get
            { return _userDefinedFieldId; }

            set
            {
                // When the id changes to something other than the cached field's Id, the cached
                // field is dropped, so a stale definition is never kept. The field is cleared
                // without its setter, which would reset the new id to Guid.Empty.
                if (Set(ref _userDefinedFieldId, value, () => this.UserDefinedFieldId))
                {
                    if (UserDefinedField != null
                        && UserDefinedField.Id != _userDefinedFieldId
                        )
                    {
                        Set(ref _userDefinedField, null, () => this.UserDefinedField);
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the business object entity id that owns this field value.
        /// </summary>
        public Guid OwnerId
        {
            get { return _ownerId; }
            // Unlike the other properties, OwnerId raises no change notification.
            set { _ownerId = value; }
        }

        /// <summary>
        /// Contains the value to be saved for a given field and owner.  All values to be saved as strings.
        /// </summary>
        public string FieldValue
        {
            get
            {
                return _fieldValue;
            }

            set
            {
                // Whitespace-only input is stored as null, so "", "  " and null all count as the
                // same empty value in change detection.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                Set(ref _fieldValue, value, () => this.FieldValue);
            }
        }

        /// <summary>
        /// Optional parameter identifying a selection list item or user to which this field value refers.
        /// </summary>
        public Guid? ValueId
        { 
            get { return _valueId; }
            set { Set(ref _valueId, value, () => this.ValueId); }
        }

        /// <summary>
        /// Identifies a UserDefinedField entity object for additional information about the field.
        /// Setting this property also sets the related UserDefinedFieldId, and setting UserDefinedFieldId
        /// to an Id that does not match the current UserDefinedField clears this property.
        /// </summary>
        public UserDefinedField UserDefinedField
        {
            get
            { return _userDefinedField; }

            set
            {
                if (Set(ref _userDefinedField, value, () => this.UserDefinedField))
                {
                    // Clearing the field reference resets the id to Guid.Empty. The values are
                    // kept in step in both directions.
                    UserDefinedFieldId = value == null
                        ? Guid.Empty
                        : value.Id;
                }
            }
        }

        /// <summary>
        /// <para><b>Summary:</b></para>
        /// The id of the uds entity for the <see cref="OwnerId"/>.
        /// </summary>
        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set
            {
                if (_ownerDbId != value)
                {
                    _ownerDbId = value;
                    OnPropertyChanged("OwnerDbId");
                }
            }
        }

        /// <summary>
        /// <para><b>Summary:</b></para>
        /// The uds owner type, used for the <see cref="OwnerId"/>. 
        /// </summary>
        public UserDefinedValueOwnerType OwnerType
        {
            get { return _ownerType; }
            set
            {
                if (_ownerType != value)
                {
                    _ownerType = value;
                    OnPropertyChanged("OwnerType");
                }
            }
        }

        /// <summary>
        /// <para><b>Summary:</b></para>
        /// Gets the value that should be used inside of the audit.
        /// </summary>
        public object AuditValue
        {
            get
            {
                // _userDefinedField is read directly, so AuditValue throws if the field has not
                // been associated. Selection list and employee values are audited by their id
                // rather than their text.
                if (_userDefinedField.DataType == DataType.SelectionList || _userDefinedField.DataType == DataType.Employee)
                {
                    return ValueId;
                }

                var result = FieldValue;
                int scale;
                decimal resultDecimal;

                switch (_userDefinedField.DataType)
                {
                    case DataType.Currency:
                        scale = _userDefinedField.DecimalPlaces ?? 0;
                        // The value must parse with decimal.TryParse before StringToNumber applies
                        // the field scale. If either step fails, the raw text is audited.
                        if (decimal.TryParse(FieldValue, out resultDecimal))
                        {
                            if(StringToNumberHelper.StringToNumber(FieldValue, scale, out resultDecimal))
                            {
                                result = resultDecimal.ToString("C");
                            }
                        }
                        break;
                    case DataType.Numeric:
                        scale = _userDefinedField.DecimalPlaces ?? 0;
                        if (decimal.TryParse(FieldValue, out resultDecimal))
                        {
                            if(StringToNumberHelper.StringToNumber(FieldValue, scale, out resultDecimal))
                            {
                                // The format has as many zeros as the scale. For example, with
                                // scale 2, 1234.5 gives "1,234.50" and -3 gives "-3.00". With
                                // scale 0 the format ends in ".", which prints no fraction digits.
                                result = resultDecimal.ToString("#,##0." + new string('0', scale) + ";-#,##0." + new string('0', scale));
                            }
                        }
                        break;
                    case DataType.Percentage:
                        decimal resultPercentage;
                        if (decimal.TryParse(FieldValue, out resultPercentage))
                        {
                            // P2 multiplies by 100, so a stored 0.125 is audited as 12.50 %, with
                            // a symbol and spacing that depend on the culture.
                            result = resultPercentage.ToString("P2");
                        }
                        break;
                    case DataType.Length:
                        // CoerceToZero is false, so unconvertible text is not turned into zero.
                        // The result depends on the current culture.
                        var test = new StringLengthConverter() { CoerceToZero = false };
                        test.ExternalUnits = "Small";
                        result = (string)test.Convert(FieldValue, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    default:
                        result = FieldValue;
                        break;
                }
                return result;
            }
        }

        #endregion Properties

        #region Readonly Properties

    /// <summary>
    /// The id of the parent object
    /// </summary>
    public Guid ParentId
    { get { return _ownerId; } }

    #endregion Readonly Properties

        #region Overrides

        /// <summary>
        /// Reassociate Ids in copied object using the specified <see cref="IDictionary&lt;Guid, Guid&gt;"/>.
        /// </summary>
        /// <param name="copy">the copied object.</param>
        /// <param name="idDictionary">the <see cref="IDictionary&lt;Guid, Guid&gt;"/>.</param>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            var t = (UserDefinedValue)copy;
            // The indexer throws KeyNotFoundException when the owner was not part of the same
            // copy, so the owner's id mapping must exist first. OwnerDbId is reset to 0 so the
            // copy does not point at the original owner's database row.
            t.OwnerId = idDictionary[_ownerId];
            t.OwnerDbId = 0;
        }

        string IDataTypeEntityValue.Value
        {
            get { return this.FieldValue; }
            set { this.FieldValue = value; }
        }
        Guid? IDataTypeEntityValue.ValueId
        { 
            get { return this.ValueId; }
            set { this.ValueId = value; }
        }
        DataType IDataTypeEntityValue.DataType
            { get { return this.UserDefinedField == null ? DataType.Boolean : this.UserDefinedField.DataType; } }

        Guid IDataTypeEntityValue.ConfigurationId
            { get { return this.UserDefinedFieldId; } }

        /// <summary>
        /// Creates a new <see cref="UserDefinedValue"/> as a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
            return new UserDefinedValue(this);
        }

        /// <summary>
        /// Copies this instance to <paramref name="target"/> using <paramref name="context"/>.
        /// </summary>
        /// <param name="context">The <see cref="CopyToEntityContext"/> being used.</param>
        /// <param name="target">The <see cref="BaseEntity"/> entity being copied.</param>
        /// <returns><see langword="true"/> if the copy succeeded; otherwise, <see langword="false"/>.</returns>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var t = (UserDefinedValue)target;
            t._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            t.Id = _id;
            t.DatabaseId = _databaseId;
            t.HasChildChanged = HasChildChanged;
            t.TimeStamp = TimeStamp;
            t.UserDefinedFieldId = _userDefinedFieldId;
            t.OwnerId = _ownerId;
            t.FieldValue = _fieldValue;
            t.ValueId = _valueId;
            // This runs after UserDefinedFieldId is assigned. Setting the reference sets the id to
            // the referenced field's Id, or to Guid.Empty when the source had none.
            t.UserDefinedField = _userDefinedField;
            t.OwnerDbId = _ownerDbId;
            t.OwnerType = _ownerType;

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
            var result = base.CheckIfHasChanges(context, target);

            if (result == true)
            {
                return true;
            }

            var t = target as UserDefinedValue;
            if (t != null)
            {
                // _userDefinedFieldId is compared, so pointing a value at another field by id
                // alone is seen as a change here.
                if (_id == t._id
                    && _userDefinedFieldId == t._userDefinedFieldId
                    && _ownerId == t._ownerId
                    && _fieldValue == t._fieldValue
                    && _valueId == t._valueId
                    && _ownerDbId == t._ownerDbId
                    && _ownerType == t._ownerType
                    )
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a <see cref="LinkedCollection&lt;ChangedEntity&gt;"/> for all child changes
        /// </summary>
        /// <param name="context">The <see cref="ChangedEntityContext"/> being used.</param>
        /// <param name="other">The other <see cref="BaseEntity"/> entity being compared to.</param>
        /// <returns>A list of any changed child entities.</returns>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            // Values have no child entities, so no child changes are ever reported.
            return new LinkedCollection<ChangedEntity>();
        }
        #endregion Overrides
    }
}
