using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Defines MaterialCategoryProperty entity
    /// </summary>
    [Serializable]
    public class MaterialCategoryProperty : BaseEntity
    {
        #region  Fields

        private Guid _materialPropertiesID;
        private MaterialProperty _materialProperty;
        private Guid _materialCategoriesID;
        private ExternalUnits? _displayUnit;
        /// <summary>
        /// The constructors taking an id and a timestamp leave this at 0; only the four-argument
        /// constructor sets it.
        /// </summary>
        private int _displayOrder = 0;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MaterialCategoryProperty()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialCategoryProperty"/> class and sets given properties.
        /// </summary>
        /// <param name="categoriesID">categories id</param>
        /// <param name="property">material category property being set</param>
        /// <param name="displayUnit">displayed unit</param>
        public MaterialCategoryProperty(Guid categoriesID, MaterialProperty property, ExternalUnits? displayUnit)
            : this()
        {
            _materialCategoriesID = categoriesID;
            _materialProperty = property;
            // A null property gives an empty property id.
            _materialPropertiesID = property == null ? Guid.Empty : property.Id;
            _displayUnit = displayUnit;

        }

        /// <summary>
        /// sets given properties.
        /// </summary>
        /// <param name="categoriesID">categories id</param>
        /// <param name="property">material category being assigned to</param>
        /// <param name="displayUnit">displayed unit</param>
        /// <param name="displayOrder">display order</param>
        public MaterialCategoryProperty(Guid categoriesID, MaterialProperty property, ExternalUnits? displayUnit, int displayOrder)
            : this(categoriesID, property, displayUnit)
        {
            _displayOrder = displayOrder;
        }

        ///<summary>
        /// Parameterized constructor.
        ///</summary>
        ///<param name="id">guid of the material category property</param>
        ///<param name="propertyId">guid of the material property</param>
        ///<param name="categoriesId">guid of the material category</param>
        ///<param name="displayUnit">display unit of the material</param>
        ///<param name="timeStamp">timestamp of object</param>
        public MaterialCategoryProperty(Guid id, Guid propertyId, Guid categoriesId, ExternalUnits? displayUnit, SqlBinary timeStamp) :
            base(id)
        {
            // Only the id is known here; MaterialProperty stays null until it is assigned.
            _materialPropertiesID = propertyId;
            _materialCategoriesID = categoriesId;
            _displayUnit = displayUnit;
            TimeStamp = timeStamp;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets display order of the material category property
        /// </summary>
        /// <seealso cref="MaterialCategoryProperty.DisplayOrder"/>
        public int DisplayOrder
        {
            get { return _displayOrder; }
        }

        /// <summary>
        /// Gets material property id
        /// </summary>
        /// <seealso cref="MaterialCategoryProperty.MaterialPropertiesID"/>
        public Guid MaterialPropertiesID
        {
            get { return _materialPropertiesID; }
        }

        /// <summary>
        /// Gets or sets material category property
        /// </summary>
        /// <seealso cref="MaterialCategoryProperty.MaterialProperty"/>
        public MaterialProperty MaterialProperty
        {
            get { return _materialProperty; }
            // The property id follows any non-null property that is assigned.
            set
            {
                Set(ref _materialProperty, value, @"MaterialProperty");
                if (value != null) _materialPropertiesID = value.Id;
            }
        }

        /// <summary>
        /// Gets or sets material category id
        /// </summary>
        /// <seealso cref="MaterialCategoryProperty.MaterialCategoriesID"/>
        public Guid MaterialCategoriesID
        {
            get { return _materialCategoriesID; }
            set { Set(ref _materialCategoriesID, value, @"MaterialCategoriesID"); }
        }

        /// <summary>
        /// Gets or sets external unit used to display on UI
        /// </summary>
        /// <seealso cref="MaterialCategoryProperty.DisplayUnit"/>
        public ExternalUnits? DisplayUnit
        {
            get { return _displayUnit; }
            set { Set(ref _displayUnit, value, @"DisplayUnit"); }
        }

        #endregion Properties

    }
}
