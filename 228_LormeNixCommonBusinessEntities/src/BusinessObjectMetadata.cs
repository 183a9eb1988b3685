using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// An object containing the metadata of a particular business object in the domain. The ModelMetadata object
    /// encapsulates this class internally to support descriptionive applications.
    /// </summary>
    [Serializable]
    public class BusinessObjectMetadata : BaseMetadata, IBusinessObject
    {
        #region private Members

        /// <summary>
        /// Used to find the word breaks in the alias.
        /// </summary>
        static readonly char[] UpperCaseLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        /// <summary>
        /// Specifies the enumeration indicating the permission datatype for this business object.
        /// </summary>
        private readonly System.Enum _permission;

        /// <summary>
        /// TypeName of this business object
        /// </summary>
		private string _typeName;

        /// <summary>
        /// TableName of this business object
        /// </summary>
		private string _tableName;

        /// <summary>
        /// Alias of this business object
        /// </summary>
		private string _alias;

        /// <summary>
        /// Holds true if this business object is to be displayed in the GUI.
        /// </summary>
		private bool _isDisplayed;

        /// <summary>
        /// True to include key column in pivot.
        /// </summary>
        private bool _includeKeyInPivot;

        /// <summary>
        /// Collection containing the metadata of properties of this business object
        /// </summary>
		private List<BusinessPropertyMetadata> _properties;

        /// <summary>
        /// Collection containing the metadata of all the relation for this business object
        /// </summary>
		private List<BusinessRelationMetadata> _relations;

        private string _dynamicFieldName;

        private string _dynamicTableCreator;

        /// <summary>
        /// Indicates whether to override inner join strategy to use this business object
        /// </summary>
        private bool _overrideUseInnerJoin;

        #endregion

        #region constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BusinessObjectMetadata()
        {
            // The default constructor leaves the alias null, so the Alias property can return null
            // for objects built this way.
            _properties = new List<BusinessPropertyMetadata>();
            _relations = new List<BusinessRelationMetadata>();
        }

        /// <summary>
        /// Constructor which is capable of copying all the parameters
        /// </summary>
        /// <param name="id">Identifier of the business object</param>
        /// <param name="typeName">Typename of the business object</param>
        /// <param name="alias">Alias of the business object</param>
        /// <param name="tableName">Baseclass table of this business object</param>
        /// <param name="isDisplayed">Flag indicating whether this business object has to be displayed</param>
        /// <param name="dynamicFieldName">Dynamic field name of the business object</param>
        /// <param name="permission">Permission associated with this business object</param>
        /// <param name="dynamicTableCreator">Dynamic table creator of this business object</param>
        /// <param name="overrideUseInnerJoin">Indicates whether the applications override the global metadata setting which determines how to query related objects (across relationships) for this object</param>
        public BusinessObjectMetadata(System.Guid id, string typeName, string alias,
            string tableName, bool isDisplayed, string dynamicFieldName, System.Enum permission, string dynamicTableCreator, bool includeKeyinPivot, bool overrideUseInnerJoin)
            : base(id, alias.Replace(" ", string.Empty))
        {
            _typeName = typeName;
            _tableName = tableName;
            _alias = alias;
            _isDisplayed = isDisplayed;
            _properties = new List<BusinessPropertyMetadata>();
            _relations = new List<BusinessRelationMetadata>();
            _dynamicFieldName = dynamicFieldName;
            _permission = permission;
            _dynamicTableCreator = dynamicTableCreator;
            _includeKeyInPivot = includeKeyinPivot;
            _overrideUseInnerJoin = overrideUseInnerJoin;

            // Need to do a find the first uppercase letter and add a space in front of it.
            // this is so the name becomes UpperCase space for readability
            int index = _alias.IndexOfAny(UpperCaseLetters, 1);
            while (index >= 0)
            {
                _alias = _alias.Insert(index, " ");
                // Skips the inserted space and the matched capital, so "SalesOrderLine" becomes
                // "Sales Order Line"; capitals that follow each other are split as well, so "ABC"
                // becomes "A B C".
                index = _alias.IndexOfAny(UpperCaseLetters, index + 2);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property containing the alias along with the spaces instead of Uppercase letters.
        /// </summary>
		public string Alias
        {
            get
            {
                return this._alias;
            }
        }

        /// <summary>
        /// Collection containing the metadata of all the relation for this business object
        /// </summary>
		public List<BusinessRelationMetadata> Relations
        {
            get
            {
                return this._relations;
            }
        }

        /// <summary>
        /// Collection containing the metadata of properties of this business object
        /// </summary>
		public List<BusinessPropertyMetadata> Properties
        {
            get
            {
                return this._properties;
            }
        }

        /// <summary>
        /// Gets the primary table for this BusinessObject
        /// </summary>
		public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// Gets the dynamic field name for the object
        /// </summary>
        public string DynamicFieldName
        {
            get { return _dynamicFieldName; }
        }

        /// <summary>
        /// Specifies whether to override inner join strategy to use this business object when
        /// querying. A value of false means the object will use the global setting to determine how
        /// to work in relationships.
        /// </summary>
		public bool OverrideUseInnerJoin
        {
            get { return _overrideUseInnerJoin; }
            set { _overrideUseInnerJoin = value; }
        }

        /// <summary>
        /// Gets the primary property of this BusinessObject
        /// </summary>
		public BusinessPropertyMetadata PrimaryKeyProperty
        {
            get
            {
                // Returns the first flagged property in list order, or null when none is flagged;
                // SecondaryKeyProperty and UniqueIdentifierProperty below follow the same rule.
                return this._properties.FirstOrDefault(p => p.IsPrimary);
            }
        }

		public BusinessPropertyMetadata SecondaryKeyProperty
        {
            get
            {
                return this._properties.FirstOrDefault(p => p.IsSecondary);
            }
        }

		public BusinessPropertyMetadata UniqueIdentifierProperty
        {
            get
            {
                return this._properties.FirstOrDefault(p => p.IsUniqueIdentifier);
            }
        }

		public bool IsDisplayed
        {
            get
            {
                return this._isDisplayed;
            }
        }

        /// <summary>
        /// True to indicate include key column in pivot.
        /// </summary>
        public bool IncludeKeyInPivot
        {
            get
            {
                return this._includeKeyInPivot;
            }
        }

		public string DynamicTableCreator
        {
            get
            {
                return this._dynamicTableCreator;
            }
        }

		public System.Enum Permission
        {
            get { return _permission; }
        }

        /// <summary>
        /// Compares typenames of this class with the passed parameter
        /// </summary>
        public bool IsBusinessObjectType(Type type)
        {
            // Compares with the full type name without the assembly, so matching types from
            // different assemblies are treated as the same; a null type throws.
            return this._typeName == type.FullName;
        }

        /// <summary>
        /// Gets the type of the corresponding Business Object
        /// </summary>
		public string TypeName
        {
            get { return this._typeName; }
        }

        #endregion

        #region Public Subroutines And Functions

        /// <summary>
        /// Returns the Name of the Business Object
        /// </summary>
        public override string ToString()
        {
            return base.Name;
        }
        #endregion
    }
}
