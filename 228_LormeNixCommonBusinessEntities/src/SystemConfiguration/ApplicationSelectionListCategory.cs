using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System.Linq;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// This stores a selection list (and its items) for the application.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public class ApplicationSelectionListCategory : CacheableEntity
    {
        #region Events/Delegates

        #endregion Events/Delegates

        #region Private variables

        /// <summary>
        /// This is public so other code can match the DataType change notification by name.
        /// </summary>
        public const string DataTypePropertyName = "DataType";

        private string _categoryName;
        private string _note;
        private bool _isPredefined;
        private bool _isUserExtensible;
        private EntityCollection<ApplicationSelectionListItem> _appSelectionListItems;
        private DataType _dataType;
        private int _precisionOfDecimal;
        private int _scaleOfDecimal;
        private bool _allowAlias;
        #endregion Private variables

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ApplicationSelectionListCategory()
        {
            _appSelectionListItems = new EntityCollection<ApplicationSelectionListItem>();
        }

        /// <summary>
        /// Constructs an <see cref="ApplicationSelectionListCategory"/> with the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        public ApplicationSelectionListCategory(Guid id)
            : base(id)
        {
            _appSelectionListItems = new EntityCollection<ApplicationSelectionListItem>();
        }

        /// <summary>
        /// Constructs an <see cref="ApplicationSelectionListCategory"/> with the specified arguments.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        /// <param name="categoryName">Name of the category (e.g. truss uncertainty reasons).</param>
        /// <param name="note">A description about the category.</param>
        /// <param name="timeStamp">Serialized <see cref="DataRow"/> information.</param>
        public ApplicationSelectionListCategory(Guid id, string categoryName, string note, SqlBinary timeStamp)
            : this(id)
        {
            TimeStamp = timeStamp;
            _categoryName = categoryName;
            _note = note;
        }

        /// <summary>
        /// Constructs an <see cref="ApplicationSelectionListCategory"/> with the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        /// <param name="categoryName">Name of the category (e.g. truss uncertainty reasons).</param>
        /// <param name="isPredefined">Is this a predefined category?</param>
        /// <param name="timeStamp">Serialized <see cref="DataRow"/> information.</param>
        public ApplicationSelectionListCategory(Guid id, string categoryName, bool isPredefined, SqlBinary timeStamp)
            : this(id)
        {
            TimeStamp = timeStamp;
            _isPredefined = isPredefined;
            _categoryName = categoryName;
        }

        /// <summary>
        /// Constructs an <see cref="ApplicationSelectionListCategory"/> with the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        /// <param name="categoryName">Name of the category (e.g. truss uncertainty reasons).</param>
        /// <param name="timeStamp">Serialized <see cref="DataRow"/> information.</param>
        /// <param name="note">A description about the category.</param>
        /// <param name="isPredefined">Is this a predefined category?</param>
        /// <param name="isUserExtensible">Can users add items to this category?</param>
        /// <param name="dataType">Gets or sets the category data type.</param>
        /// <param name="scale">Gets or sets the scale of decimal.</param>
        /// <param name="precision">Gets or sets the precision of decimal.</param>
        /// <param name="allowAlias">Gets or sets the allow alias flag.</param>
        public ApplicationSelectionListCategory(Guid id, string categoryName,  SqlBinary timeStamp, string note,  bool isPredefined, bool isUserExtensible, DataType dataType,  int scale, int precision, bool allowAlias)
            : this(id)
        {
            TimeStamp = timeStamp;
            _isPredefined = isPredefined;
            _categoryName = categoryName;
            _isUserExtensible = isUserExtensible;
            _note = note;
            _dataType = dataType;
            _scaleOfDecimal = scale;
            _precisionOfDecimal = precision;
            _allowAlias = allowAlias;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the category name.
        /// </summary>
        public string CategoryName
        {
            get { return _categoryName; }
            set { Set(ref _categoryName, value, nameof(CategoryName)); }
        }

        /// <summary>
        /// Gets or sets the note about this category.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { Set(ref _note, value, nameof(Note)); }
        }

        /// <summary>
        /// Is this a predefined category?
        /// </summary>
        public bool IsPredefined
        {
            get { return _isPredefined; }
            set { Set(ref _isPredefined, value, nameof(IsPredefined)); }
        }

        /// <summary>
        /// Can users create items in this category?
        /// </summary>
        public bool IsUserExtensible
        {
            get { return _isUserExtensible; }
            set { Set(ref _isUserExtensible, value, nameof(IsUserExtensible)); }
        }

        /// <summary>
        /// Gets or sets the category data type.
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
            set { Set(ref _dataType, value, DataTypePropertyName); }
        }

        /// <summary>
        /// Gets the active items of this category, ordered by their item order.
        /// </summary>
        public ReadOnlyObservableCollection<ApplicationSelectionListItem> ActiveApplicationSelectionListItems
        {
            get
            {
                // Each read builds a new filtered and sorted snapshot. Later changes to the items
                // are not seen through a collection obtained earlier, and binding to it does not
                // track additions.
                return new ReadOnlyObservableCollection<ApplicationSelectionListItem>(
                    new EntityCollection<ApplicationSelectionListItem>(
                        this._appSelectionListItems.Where(item => item.IsActive).OrderBy(item => item.ItemOrder)
                    )
                );
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="ApplicationSelectionListItem"/> associated with this category;
        /// </summary>
        public IReadOnlyList<ApplicationSelectionListItem> ApplicationSelectionListItems
        {
            // This wraps the live collection, so additions and removals show through it, but
            // callers cannot change it. A new wrapper is created on every read.
            get { return new ReadOnlyObservableCollection<ApplicationSelectionListItem>(_appSelectionListItems);  }
        }

        /// <summary>
        /// Gets the raw collection of <see cref="ApplicationSelectionListItem"/> associated with this category;
        /// </summary>
        internal EntityCollection<ApplicationSelectionListItem> ApplicationSelectionListItemCollection
        {
            // Internal callers get the mutable collection itself, and changes made through it show
            // in both public views.
            get { return _appSelectionListItems; }
        }

        /// <summary>
        /// Gets or sets the precision of decimal.
        /// </summary>
        public int Precision
        {
            get { return _precisionOfDecimal; }
            set { Set(ref _precisionOfDecimal, value, nameof(Precision)); }
        }

        /// <summary>
        /// Gets or sets the scale of decimal.
        /// </summary>
        public int Scale
        {
            get { return _scaleOfDecimal; }
            set { Set(ref _scaleOfDecimal, value, nameof(Scale)); }
        }

        /// <summary>
        /// Gets or sets the allow alias flag.
        /// </summary>
        public bool AllowAlias
        {
            get { return _allowAlias; }
            set { Set(ref _allowAlias, value, nameof(AllowAlias)); }
        }

        #endregion Properties

        /// <summary>
        /// Returns the name of the category.
        /// </summary>
        /// <returns>The category name.</returns>
        public override string ToString()
        {
            // Returns null when no name has been set.
            return _categoryName;
        }
    }
}
