using System;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Encapsulates the details of business object property in terms of their metadata and equivalent database column
    /// </summary>
    [Serializable]
    public partial class BusinessPropertyMetadata : BaseMetadata, FilterConfiguration.IPropertyMetadata
    {
        /// <summary>
        /// Property Metadata key for Scale
        /// </summary>
        public const string ScaleKey = "Scale";

        /// <summary>
        /// Property Metadata key for DataType
        /// </summary>
        public const string DataTypeKey = "DataType";

        /// <summary>
        /// Metadata key for MinRange
        /// </summary>
        public const string MinRangeKey = "MinRange";

        /// <summary>
        /// Metadata key for MaxRange
        /// </summary>
        public const string MaxRangeKey = "MaxRangeKey";

        /// <summary>
        /// Set only by the constructor and never changed afterwards; it has no setter.
        /// </summary>
        private readonly System.Guid _sourcePropertyId;

        /// <summary>
        /// Property having associated metadata
        /// </summary>
        private string _fieldName;

        /// <summary>
        /// Additional Property having associated metadata
        /// </summary>
        private string _additionalFieldNames;

        /// <summary>
        /// Int parameter of the property
        /// </summary>
        private string _intParameter;

        /// <summary>
        /// Is this object Primary key ?
        /// </summary>
		private bool _isPrimary;

        /// <summary>
        /// Holds true if the property acts as a unique identifier
        /// </summary>
        private bool _isUniqueIdentifier;

        /// <summary>
        /// Metadata identifier if this object corresponds to a user defined metadata
        /// </summary>
		private System.Guid _businessObjectMetadataId;

        /// <summary>
        /// Dot Net Type of this property
        /// </summary>
		private string _type;

        /// <summary>
        /// Database Type of this property
        /// </summary>
		private string _dbType;

        /// <summary>
        /// Hold true if the metadata object represents a Currency.
        /// </summary>
		private bool _isCurrency;

        /// <summary>
        /// Hold true if the property is hidden.
        /// </summary>
		private bool _hide;

        /// <summary>
        /// Foreign Object metadata Id
        /// </summary>
		private System.Guid _foreignbusinessObjectMetadataId;

        /// <summary>
        /// Foreign Property metatdata Id
        /// </summary>
		private System.Guid _foreignbusinessPropertyMetadataId;

        /// <summary>
        /// List of Additional properties to be considered while quering
        /// </summary>
		private string[] _additionalProperties;

        /// <summary>
        /// Dynamic Name
        /// </summary>
		private string _dynamicName;

		private string _assemblyDll;

		private string _typeFullName;

		private string _enumConverter;

		private string _sqlExpr;

        /// <summary>
        /// Property Metadata's Relation Id
        /// </summary>
		private System.Guid _relationId;

        /// <summary>
        /// Dynamic Id of the business object property
        /// </summary>
		private string _dynamicId;

        /// <summary>
        /// Dynamic business object type
        /// </summary>
        private Nullable<FilterConfiguration.CommonBusinessObjectType> _dynamicDataBusinessObjectType;

        /// <summary>
        /// Name of the property to hide when used in a dynamic datatype
        /// </summary>
        private string _dynamicDataPropertyToHide;

        private string _groupName;

        private string _subGroupName;

        /// <summary>
        /// Type to converts to dynamic types at runtime
        /// </summary>
        private string _convertToDataType;

        /// <summary>
        /// Indicates if this property has a dynamic data type (one that changes at runtime). 
        /// </summary>
        private bool _hasDynamicDataType;

        private string _selectExpressions;

        /// <summary>
        /// Resource Key
        /// </summary>
		private string _resourceKey = string.Empty;

		/// <summary>
		/// Created on first read of DynamicMetadata, so it stays null until something asks for it.
		/// </summary>
		private Dictionary<string, object> _dynamicMetadata;

		private bool _isSecondary;

		private bool _isTime;

		private bool _isTreeEditable;

		private bool _isEditable;

		private bool _isTimestamp;

		private bool _isForeignKey;

		private bool _isArea;

		private bool _isVolume;

		private bool _isSpecialVolume;

		private bool _isLength;

		private bool _isDistance;

		private bool _isItemQuantityIncluded;

		private bool _isDistinct;

		private bool _isParentReferenceKey;

        private bool _isDateWithBlankTime;

        private string _productCategory;

		private bool _isDayOfWeek;

		private bool _isEmailAddress;

		private bool _isAddress;

		private bool _isPercentage;

		private bool _isForce;

        /// <summary>
        /// Constructor
        /// </summary>
		public BusinessPropertyMetadata()
		{
		}

        /// <summary>
        /// A constructor to initialize the business property
        /// </summary>
        /// <param name="id">Identifier of the property</param>
        /// <param name="objectId">Object Identifier of the property</param>
        /// <param name="displayName">Display name of the property</param>
        /// <param name="fieldName">Fieldname in the database</param>
		public BusinessPropertyMetadata(System.Guid id, System.Guid objectId, string displayName,
            string fieldName, string additionalFieldNames, string intParameter, Type dataType,
            bool isCurrency, bool isPrimary, bool isUniqueIdentifier, Type dbDataType, bool hide,
            System.Guid foreignObjectId, System.Guid foreignPropertyId, string[] additionalProperties,
            string assemblyDll, string typeFullName, string sqlExpr, System.Guid relationId, string dynamicId,
            Nullable<FilterConfiguration.CommonBusinessObjectType> dynamicDataBusinessObjectType, string dynamicDataPropertyToHide, string resourceKey,
            string convertToDataType, bool hasDynamicDataType, string selectExpressions, bool isSecondary, bool isTime,
            bool isEditable, bool isTimestamp, bool isForeignKey, bool isArea, bool isVolume, bool isSpecialVolume,
            bool isLength, bool isDistance, bool isItemQuantityIncluded, bool isTreeEditable, bool isDistinct,
            string enumConverter, bool isParentReferenceKey, bool isDateWithBlankTime, string productCategory,
            bool isDayOfWeek, bool isEmailAddress, bool isAddress, bool isPercentage, bool isForce, System.Guid sourcePropertyId)
            : base(id, displayName.Replace(" ", string.Empty))
		{
			this._businessObjectMetadataId = objectId;
			this._fieldName = fieldName;
            this._additionalFieldNames = additionalFieldNames;
			this._intParameter = intParameter;
			// Types are stored as assembly qualified names and resolved again on each read of
			// DataType or DBType.
			this._type = (dataType != null) ? dataType.AssemblyQualifiedName : null;
			this._isCurrency = isCurrency;
			this._isPrimary = isPrimary;
            this._isUniqueIdentifier = isUniqueIdentifier;
			this._dbType = (dbDataType != null) ? dbDataType.AssemblyQualifiedName : null;
			this._hide = hide;
			this._foreignbusinessObjectMetadataId = foreignObjectId;
			this._foreignbusinessPropertyMetadataId = foreignPropertyId;
			this._additionalProperties = additionalProperties;
			this._assemblyDll = assemblyDll;
			this._typeFullName = typeFullName;
			this._sqlExpr = sqlExpr;
			this._relationId = relationId;
			this._dynamicId = dynamicId;
			this._dynamicDataBusinessObjectType = dynamicDataBusinessObjectType;
			this._dynamicDataPropertyToHide = dynamicDataPropertyToHide;
			this._resourceKey = resourceKey;
			this._convertToDataType = convertToDataType;
			this._hasDynamicDataType = hasDynamicDataType;
			this._selectExpressions = selectExpressions;
			this._isSecondary = isSecondary;
			this._isTime = isTime;
			this._isTreeEditable = isTreeEditable;
			this._isEditable = isEditable;
			this._isTimestamp = isTimestamp;
			this._isForeignKey = isForeignKey;
			this._isArea = isArea;
			this._isVolume = isVolume;
			this._isSpecialVolume = isSpecialVolume;
			this._isLength = isLength;
			this._isDistance = isDistance;
			this._isItemQuantityIncluded = isItemQuantityIncluded;
			this._isDistinct = isDistinct;
			this._enumConverter = enumConverter;
			this._isParentReferenceKey = isParentReferenceKey;
			this._isDateWithBlankTime = isDateWithBlankTime;
			this._productCategory = productCategory;
			this._isDayOfWeek = isDayOfWeek;
			this._isEmailAddress = isEmailAddress;
			this._isAddress = isAddress;
			this._isPercentage = isPercentage;
			this._isForce = isForce;
			this._sourcePropertyId = sourcePropertyId;
        }

        /// <summary>
        /// Hold true if the filed in the propery represents a parent reference
        /// </summary>
		public bool IsParentReferenceKey
        {
            get { return _isParentReferenceKey; }
        }

        /// <summary>
        /// Hold true if the filed in the property should be distinct while performing a query for
        /// getting a list of values
        /// </summary>
		public bool IsDistinct
        {
            get { return _isDistinct; }
        }

        /// <summary>
        /// Property containing true if field in the modelobject acts as a Secondary key
        /// </summary>
		public bool IsSecondary
        {
            get { return _isSecondary; }
        }

		public string ResourceKey
        {
            get { return _resourceKey; }
        }

        /// <summary>
        /// Gets the dot net data type represented by this property
        /// </summary>
		public Type DBType
        {
            get
            {
                if (_dbType == null) 
				{
					return null;
				}
                // Type.GetType returns null when the stored name cannot be resolved in the running
                // process.
                return Type.GetType(_dbType);
            }
        }

        /// <summary>
        /// Hold true if the metadata object represents a Currency.
        /// </summary>
		public bool IsCurrency
        {
            get { return _isCurrency; }
        }

        /// <summary>
        /// Gets the unique Identifier to which this property belongs
        /// </summary>
		public System.Guid BusinessObjectMetadataId
        {
            get { return _businessObjectMetadataId; }
        }

        /// <summary>
        /// Gets the Unique identifier of the Foreign Property related with this property
        /// </summary>
		public System.Guid ForeignPropertyMetadataId
        {
            get { return _foreignbusinessPropertyMetadataId; }
        }

        /// <summary>
        /// Gets the unique Identifier of the Foreign BusinessObject associated with this property
        /// </summary>
		public System.Guid ForeignObjectMetadataId
        {
            get { return _foreignbusinessObjectMetadataId; }
        }

        /// <summary>
        /// Gets the set of additional properties to be considered while querying
        /// </summary>
		public string[] AdditionalProperties
        {
            get { return _additionalProperties; }
        }

		public System.Guid RelationId
        {
            get { return _relationId; }
        }

        /// <summary>
        /// Provide dynamic column id if it exists
        /// </summary>
		public string DynamicId
        {
            get
            {
                return _dynamicId;
            }
            set
            {
                _dynamicId = value;
            }
        }

        /// <summary>
        /// The dynamic business object type that the DataType of this property has. 
        /// </summary>
        public Nullable<FilterConfiguration.CommonBusinessObjectType> DynamicDataBusinessObjectType
        {
            get
            {
                return _dynamicDataBusinessObjectType;
            }
            set
            {
                _dynamicDataBusinessObjectType = value;
            }
        }

        /// <summary>
        /// Hold true if the property represents the primary key
        /// </summary>
		public bool IsPrimary
        {
            get { return _isPrimary; }
        }

        /// <summary>
        /// Hold true if the property represents the unique identifier
        /// </summary>
        public bool IsUniqueIdentifier
		{
            get { return _isUniqueIdentifier; }
        }

        /// <summary>
        /// Gets the fieldname of the property
        /// </summary>
		public string FieldName
        {
            get { return _fieldName; }
        }

        /// <summary>
        /// Gets the Additional field names of the property
        /// </summary>
        public string AdditionalFieldNames
        {
            get { return _additionalFieldNames; }
        }

        /// <summary>
        /// Gets the int parameter of the property
        /// </summary>
        public string IntParameter
        {
            get { return _intParameter; }
        }

        /// <summary>
        /// Gets the Type represented by this property
        /// </summary>
		public Type DataType
        {
            get
            {
                if (_type == null)
                {
                    return null;
                }

                // This can change at runtime when a property has a dynamic data type. To have that property
                // work correctly in the framework, we must update this property's data type at runtime
                return Type.GetType(_type);
            }
            set
            {
                // DataType may only be changed when the property was built with hasDynamicDataType
                // true, and never to null.
                if (!HasDynamicDataType)
                {
                    throw new System.InvalidOperationException("DataType can only change for properties having a dynamic data type."); 
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _type = value.AssemblyQualifiedName;
            }
        }

        /// <summary>
        /// Gets the short name of the Type represented by this property. For example, this property
        /// can be used to get "String" for System.String
        /// </summary>
		public string ShortName
        {
            get
            {
                if (_type == null)
                {
                    return string.Empty;
                }
                // Unlike DataType, this throws if the stored type name cannot be resolved, because
                // Name is read from the result.
                return Type.GetType(_type).Name;
            }
        }

        /// <summary>
        /// Hold true if the property is hidden
        /// </summary>
        public bool Hide
		{
            get { return this._hide; }
            set { this._hide = value; }
        }

		public string AssemblyDll
        {
            get { return _assemblyDll; }
        }

		public string TypeFullName
        {
            get { return _typeFullName; }
        }

		public string EnumConverter
        {
            get
            {
                return _enumConverter;
            }
        }

		public string SQLExpr
        {
            get
            {
                return this._sqlExpr;
            }
            set
            {
                this._sqlExpr = value;
            }
        }

        /// <summary>
        /// A property that is fully qualified by BusinessObject name
        /// </summary>
		public string LongName
        {
            // Looks up the owning object on every read; returns an empty string when that object
            // is not found, for example "Order.UnitPrice" or "".
            get
            {
                string str = string.Empty;

                BusinessObjectMetadata metadataObject = Metadata.GetBusinessObjectMetadata(this._businessObjectMetadataId);
                if (metadataObject != null) 
				{
					str = metadataObject.Name + "." + base.Name;
				}
                return str;
            }
        }

        /// <summary>
        /// A property fieldname that is fully qualified by BusinessObject name
        /// </summary>
		public string LongFieldName
        {
            // Same lookup as LongName but joins the database field name, for example
            // "Order.UNIT_PRICE", or returns an empty string when the owning object is not found.
            get
            {
                string str = string.Empty;

                BusinessObjectMetadata metadataObject = Metadata.GetBusinessObjectMetadata(this._businessObjectMetadataId);
                if (metadataObject != null) 
				{
					str = metadataObject.Name + "." + this._fieldName;
				}
                return str;
            }
        }

		public string DynamicName
        {
            get
            {
                return _dynamicName;
            }
            set
            {
                _dynamicName = value;
            }
        }

        /// <summary>
        /// Group to which this property belongs
        /// </summary>
		public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }

        /// <summary>
        /// SubGroup to which this property belongs
        /// </summary>
        public string SubGroupName
        {
            get
            {
                return _subGroupName;
            }
            set
            {
                _subGroupName = value;
            }
        }

        /// <summary>
        /// Property that matches the Name of the BusinessObject/Property pair to hide when this property is null
        /// </summary>
        public string DynamicDataPropertyToHide
        {
            get { return _dynamicDataPropertyToHide; }
        }

        public string ConvertToDataType
        {
            get
            {
                return _convertToDataType;
            }
            set
            {
                _convertToDataType = value;
            }
        }

        /// <summary>
        /// Hold true if the property has a dynamic data type
        /// </summary>
        public bool HasDynamicDataType
        {
            get
            {
                return _hasDynamicDataType;
            }
        }

		public string SelectExpressions
        {
            get
            {
                return _selectExpressions;
            }
        }

        /// <summary>
        /// Property to access the dynamic metadata meta information associated with this property
        /// </summary>
		public IDictionary<string, object> DynamicMetadata
        {
            get
            {
                if (_dynamicMetadata == null) 
				{
					_dynamicMetadata = new Dictionary<string, object>();
				}
                return _dynamicMetadata;
            }
        }

        /// <summary>
        /// perperty that hold true if the meta data represents time.
        /// </summary>
		public bool IsTime
        {
            get
            {
                return _isTime;
            }
        }

		public bool IsTreeEditable
        {
            get
            {
                return _isTreeEditable;
            }
        }

		public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                _isEditable = value;
            }
        }

		public bool IsTimestamp
        {
            get
            {
                return this._isTimestamp;
            }
        }

		public bool IsForeignKey
        {
            get
            {
                return this._isForeignKey;
            }
        }

        public bool IsArea
        {
            get
            {
                return this._isArea;
            }
            set
            {
                this._isArea = value;
            }
        }

		public bool IsVolume
        {
            get
            {
                return this._isVolume;
            }
            set
            {
                this._isVolume = value;
            }
        }

		public bool IsSpecialVolume
        {
            get
            {
                return this._isSpecialVolume;
            }
            set
            {
                this._isSpecialVolume = value;
            }
        }

		public bool IsLength
        {
            get
            {
                return this._isLength;
            }
            set
            {
                this._isLength = value;
            }
        }

		public bool IsDistance
        {
            get
            {
                return this._isDistance;
            }
            set
            {
                this._isDistance = value;
            }
        }

		public bool IsItemQuantityIncluded
        {
            get
            {
                return _isItemQuantityIncluded;
            }
        }

        public bool IsDateWithBlankTime
        {
            get
            {
                return _isDateWithBlankTime;
            }
        }

        public string ProductCategory
        {
            get
            {
                return _productCategory;
            }
        }

        /// <summary>
        /// Conditional formatting Id
        /// </summary>
        public int ConditionalFormattingId { get; set; }

		public bool IsDayOfWeek
        {
            get
            {
                return _isDayOfWeek;
            }
        }

        public bool IsBool
        {
            // Worked out from DataType on each read, so the result follows any runtime change made
            // through the DataType setter.
            get { return TypeHelper.IsBooleanType(this.DataType); }
        }

        public bool IsNumeric
        {
            get { return TypeHelper.IsNumericType(this.DataType); }
        }

        public bool IsDate
        {
            get { return TypeHelper.IsDateType(this.DataType); }
        }

        /// <summary>
        /// Indicates whether to treat the application data as email address
        /// </summary>
		public bool IsEmailAddress
        {
            get
            {
                return this._isEmailAddress;
            }
        }

        /// <summary>
        /// Indicates whether to treat the application data as address
        /// </summary>
		public bool IsAddress
        {
            get
            {
                return this._isAddress;
            }
        }

		public bool IsPercentage
        {
            get
            {
                return this._isPercentage;
            }
        }

		public bool IsForce
        {
            get { return this._isForce; }
            set { this._isForce = value; }
        }

		public Guid SourcePropertyId
		{
            get { return _sourcePropertyId; }
        }

        /// <summary>
        /// Returns the member Name as string
        /// </summary>
        public override string ToString()
        {
            return base.Name;
        }

        /// <summary>
        /// Checks for the equality of the object with the given object
        /// </summary>
        /// <param name="other">The object with which to compare</param>
        /// <param name="includeDynamicBusinessObjectType">True if you want to include the dynamic business object type, false otherwise</param>
        /// <returns>True if objects "equal", false otherwise</returns>
        public bool IsSame(FilterConfiguration.IPropertyMetadata other, bool includeDynamicBusinessObjectType = true)
        {
            if (null == other)
            {
                return false;
            }
            else if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Otherwise extract the member information and compare
            else if (other is BusinessPropertyMetadata
                && this.Id == other.Id
                && this.DynamicId == ((BusinessPropertyMetadata)other).DynamicId)
            {
                if (includeDynamicBusinessObjectType)
                {
                    return this.DynamicDataBusinessObjectType == ((BusinessPropertyMetadata)other).DynamicDataBusinessObjectType;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to get the specified dynamic metadata
        /// </summary>
        /// <typeparam name="T">The type of the dynamic metadata to retrieve</typeparam>
        /// <param name="key">The dynamic metadata key to value for</param>
        /// <param name="value">The value for key if it exists, otherwise undefined</param>
        /// <returns>True if the dynamic metadata was retrieved, false otherwise</returns>
        public bool TryGetDynamicMetadata<T>(string key, out T value)
        {
            object obj;
            // A stored value of another type counts as not found, and value is then set to
            // default(T).
            if (this.DynamicMetadata.TryGetValue(key, out obj) && obj is T)
            {
                value = (T)obj;
                return true;
            }
            else
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Leaves the original untouched: a primary key gets a shallow copy with the primary flag
        /// cleared, and any other property returns itself.
        /// </summary>
        public BusinessPropertyMetadata NotPrimary()
        {
            BusinessPropertyMetadata result = this; // Default to no change
            if (this.IsPrimary)
            {
                // MemberwiseClone copies references, so the clone shares its arrays and dynamic
                // metadata dictionary with the original.
                result = (BusinessPropertyMetadata)this.MemberwiseClone();
                result._isPrimary = false;
            }
            return result;
        }

        public BusinessPropertyMetadata AsForeignKey()
        {
            if (this.IsForeignKey)
            {
                return this; // Do nothing
            }
            else if (!this.IsPrimary)
            {
                throw new System.InvalidOperationException("Only a primary key can be converted to a foreign key.");
            }
            else
            {
                // Works on the copy made by NotPrimary, so the original primary key keeps its
                // flags and name.
                var result = this.NotPrimary();
                result._isForeignKey = true;

                // Set the same name as the object with the name appended
                BusinessObjectMetadata metadataObject = Metadata.GetBusinessObjectMetadata(this._businessObjectMetadataId);
                if (metadataObject != null)
                {
                    // The object name is put in front of the property name, so "Id" on "Order"
                    // becomes "OrderId"; if the object is not found, the name stays as it is.
                    result.Name = metadataObject.Name + this.Name;
                }
                return result;
            }
        }
    }
}
