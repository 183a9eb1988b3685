using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Represents a category of materials.
    /// </summary>
	/// <seealso cref="CacheableEntity"/>
    /// <seealso cref="IMaterialCategory"/>
    /// <seealso cref="ICloneable"/>
    [Serializable]
    public class MaterialCategory : CacheableEntity, IMaterialCategory
    {
        #region Fields

        public static readonly string PropertyName = "Name";

        private string _name;
        private string _description;
        private string _note;
        private int _startLength;
        private int _endLength;
        private int _increment;
        private bool _isUserDefined;
        private bool _isPredefined;
        private bool _isStockLength;
        private bool _isObsolete;
        private ShapeEnum _shape;
        /// <summary>
        /// One shared null material for all categories; IsNullMaterial compares against it.
        /// </summary>
        private static readonly NullMaterial _nullMaterial = new NullMaterial();

        /// <summary>
        /// Not serialized, so after deserialization the default provider is restored until
        /// SetMaterialsProvider is called.
        /// </summary>
        [NonSerialized]
        private IMaterialsProvider _materialsProvider = new MaterialsProvider();
        [NonSerialized]
        private bool _isRealized;

        private readonly EntityCollection<IMaterial> _materials = new EntityCollection<IMaterial>();
        private readonly EntityCollection<IAggregate> _aggregates = new EntityCollection<IAggregate>();
        private readonly EntityCollection<MaterialCategoryProperty> _materialCategoryProperties = new EntityCollection<MaterialCategoryProperty>();

        /// <summary>
        /// Built lazily from the properties collection and cleared on Clone so that a clone does
        /// not share the wrapper.
        /// </summary>
        [AssociateAttribute(true)]
        private ReadOnlyObservableCollection<MaterialCategoryProperty> _readOnlyMaterialCategoryProperties;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MaterialCategory()
            : base()
        {
            // Categories made with the default constructor count as user defined; the
            // parameterized constructor takes the flag from its argument.
            _isUserDefined = true;
        }

        /// <summary>
        /// Purpose is to be called by IHaveComposition.
        /// </summary>
        /// <param name="name">Name of MaterialCategory to create.</param>
        public MaterialCategory(string name)
            : this()
        {
            Name = name;
        }

        ///<summary>
        /// Parameterized constructor.
        ///</summary>
        ///<param name="materialCategoriesId">guid of the material category</param>
        ///<param name="name">name of the material category</param>
        ///<param name="description">description of the material category</param>
        ///<param name="note">notes of the material category</param>
        ///<param name="isUserDefined">whether or not the material category is user defined</param>
        ///<param name="isStockLength">whether or not the material category is stock length</param>
        ///<param name="shape">shape of the material category</param>
        ///<param name="timeStamp">timestamp of object</param>
        ///<param name="isObsolete">is the material category obsolete</param>
        ///<param name="isPredefined">is the material category predefined</param>
        public MaterialCategory(Guid materialCategoriesId, string name, string description, string note, bool isUserDefined, bool isStockLength, bool isObsolete, ShapeEnum? shape, bool isPredefined, SqlBinary timeStamp)
            : base(materialCategoriesId)
        {
            _name = name;
            _description = description;
            _note = note;
            _isUserDefined = isUserDefined;
            _isObsolete = isObsolete;
            // A null shape is stored as ShapeEnum.Unknown, and setting it through the property
            // raises a Shape change notification.
            Shape = shape ?? ShapeEnum.Unknown;
            _isStockLength = isStockLength;
            TimeStamp = timeStamp;
            _isPredefined = isPredefined;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// If true will not attempt to realize this material category when accessing the materials with the collection accessor.
        /// </summary>
        public bool IsRealized
        {
            get { return _isRealized; }
        }

        /// <summary>
        /// Gets or sets whether or not this category is stock length.
        /// </summary>
		/// <seealso cref="IMaterialCategory.IsStockLength"/>
        public bool IsStockLength
        {
            get { return _isStockLength; }
            set
            {
                if (_isStockLength != value) 
                { 
                    _isStockLength = value; 
                    OnPropertyChanged(@"IsStockLength"); 
                }
            }
        }

        /// <summary>
        /// Gets whether or not this category is predefined or not.
        /// </summary>
		/// <seealso cref="IMaterialCategory.IsPredefined"/>
        public bool IsPredefined
        {
            get { return _isPredefined; }
        }

        /// <summary>
        /// Gets or sets whether or not this category is obsolete.
        /// </summary>
		/// <seealso cref="IMaterialCategory.IsObsolete"/>
        public bool IsObsolete
        {
            get { return _isObsolete; }
            set
            {
                if (_isObsolete != value)
                {
                    _isObsolete = value;
                    OnPropertyChanged(@"IsObsolete");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
		/// <seealso cref="IMaterialCategory.Name"/>
        public string Name
        {
            get { return _name; }
            set
            {
                // Comparison happens before trimming, so a value that differs only in whitespace
                // still raises a change notification even when the trimmed text is the same.
                if (value == _name) 
                    return;

                // Null is stored as an empty string, and surrounding whitespace is removed.
                _name = (value ?? string.Empty).Trim();
                OnPropertyChanged(@"Name");
            }
        }

        /// <summary>
        /// Gets the full name of the IMaterialCategory
        /// </summary>
		/// <seealso cref="IMaterialCategory.FullName"/>
        public string FullName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
		/// <seealso cref="IMaterialCategory.Description"/>
        public string Description
        {
            get { return _description; }
            set 
            {
                if (value == _description)
                    return;

                // Null becomes empty and the text is trimmed, as with Name.
                _description = (value ?? string.Empty).Trim();
                OnPropertyChanged(@"Description"); 
            }
        }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
		/// <seealso cref="IMaterialCategory.Note"/>
        public string Note
        {
            get { return _note; }
            set 
            {
                if (value == _note)
                    return;

                // Null becomes empty and the text is trimmed, as with Name.
                _note = (value ?? string.Empty).Trim();
                OnPropertyChanged(@"Note"); 
            }
        }

        /// <summary>
        /// Is this category user defined?
        /// </summary>
		/// <seealso cref="IMaterialCategory.IsUserDefined"/>
        public bool IsUserDefined
        {
            get { return _isUserDefined; }
            set 
            {
                if (value != _isUserDefined)
                {
                    _isUserDefined = value;
                    OnPropertyChanged(@"IsUserDefined"); 
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of shape handled by this category.
        /// </summary>
        /// <seealso cref="IMaterialCategory.Shape"/>
        public ShapeEnum Shape
        {
            get { return _shape; }
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    OnPropertyChanged(@"Shape");
                }
            }
        }

        /// <summary>
        /// Gets the material at the specified location.
        /// </summary>
		/// <seealso cref="IMaterialCategory.this"/>
        public IMaterial this[int index] { get { return Materials[index]; } }

        /// <summary>
        /// Gets the number of Materials contained in the Materials collection.
        /// </summary>
		/// <remarks> Realizes the collection if not realized.</remarks>
		/// <seealso cref="IMaterialCategory.Count"/>
        public int Count { get { return Materials.Count; } }
        #endregion Properties

        #region public properties

        /// <summary>
        /// Gets the Materials owned by this category.
        /// </summary>
		/// <remarks> Realizes the collection if not realized by the current material category.</remarks>
		/// <seealso cref="IMaterialCategory.Materials"/>
        public EntityCollection<IMaterial> Materials
        {
            get
            {
                // Every access goes through the provider; the default provider does nothing, so
                // the list holds whatever was added directly.
                _materialsProvider.Realize(_materials);
                return _materials;
            }
        }

        /// <summary>
        /// Gets the aggregates owned by this category.
        /// </summary>
        public IEnumerable<IAggregate> Aggregates { get { return _aggregates; } }

        /// <summary>
        /// Gets the MaterialCategoryPropertyCollection.
        /// </summary>
        internal EntityCollection<MaterialCategoryProperty> MaterialCategoryPropertyCollection { get { return _materialCategoryProperties; } }

        /// <summary>
        /// Gets the Material Category's property collection.
        /// </summary>
        /// <remarks>call BaseEntity.CopySaveableProperties(y) after the material category properties hvae been set.</remarks>
        public IReadOnlyList<MaterialCategoryProperty> MaterialCategoryProperties
        {
            // The cast requires the entity collection to be an ObservableCollection; the read-only
            // view follows later changes to it.
            get { return _readOnlyMaterialCategoryProperties ?? (_readOnlyMaterialCategoryProperties = new ReadOnlyObservableCollection<MaterialCategoryProperty>((ObservableCollection<MaterialCategoryProperty>)_materialCategoryProperties)); }
        }

        /// <summary>
        /// Gets a singular instance of Null Material.
        /// </summary>
        public static IMemberMaterial NullMaterial
        {
            get { return _nullMaterial; }
        }
        #endregion public properties

        #region length properties
        /// <summary>
        /// The length range has only private setters, and nothing shown assigns them, so all three
        /// stay 0 unless set by reflection or serialization.
        /// </summary>
        public int StartLength
        { 
            get { return _startLength; }
            private set { Set(ref _startLength, value, @"StartLength"); }
        }
        public int EndLength
        {
            get { return _endLength; }
            private set { Set(ref _endLength, value, @"EndLength"); }
        }
        public int Increment
        {
            get { return _increment; }
            private set { Set(ref _increment, value, @"Increment"); }
        }
        #endregion length properties

        #region internal methods
        /// <summary>
        /// You set the material provider when an instance for your material category comes in from the outside.
        /// Then when the lazy loaded list of materials owned by this material category is accessed we ask for the materials if needed.
        /// </summary>
        /// <param name="materialsProvider">provider of materials</param>
        internal void SetMaterialsProvider(IMaterialsProvider materialsProvider)
        {
            // The flag is set even if the provider given is null, which would make Materials
            // throw.
            _materialsProvider = materialsProvider;
            _isRealized = true;
        }

        internal EntityCollection<IAggregate> GetAggregates()
        {
            return _aggregates;
        }

        [OnDeserialized]
        private void OnDeserializedRestoreProvider(StreamingContext context)
        {
            _materialsProvider = new MaterialsProvider();
        }
        #endregion internal methods

        #region overridden methods
        /// <summary>
        /// Materials are realized first so that the clone holds the loaded list and not an empty
        /// one.
        /// </summary>
        public override object Clone()
        {
            // Make sure the materials are realized before cloning them
            if (_materialsProvider != null && _materials != null)
            {
                _materialsProvider.Realize(_materials);
            }

            var cloned = (MaterialCategory)base.Clone();
            // Otherwise the clone's read-only view would wrap the original's property collection.
            cloned._readOnlyMaterialCategoryProperties = null;

            return cloned;
        }
        #endregion Overridden Methods

        #region Methods
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            MaterialCategory otherMaterialCategory;
            // When other is not a MaterialCategory, no child changes are reported, not even those
            // from the base.
            if (!BaseEntity.TryCastToEntityType<MaterialCategory>(other, out otherMaterialCategory))
            {
                return new LinkedCollection<ChangedEntity>();
            }

            var result = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();

            // Child collections are compared only for user-defined categories: this one's flag
            // when there is no other, otherwise the other's flag.
            if ((otherMaterialCategory == null && IsUserDefined) || (otherMaterialCategory != null && otherMaterialCategory.IsUserDefined))
            {
                AddChildChanges(result, context, @"_materials", _materials, otherMaterialCategory?._materials);
                AddChildChanges(result, context, @"_aggregates", _aggregates, otherMaterialCategory?._aggregates);
                AddChildChanges(result, context, @"_materialCategoryProperties", _materialCategoryProperties, otherMaterialCategory?._materialCategoryProperties);
            }

            return result;
        }
        #endregion Methods

        #region Replaceable Types
        /// <summary>
        /// A provider of the lazily loaded materials.
        /// </summary>
        internal interface IMaterialsProvider
        {
            void Realize(EntityCollection<IMaterial> materials);
        }

        /// <summary>
        /// Default implementation of the material provider that does not realize the materials at all.
        /// </summary>
        private class MaterialsProvider : IMaterialsProvider
        {
            public void Realize(EntityCollection<IMaterial> materials)
            {}
        }
        #endregion Replaceable Types

        #region Methods specific to material categories
        /// <summary>
        /// Tell if a material is the null material.
        /// </summary>
        /// <param name="material">material to check</param>
        public static bool IsNullMaterial(IMaterial material)
        {
            // Null, the shared null material, any material with its id, and any material with an
            // empty id all count as the null material.
            return material == null || material == NullMaterial || material.Id == NullMaterial.Id || material.Id == Guid.Empty;
        }
        #endregion
    }
}
