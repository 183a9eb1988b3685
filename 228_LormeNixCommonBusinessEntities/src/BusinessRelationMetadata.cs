using System;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Encapsulates the relations details of a business object, the source object which is being edited
    /// and the type of relation.
    /// </summary>
    [Serializable]
    public class BusinessRelationMetadata : LormeNix.Infrastructure.Entity.BaseMetadata
    {
        #region Data Members

        /// <summary>
        /// This is the business object of the Model metadata.
        /// </summary>
		private BusinessObjectMetadata _businessObject;

        /// <summary>
        /// The type of relation to the other object. This will be
        ///  "belongs to", "has many", etc.
        /// </summary>
		private string _type;

        /// <summary>
        /// The foreign property on the other object that is used to set up the relation.
        /// </summary>
		private BusinessPropertyMetadata _foreignProperty;

        /// <summary>
        /// Sepecifies whether to use lazy loading for the relation property.
        /// </summary>
		private bool _isLazyLoading;

        /// <summary>
        /// This variable is optional, it specifies the name of a property on the
        /// foreign object - so, for example, we might have the foreign object
        /// remote site and the foreign property having the address name
        ///  in which case ForeignObjectProperty could be site contact.
        /// </summary>
		string _foreignObjectProperty;

		private Guid _parentBusinessObjectId;

        /// <summary>
        /// Identifier for this relation.
        /// </summary>
		private Guid _relationId;

        /// <summary>
        /// Determines if the relationship should be displayed in the treeview as a relation or within the scope of the object.
        /// </summary>
		private bool _displayedAsRelated;

		private readonly string _foreignPropertyValue;

		private readonly string _assembly;

		private readonly string _typeName;

		private readonly bool _useInnerJoin;
        #endregion

        #region Constructors

        /// <summary>
        /// default constructor..
        /// </summary>
        public BusinessRelationMetadata()
        {
            // The default constructor starts with empty strings instead of null for these two
            // fields; the remaining fields keep their default values.
            _type = string.Empty;
            _foreignObjectProperty = string.Empty;
        }

		/// <summary>
		/// Values that have no setter, such as RelationId, DisplayedAsRelated,
		/// ForeignPropertyValue, Assembly, TypeName and UseInnerJoin, can only be supplied through
		/// this constructor.
		/// </summary>
		public BusinessRelationMetadata(BusinessObjectMetadata relatedObject, string type, BusinessPropertyMetadata foreignProperty, bool isLazyLoading, string foreignObjectProperty, Guid parentBusinessObjectId, Guid relationId, bool displayedAsRelated, string foreignPropertyValue, string assembly, string typeName, bool useInnerJoin)
        {
            _businessObject = relatedObject;
            _type = type;
            _foreignProperty = foreignProperty;
            _isLazyLoading = isLazyLoading;
            _foreignObjectProperty = foreignObjectProperty;
            _parentBusinessObjectId = parentBusinessObjectId;
            _relationId = relationId;
            _displayedAsRelated = displayedAsRelated;
            _foreignPropertyValue = foreignPropertyValue;
            _assembly = assembly;
            _typeName = typeName;
            _useInnerJoin = useInnerJoin;
        }

        #endregion

        #region Public Subroutines And Functions

        /// <summary>
        /// This is the business object of the Model metadata.
        /// </summary>
		public BusinessObjectMetadata BusinessObject
        {
            get { return _businessObject; }
            // Changes go through the base Set helper under the listed property name, so that name
            // has to stay the same as the property's own name.
            set { base.Set(ref _businessObject, value, "BusinessObject"); }
        }

        /// <summary>
        /// The type of relation to the other object. This will be
        ///  "belongs to", "has many", etc.
        /// </summary>
		public string Type
        {
            get { return _type; }
            set { base.Set(ref _type, value, "Type"); }
        }

        /// <summary>
        /// The foreign property on the other object that is used to set up the relation.
        /// </summary>
		public BusinessPropertyMetadata ForeignProperty
        {
            get { return _foreignProperty; }
            set { base.Set(ref _foreignProperty, value, "ForeignProperty"); }
        }

        /// <summary>
        /// Sepecifies whether to use lazy loading for the relation property.
        /// </summary>
		public bool IsLazyLoading
        {
            get { return _isLazyLoading; }
            set { base.Set(ref _isLazyLoading, value, "IsLazyLoading"); }
        }

        /// <summary>
        /// This variable is optional, it specifies the name of a property on the
        /// foreign object - so, for example, we might have the foreign object
        /// remote site and the foreign property having the address name
        ///  in which case ForeignObjectProperty could be site contact.
        /// </summary>
		public string ForeignObjectProperty
        {
            get { return _foreignObjectProperty; }
            set { base.Set(ref _foreignObjectProperty, value, "ForeignObjectProperty"); }
        }

		public Guid ParentBusinessObjectId
        {
            get { return _parentBusinessObjectId; }
            set { base.Set(ref _parentBusinessObjectId, value, "ParentBusinessObjectId"); }
        }

        /// <summary>
        /// Identifier for this relation.
        /// </summary>
		public Guid RelationId
        {
            // Read-only, so it stays as the constructor set it; the default constructor leaves it
            // as Guid.Empty.
            get { return _relationId; }
        }

        /// <summary>
        /// Determines if the relationship should be displayed in the treeview as a relation or within the scope of the object.
        /// </summary>
		public bool DisplayedAsRelated
        {
            get { return _displayedAsRelated; }
        }

		public string ForeignPropertyValue
        {
            get
            {
                return _foreignPropertyValue;
            }
        }

		public string Assembly
        {
            get
            {
                return _assembly;
            }
        }

		public string TypeName
        {
            get
            {
                return _typeName;
            }
        }

		/// <summary>
		/// Fixed when the relation is built, separate from the OverrideUseInnerJoin flag on the
		/// business object.
		/// </summary>
		public bool UseInnerJoin
        {
            get
            {
                return _useInnerJoin;
            }
        }

        #endregion
    }
}
