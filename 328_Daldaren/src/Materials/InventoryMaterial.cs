/*
 * Base type for inventory materials. It holds identity, name, sizes, manufacturer, source,
 * rotation and product tags, plus lazily resolved links to the suite material database. Subclasses
 * build it from explicit values, from another instance or from a suite handle, and extend Update,
 * IsSame and Copy for their own fields. Binary serialization goes through SerializeHelper in both
 * directions. Because the type is also an IObjectReference, GetRealObject then swaps each
 * deserialized instance for the matching stored material, after the ID substitution and legacy
 * cleanup that the saved version calls for. Property setters call Modified, so IsModified shows
 * edits made since construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Configuration;
using Daldaren.Manufacturing;
using Daldaren.Manufacturing.Json;
using Daldaren.Persistence;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using MA = LormeNix.Materials.ModelAccess;
using MTK = LormeNix.Materials.API.MaterialApi;
using MP = LormeNix.Materials.Common;
using LormeNix.Persistence.Utilities;

namespace Daldaren.Materials
{
	[Serializable]
    public class InventoryMaterial : IInventoryMaterial, ISerializable, ISpecializedUndoRedoMemento, IObjectReference
    {
	    /// <summary>
	    /// Not serialized, so a deserialized instance starts with it false; IsFresh and IsTemporary
	    /// both read it.
	    /// </summary>
	    [NonSerialized]
        private bool isPerm;

	    /// <summary>
	    /// Materials contribute no undo state: GetData always returns UndoRedoMemento.Empty, and
	    /// SetData ignores its argument.
	    /// </summary>
	    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
	    {
	        return UndoRedoMemento.Empty;
	    }

	    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
	    {
	    }

        /// <summary>
        /// The hash depends only on the ID, so instances with the same ID hash alike whatever their
        /// other fields hold.
        /// </summary>
        public override int GetHashCode()
	    {
	        return id.GetHashCode();
	    }

        internal bool IsFresh { get { return isPerm; } set { isPerm = value; } }

	    public bool IsTemporary { get { return !isPerm; } }

        /// <summary>
        /// Not serialized. It is set true by the setters through Modified, by Update and by the
        /// copy constructor, and cleared by the value constructor and by the handle initialization.
        /// </summary>
        [NonSerialized]
        private bool isModified;

        internal bool IsModified {
            get { return isModified; }
        }

	    protected void Modified()
	    {
	        isModified = true;
	    }

	    private const byte _version = 0;
		MaterialCategory _matCat;
        IMaterialCategory _matCatObj;
		MaterialType _matType;
		IMaterialSource _materialSource;
		IMaterialManufacturer manufacturer;

        /// <summary>
        /// The key itself is not serialized but _materialCategoryKey is, so after loading,
        /// MaterialKey can be rebuilt from the category key without a database query.
        /// </summary>
        [NonSerialized]
        private MP.MaterialKey _materialKey;

        private Guid _materialCategoryKey;

        [NonSerialized]
        private MA.MaterialHandle _suiteMaterial;
        /// <summary>
        /// Not serialized; it lets SuiteMaterial give up after one failed lookup per instance.
        /// </summary>
        [NonSerialized]
        private bool _alreadyChecked;
        [NonSerialized]
        private bool checkedAltID;

        private Units unts = UnitsFactory.DefaultInstance;

        public virtual MaterialCategory MaterialCategory
        {
            get { return _matCat; }
            set {  _matCat = value; }
        }

        /// <summary>
        /// Looked up from MaterialCategories by MaterialType on first use. A null result is not
        /// cached, so the lookup repeats on each read until it succeeds.
        /// </summary>
        public IMaterialCategory MaterialCategoryObj
        {
            get {
                if (_matCatObj == null)
                    _matCatObj = MaterialCategories.Instance.Find(MaterialType);
                return _matCatObj; }
        }

        public virtual MaterialType MaterialType
        {
            get { return _matType; }
            set {  _matType = value; }
        }

        internal Units Units
        {
            get { return unts; }
            set { unts = value; }
        }

        /// <summary>
        /// Subclasses convert suite distances through this, for example
        /// unitConverter.DistanceFromSuite(mat.Width).
        /// </summary>
        protected Units unitConverter
        {
            get { return unts; }
        }

        protected Units.LengthUnits dbUnits => Units.DBUnits;

        public IMaterialSource MaterialSource {
            get { return _materialSource; }
            set {
                Modified();
                _materialSource = value; 
            }
        }
		public IMaterialManufacturer Manufacturer {
            get { return manufacturer; }
            set
            {
                Modified();
                manufacturer = value;
            }
        }

	    public string ManufacturerName
	    {
            get { return manufacturer == null ? "(none)" : manufacturer.Name; }
	    }

        /// <summary>
        /// A fresh GUID by default. The constructors taking values, another material or a handle
        /// replace it, and GetRealObject may overwrite it through reflection for old saves.
        /// </summary>
        private readonly Guid id = Guid.NewGuid();
		public Guid ID {
			get { return id; }
		}

        /// <summary>
        /// Cached reflection handle for the readonly id field, which can't be assigned outside a
        /// constructor any other way.
        /// </summary>
        [NonSerialized]
        private static FieldInfo idField;
        private static FieldInfo IDFieldInfo {
            get {
                if (idField == null)
                    idField = typeof(InventoryMaterial).GetField("id", BindingFlags.NonPublic | BindingFlags.Instance);
                return idField;
            }
        }

        /// <summary>
        /// Resolved once and cached. A saved category key builds the key directly. Otherwise the
        /// database is asked when ConfigurationRouter.ReadFromDB is set, a missing or empty result
        /// is replaced by a key from MaterialCategoryObj, and the last fallback is a key from the
        /// ID alone. Later category changes are not picked up.
        /// </summary>
        public MP.MaterialKey MaterialKey
        {
            get
            {
                if (_materialKey == null)
                {
                    if (_materialCategoryKey != Guid.Empty)
                    {
                        _materialKey = new MP.MaterialKey(_materialCategoryKey, ID);
                    }
                    else
                    {
                        if (ConfigurationRouter.ReadFromDB)
                            _materialKey = MTK.Data.FindMaterialKey(ID);
                        if (_materialKey == null || _materialKey.IsEmpty)
                        {
                            if (MaterialCategoryObj != null)
                                _materialKey = new MP.MaterialKey(MaterialCategoryObj.Id, ID);
                        }
                        if (null == _materialKey)
                            _materialKey = new MP.MaterialKey(ID);
                    }
                }
                return _materialKey;
            }
        }

        /// <summary>
        /// Returns the cached handle when there is one; otherwise it tries the database once. If
        /// the key is invalid, reading is off, or nothing is found, every later read returns null
        /// without retrying.
        /// </summary>
        public MA.MaterialHandle SuiteMaterial
        {
            get
            {
                if (_suiteMaterial == null)
                {
                    if (_alreadyChecked) return null;
                    _alreadyChecked = true;
                    if (!MaterialKey.IsValid) return null;
                    // Uses _materialKey, which the MaterialKey call just above has filled.
                    if (ConfigurationRouter.ReadFromDB) _suiteMaterial = MTK.Definitions.FindMaterial(_materialKey);
                }
                return _suiteMaterial;
            }
        }

        /// <summary>
        /// Shared by all subclasses and created once, when the type is first used, for the design
        /// standard configured at that time.
        /// </summary>
        protected static LormeNix.EngineeringInterfaces.IEngineeringProperties _engPropAPI =
        EngineeringProperties.EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(ProgramConfiguration.ManagementDesignStandard);

	    private string name = "";
		public string Name {
			get { return name; }
            set {
                Modified();
                name = value; 
            }
		}
        
        /// <summary>
        /// The first read replaces the stored value with
        /// SuiteHelpers.Materials.GetV4AlternateID(this). checkedAltID is not serialized, so this
        /// happens once per instance, loaded ones included.
        /// </summary>
        private string alternateID = "";
        public string AlternateID   
        {
            get
            {
                if (!checkedAltID)
                {
                    checkedAltID = true;
                    alternateID = SuiteHelpers.Materials.GetV4AlternateID(this);
                }
                return alternateID;
            }
            set
            {
                Modified();
                alternateID = value;
            }
        }

        private bool canBeRotated;
        public bool CanBeRotated
        {
            get { return canBeRotated; }
            set {
                Modified();
                canBeRotated = value; 
            }
        }

        /// <summary>
        /// Width and depth start at float.MinValue; the handle constructors leave them there unless
        /// a subclass assigns sizes.
        /// </summary>
        private float actualWidth = float.MinValue;
		public float ActualWidth {
            get { return actualWidth; }
            set {
                Modified();
                actualWidth = value; 
            }
        }

        private float actualDepth = float.MinValue;
		public float ActualDepth {
            get { return actualDepth; }
            set {
                Modified();
                actualDepth = value;
            }
		}

        private ProductTags productTags;
        public ProductTags ProductTags
        {
            get { return productTags; }
            set
            {
                Modified();
                productTags = value;
            }
        }

        /// <summary>
        /// Reads and writes go straight to ProductTags keyed by manufacturer ID; the deserializing
        /// constructor replaces null tags with an empty set so these calls have a target.
        /// </summary>
        public string GetProductID(Guid manufacturerID)
        {
            return productTags[manufacturerID];
        }

        public void SetProductID(Guid manufacturerID, string productID)
        {
            productTags[manufacturerID] = productID;
        }

        /// <summary>
        /// Falls back to the non-proprietary manufacturer when manufacturers.Find returns null for
        /// Id.
        /// </summary>
        public MaterialManufacturer FindMatchingManufacturer(Manufacturers manufacturers, Guid Id)
        {
            MaterialManufacturer manuf = manufacturers.Find(Id);

            if (null == manuf)
                manuf = manufacturers.NonProprietary;

            return manuf;
        }

		/// <summary>
		/// After SerializeHelper.DataIn, gaps are filled: a missing manufacturer becomes the
		/// non-proprietary one and missing product tags become an empty set, so IsSame and the tag
		/// accessors have values to use.
		/// </summary>
		private InventoryMaterial(SerializationInfo info, StreamingContext context)
		{
            SerializeHelper.DataIn(this, info, context);

            if (manufacturer == null)
                manufacturer = DataMap.Manufacturers.Find(MaterialManufacturers.NonProprietaryID);

		    if (productTags == null)
                productTags = new ProductTags();
        }

	    /// <summary>
	    /// Saved with the material. GetObjectData stamps Current before writing, so the loaded
	    /// value tells GetRealObject which legacy fixes the record still needs.
	    /// </summary>
	    private byte serializedVersion;

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            serializedVersion = (byte)SerializedVersion.Current;
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Each name marks the last version that needs that fix. Example: a record saved at 0 gets
        /// both the ID substitution and the legacy cleanup, one saved at 1 gets only the
        /// substitution, and one at 2 gets neither.
        /// </summary>
        private enum SerializedVersion : byte {
            FixInventoryMaterialsSavedAsConcrete = 0,
            FixWrongIDFromDordatixDatabase = 1,
            Current = 2
        }

		/// <summary>
		/// Reached from the subclass deserializing constructors, which then run
		/// SerializeHelper.DataIn.
		/// </summary>
		protected InventoryMaterial()
		{
            serializedVersion = (byte)SerializedVersion.Current;
        }

		/// <summary>
		/// Takes all shared values as given and leaves the material unmodified; MaterialType and
		/// MaterialCategory are left to the subclass overrides.
		/// </summary>
		protected InventoryMaterial(
            Guid id, string name, float actualWidth, float actualDepth,
            MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated,
            ProductTags productTags, bool isPerm)
		{
            serializedVersion = (byte)SerializedVersion.Current;
			this.id = id;
			this.name = name;
			this.actualWidth = actualWidth;
			this.actualDepth = actualDepth;
			this.manufacturer = manufacturer;
		    this.alternateID = alternateID;
			this._materialSource = source;
			this.canBeRotated = canBeRotated;
			this.productTags = productTags;
		    this.isPerm = isPerm;
            isModified = false;
		}

        /// <summary>
        /// Copies every shared field except the ID, isPerm, type, category and key, so the target
        /// keeps its identity. Tags go into a new ProductTags built from the source's tags, and the
        /// target is marked modified.
        /// </summary>
        public virtual void Update(InventoryMaterial src)
        {
            name = src.name;
            actualWidth = src.actualWidth;
            actualDepth = src.actualDepth;
            manufacturer = src.manufacturer;
            alternateID = src.alternateID;
            _materialSource = src._materialSource;
            canBeRotated = src.canBeRotated;
            productTags = new ProductTags(src.productTags);
            isModified = true;
        }

        /// <summary>
        /// The copy gets the source's ID and isPerm, a new ProductTags, and is marked modified. The
        /// key and category key are not copied, so the copy's MaterialKey is resolved again on
        /// first use.
        /// </summary>
        protected InventoryMaterial(InventoryMaterial mat)
        {
            serializedVersion = (byte)SerializedVersion.Current;

            id = mat.id;
            name = mat.name;
            actualWidth = mat.actualWidth;
            actualDepth = mat.actualDepth;
            manufacturer = mat.manufacturer;
            alternateID = mat.alternateID;
            _materialSource = mat._materialSource;
            canBeRotated = mat.canBeRotated;
            productTags = new ProductTags(mat.productTags);
            isModified = true;
            isPerm = mat.isPerm;
        }

		/// <summary>
		/// Each handle constructor takes the ID and category from the handle and caches the handle
		/// as SuiteMaterial before the shared initialization.
		/// </summary>
		protected InventoryMaterial(MA.MaterialHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            InventoryMaterialConstructor(mat);
        }

        /// <summary>
        /// The formula hook runs only when the handle is a UserDefinedMaterialHandle.
        /// </summary>
        protected InventoryMaterial(MA.UserMaterialHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            var udm = mat as MA.UserDefinedMaterialHandle;
            if (null != udm)
                UDMFormulaBuilderProps(udm);
             InventoryMaterialConstructor(mat);
        }

		protected InventoryMaterial(MA.UDMRectangularTimberHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            // UDMFormulaBuilderProps is virtual and called from this constructor, so a subclass
            // override runs before that subclass's own constructor body.
            UDMFormulaBuilderProps(mat);
            InventoryMaterialConstructor(mat);
        }
        protected InventoryMaterial(MA.UDMRectangularEWPHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            UDMFormulaBuilderProps(mat);
            InventoryMaterialConstructor(mat);
        }
        protected InventoryMaterial(MA.UDMIShapeEWPHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            UDMFormulaBuilderProps(mat);
            InventoryMaterialConstructor(mat);
        }
        protected InventoryMaterial(MA.UDMCShapeHandle mat)
        {
            id = mat.Id;
            _matCatObj = MaterialCategories.Instance.Find(mat.MaterialCategoryID);
            _suiteMaterial = mat;
            UDMFormulaBuilderProps(mat);
            InventoryMaterialConstructor(mat);
        }

        /// <summary>
        /// A hook for subclasses; the base does nothing with the handle.
        /// </summary>
        protected virtual void UDMFormulaBuilderProps(MA.UserDefinedMaterialHandle mat)
        {
        }

		/// <summary>
		/// Shared setup for the handle constructors: the handle's name, key and category key, a
		/// permanent LormeNix-sourced material that can't be rotated, an empty tag list, and a
		/// cleared modified flag. Width, depth and manufacturer are left to the subclass.
		/// </summary>
		private void InventoryMaterialConstructor(MA.MaterialHandle mat)
		{
            serializedVersion = (byte)SerializedVersion.Current;
			name = mat.Name;
            _materialKey = mat.Key;
		    _materialCategoryKey = mat.Key.MaterialCategoryKey;
            _suiteMaterial = mat;
            isPerm = true;
            _materialSource = Daldaren.Materials.MaterialSource.LormeNixSource;
            canBeRotated = false;
			productTags = new ProductTags(new List<ProductTag>());
            isModified = false;
        }

        /// <summary>
        /// Compares type, ID, name, sizes, alternate ID, rotation and tags, with manufacturer and
        /// source compared by their IDs, so both sides need a non-null manufacturer and source.
        /// Sizes are compared exactly, with no tolerance.
        /// </summary>
        internal virtual bool IsSame(InventoryMaterial material)
        {
            InventoryMaterial m = (InventoryMaterial)material;
            return MaterialType == material.MaterialType && id == m.id && name == m.name && actualWidth == m.actualWidth &&
                   actualDepth == m.actualDepth && manufacturer.ID == m.manufacturer.ID && alternateID == m.alternateID &&
                   _materialSource.ID == m._materialSource.ID && canBeRotated == m.canBeRotated && productTags.IsSame(m.productTags);
         }

        /// <summary>
        /// The base returns null; InventoryHybridLumber, InventoryInsulation and InventoryJoistBox
        /// return a copy made by their copy constructors.
        /// </summary>
        internal virtual InventoryMaterial Copy()
        {
            return null;
        }

        /// <summary>
        /// The formatter calls this after deserialization, and the object returned here takes this
        /// instance's place in the loaded graph. The ID substitution must come first because the
        /// refresh looks materials up by ID.
        /// </summary>
        object IObjectReference.GetRealObject(StreamingContext context) {
            Guid updatedId;
            // id is readonly, so reflection is used to replace it on the saved record before the lookup.
            if (serializedVersion <= (byte) SerializedVersion.FixWrongIDFromDordatixDatabase && MaterialIDSubstitutions.SubstitutionsTable.TryGetValue(ID, out updatedId))
                IDFieldInfo.SetValue(this, updatedId);

            var refreshedMaterial = GetRefreshedMaterial(this);

            // Only records saved at version 0 get the legacy cleanup.
            if (serializedVersion <= (byte) SerializedVersion.FixInventoryMaterialsSavedAsConcrete)
                refreshedMaterial = DoLegacyCleanup(refreshedMaterial);

            return refreshedMaterial;
        }

        /// <summary>
        /// With database reading on, a stored material with the same ID is preferred, then one
        /// built from the category's suite material. If neither exists, or the found one has a
        /// different MaterialType, the deserialized instance itself is used and marked not fresh.
        /// With reading off, it is always kept and marked not fresh.
        /// </summary>
        private static InventoryMaterial GetRefreshedMaterial(InventoryMaterial material) {
            InventoryMaterial refreshedMaterial = null;
            if (ConfigurationRouter.ReadFromDB)
            {
                refreshedMaterial = Storage.AllMaterials[material.ID];
                if (refreshedMaterial == null)
                {
                    if (material.MaterialCategoryObj != null)
                    {
                        var materialCategory = LormeNix.Materials.API.MaterialApi.Data.MaterialCategoryCollection.Find(material.MaterialCategoryObj.Id);

                        if (null != materialCategory)
                        {
                            var mat = materialCategory.FindMaterial(material.ID);
                            if (null != mat)
                                refreshedMaterial = Storage.NewInstance(mat);
                        }
                    }
                    if (refreshedMaterial == null)
                    {
                        refreshedMaterial = material;
                        refreshedMaterial.IsFresh = false;
                    }
                }
                if (refreshedMaterial.MaterialType != material.MaterialType)
                {
                    refreshedMaterial = material;
                    refreshedMaterial.IsFresh = false;
                }
            }
            else
            {
                refreshedMaterial = material;
                refreshedMaterial.IsFresh = false;
            }
            return refreshedMaterial;
        }

        /// <summary>
        /// Applies only when no replacement was found and the instance is exactly InventoryMaterial
        /// rather than a subclass. The first stored material with the same MaterialType takes its
        /// place, or DefaultMaterials.DefaultMaterial when none matches.
        /// </summary>
        private InventoryMaterial DoLegacyCleanup(InventoryMaterial refreshedMaterial) {
            if (ReferenceEquals (refreshedMaterial, this) && GetType() == typeof(InventoryMaterial))
            {
                foreach (InventoryMaterial m in Storage.AllMaterials)
                {
                    if (m.MaterialType == MaterialType)
                    {
                        refreshedMaterial = m;
                        break;
                    }
                }
                if (ReferenceEquals(refreshedMaterial, this))
                {
                    refreshedMaterial = DefaultMaterials.DefaultMaterial;
                }
            }
            return refreshedMaterial;
        }
    }
}
