/*
 * Exposes the odd-size lumber category to client code: it reports fixed category traits, caches
 * unit-aware property types for display and editing, answers per-property value queries, and
 * creates the wrapper items for one odd-size piece, such as display, inventory, cost, part code,
 * application, aggregate and user material items. Species, grade, condition, treatment and parent
 * size come from the piece's parent source lumber, which FindParent looks up through the data
 * handle each time it is called. Every wrapper item holds a PropertiesHolder that converts the
 * piece's values into cells when it is built, and that holder calls BuildPropertyTypeCache first,
 * so the unit types are filled before they are read. ClearPropertyTypeCache drops the cache so
 * that the next request rebuilds it from the current property definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;


namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Access representation of a OddSize category.
    /// </summary>
    public sealed class OddSizeCategoryHandle : PredefinedUserMaterialCategoryHandle<OddSize, OddSizeHandle>
    {
        #region Public properties
        /// <summary>
        /// Gets a value indicating whether this instance is predefined.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is predefined; otherwise, <c>false</c>.
        /// </value>
        public override bool IsPredefined { get { return true; } }
        /// <summary>
        /// Gets the material types handled by this.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            // The iterator yields a single material type, so this category handles odd-size lumber
            // and nothing else.
            get
            {
                yield return MaterialType.OddSizeLumber;
            }
        }
        /// <summary>
        /// Gets the shape item used to draw this.
        /// </summary>
        public override ShapeItem ShapeItem { get { return ShapeItem.Rectangular; } }
        /// <summary>
        /// Gets a value indicating whether this instance should show a color column.
        /// </summary>
        public override bool ShowColorColumn { get { return true; } }
        /// <summary>
        /// Gets the actual objects stored in the collection.
        /// </summary>
        public IEnumerable<OddSizeHandle> Materials { get { return this.MaterialCollection.Cast<OddSizeHandle>(); } }
        #endregion // Public properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OddSizeCategoryHandle"/> class.
        /// </summary>
        /// <param name="materialCategoryProvider">Provider for the OddSize material category.</param>
        public OddSizeCategoryHandle(IOddSizeCategoryProvider materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }
        #endregion // Constructor

        #region Protected Methods
        /// <summary>
        /// Creates a new OddSize material object handle from the given underlying material provider.
        /// </summary>
        /// <param name="materialProviderBase">Provider for the material to create a handle for.</param>
        /// <returns>
        /// Returns a handle for the given material provider.
        /// </returns>
        public override OddSizeHandle CreateHandle(IPredefinedUserMaterialProvider<OddSize> materialProviderBase)
        {
            // The cast throws InvalidCastException if the provider passed in does not implement
            // IOddSizeProvider, so callers must hand in providers from an odd-size category.
            return new OddSizeHandle((IOddSizeProvider)materialProviderBase);
        }
        #endregion
        #region Methods needed by the client
        #region Display Columns
        /// <summary>
        /// These unit-aware property types stay null until BuildPropertyTypeCache fills them, and
        /// ClearPropertyTypeCache sets them back to null. Code that reads them directly, as
        /// PropertiesHolder does, must call BuildPropertyTypeCache first.
        /// </summary>
        ActualWidthPropertyType _typeActualWidth = null;
        ActualDepthPropertyType _typeActualDepth = null;
        NominalWidthPropertyType _typeNominalWidth = null;
        NominalDepthPropertyType _typeNominalDepth = null;
        MaxLengthPropertyType _typeMaxLength = null;

        /// <summary>
        /// Display column types, built together with _propertyAccessors in BuildPropertyTypeCache
        /// and returned as the same array instance until the cache is cleared.
        /// </summary>
        MaterialPropertyType[] _propertyTypesForDisplay = null;
        /// <summary>
        /// Value readers for display columns, built in the same pass as _propertyTypesForDisplay.
        /// </summary>
        PropertyAccessor[] _propertyAccessors = null;
        /// <summary>
        /// The propertyTypes argument is not used; the columns come from the category's own
        /// property definitions through the cache.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            BuildPropertyTypeCache();

            // Note: The order of these needs to match _propertyAccessors.
            return _propertyTypesForDisplay;
        }
        /// <summary>
        /// Like GetDisplayPropertyTypes, this ignores its argument and returns the cached array
        /// after making sure the cache is built.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            BuildPropertyTypeCache();

            // Note: The order of these must match _propertyTypesForDisplay.
            return _propertyAccessors;
        }
        /// <summary>
        /// Edit property types. This field is assigned last in BuildPropertyTypeCache and is the
        /// one its guard tests, so a non-null value means every other cache field was already
        /// built.
        /// </summary>
        MaterialPropertyType[] _propertyTypesForEdit = null;
        /// <summary>
        /// Returns the cached edit list, whose order is different from the display list and which
        /// includes Weight, a type the display list does not have.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetEditPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            BuildPropertyTypeCache();

            // Note: The order of these is just the order in the list.
            return _propertyTypesForEdit;
        }
        /// <summary>
        /// Finds the OddSizeSource material that the oddSize material refers to.
        /// </summary>
        /// <param name="oddSize">
        /// OddSize material containing the ParentLumberKey.
        /// </param>
        /// <param name="data">
        /// Reference to the data handle to be referenced.
        /// This may populate the data.
        /// </param>
        /// <returns>
        /// Returns the OddSizeSource material, or null if it cannot be found.
        /// </returns>
        public static OddSizeSourceHandle FindParent(OddSizeHandle oddSize, DataHandle data)
        {
            // Sanity check
            if (oddSize == null || oddSize.ParentLumberKey == null)
                return null;

            // Takes the first odd-size source category whose Id equals the category part of the
            // parent key. A null data argument reaches this line and throws
            // NullReferenceException, so data may be null only when the piece or its key is null.
            MaterialCategoryHandle cat = data.MaterialCategoryCollection.OddSizeSourceMaterialCategories.FirstOrDefault(mc => mc.Id == oddSize.ParentLumberKey.MaterialCategoryKey);
            if(cat == null)
                return null;
            // The entity part of the parent key selects the material within that category; a
            // missing material gives null rather than an exception.
            MaterialHandle mat = cat.FindMaterial(oddSize.ParentLumberKey.EntityID);
            if (mat == null)
                return null;
            // The found category is cast to IOddSizeSourceCategory to build the source handle. A
            // category that does not implement that interface would throw InvalidCastException
            // here.
            return ((IOddSizeSourceCategory)cat).CreateOddSizeSource(mat, data);
        }
        /// <summary>
        /// Nulling every field makes the next BuildPropertyTypeCache call reread the property
        /// definitions. Items already created keep the cells they converted, and filters from
        /// GetPropertyFilters keep the max length type they captured.
        /// </summary>
        public override void ClearPropertyTypeCache()
        {
            _typeActualWidth = null;
            _typeActualDepth = null;
            _typeNominalWidth = null;
            _typeNominalDepth = null;
            _propertyTypesForDisplay = null;
            _propertyAccessors = null;
            _propertyTypesForEdit = null;
            _typeMaxLength = null;
        }
        // Method to build the property information
        internal void BuildPropertyTypeCache()
        {
            // The guard tests the field that is assigned last. If building fails part way, for
            // example in one of the Create calls, this field is still null and the next call
            // starts again from scratch.
            if (_propertyTypesForEdit != null)
                return;

            // A lookup keyed by property type id. Each of the five unit-aware types below is
            // created with the display unit from its definition when one exists. Otherwise a
            // predefined default is used; for example, with no actual width definition,
            // _typeActualWidth becomes PredefinedPropertyType.ActualWidthSmall.
            Dictionary<Guid, PropertyDefinitionHandle> dict = PropertyDefinitionCollection.GetLookupByPropertyTypeID();
            PropertyDefinitionHandle pdh;
            if (dict.TryGetValue(ActualWidthPropertyType.Id, out pdh))
                _typeActualWidth = ActualWidthPropertyType.Create(pdh.DisplayUnitType);
            else
                _typeActualWidth = PredefinedPropertyType.ActualWidthSmall;

            if (dict.TryGetValue(ActualDepthPropertyType.Id, out pdh))
                _typeActualDepth = ActualDepthPropertyType.Create(pdh.DisplayUnitType);
            else
                _typeActualDepth = PredefinedPropertyType.ActualDepthSmall;

            if (dict.TryGetValue(NominalWidthPropertyType.Id, out pdh))
                _typeNominalWidth = NominalWidthPropertyType.Create(pdh.DisplayUnitType);
            else
                _typeNominalWidth = PredefinedPropertyType.NominalWidthSmall;

            if (dict.TryGetValue(NominalDepthPropertyType.Id, out pdh))
                _typeNominalDepth = NominalDepthPropertyType.Create(pdh.DisplayUnitType);
            else
                _typeNominalDepth = PredefinedPropertyType.NominalDepthSmall;

            // Unlike the four dimension types, the fallback for max length is
            // PredefinedPropertyType.MaxLength, not a Small variant.
            if (dict.TryGetValue(MaxLengthPropertyType.Id, out pdh))
                _typeMaxLength = MaxLengthPropertyType.Create(pdh.DisplayUnitType);
            else
                _typeMaxLength = PredefinedPropertyType.MaxLength;

            // Eleven display columns. The five text columns come first, then the five unit-aware
            // types in the order actual width, actual depth, nominal width, nominal depth, max
            // length, and parent size comes last.
            _propertyTypesForDisplay = new MaterialPropertyType[]
                {
                    PredefinedPropertyType.Species,
                    PredefinedPropertyType.Size,
                    PredefinedPropertyType.Grade,
                    PredefinedPropertyType.Condition,
                    PredefinedPropertyType.Treatment,
                    _typeActualWidth,
                    _typeActualDepth,
                    _typeNominalWidth,
                    _typeNominalDepth,
                    _typeMaxLength,
                    PredefinedPropertyType.ParentSize,
                };
            // Six accessors. Species, grade and treatment read as an empty string here. The three
            // real accessors cast to OddSizeHandle and read the piece's own width and depth
            // undersize and its max length, converted through the cached unit types.
            _propertyAccessors = new PropertyAccessor[]
                {
                    new StringAccessor(PredefinedPropertyType.Species, m => string.Empty),
                    new StringAccessor(PredefinedPropertyType.Grade, m => string.Empty),
                    new StringAccessor(PredefinedPropertyType.Treatment, m => string.Empty),
                    new RealAccessor(_typeActualWidth, m => ((OddSizeHandle)m).WidthUndersize),
                    new RealAccessor(_typeActualDepth, m => ((OddSizeHandle)m).DepthUndersize),
                    new RealAccessor(_typeMaxLength, m => ((OddSizeHandle)m).MaxLength),
                };
            // The edit list uses PredefinedPropertyType.MaxLength rather than the cached
            // _typeMaxLength, so for max length the edit side does not take its unit from a
            // property definition.
            _propertyTypesForEdit = new MaterialPropertyType[]
                {
                    PredefinedPropertyType.Condition,
                    _typeActualDepth,
                    PredefinedPropertyType.Grade,
                    _typeNominalDepth,
                    _typeNominalWidth,
                    PredefinedPropertyType.Size,
                    PredefinedPropertyType.Species,
                    PredefinedPropertyType.Treatment,
                    PredefinedPropertyType.Weight,
                    _typeActualWidth,
                    PredefinedPropertyType.MaxLength
                };
        }

        /// <summary>
        /// Builds one filter per column from the distinct values found in the given materials. Each
        /// filter's predicate tests a single material against a chosen value.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // The maximum length is shown as the column shows it, so the cache must exist.
            BuildPropertyTypeCache();
            // Copying to a local lets the predicates below capture this exact type instance. A
            // later ClearPropertyTypeCache then cannot change or null the conversion these filters
            // use.
            MaxLengthPropertyType typeMaxLength = _typeMaxLength;
            // Each set removes duplicate values using the default string comparer, which is
            // case-sensitive and ordinal, so "Fir" and "fir" would be two separate filter values.
            HashSet<string> speciesSet = new HashSet<string>();
            HashSet<string> sizeSet = new HashSet<string>();
            HashSet<string> gradeSet = new HashSet<string>();
            HashSet<string> conditionSet = new HashSet<string>();
            HashSet<string> treatmentSet = new HashSet<string>();
            HashSet<string> parentSizeSet = new HashSet<string>();
            HashSet<string> maxLengthSet = new HashSet<string>();
            // The explicit OddSizeHandle loop variable casts each element, so any material of
            // another type throws InvalidCastException.
            foreach (OddSizeHandle m in materials)
            {
                // Pieces without a resolvable parent add nothing to the parent-based sets but
                // still add their own size and maximum length.
                OddSizeSourceHandle p = FindParent(m, data);
                if (p != null)
                {
                    speciesSet.Add(p.Species);
                    gradeSet.Add(p.Grade.Text);
                    conditionSet.Add(p.Condition);
                    treatmentSet.Add(p.Treatment);
                    parentSizeSet.Add(p.Size.Text);
                }
                sizeSet.Add(m.Size);
                // Max length is stored as converted display text, not as the raw float. Two
                // lengths that convert to the same text become one filter value, and the predicate
                // compares text in the same way.
                maxLengthSet.Add(typeMaxLength.Convert(m.MaxLength).Text);
            }
            // Each value list is sorted with OrderBy's default string comparer. Each FilterValue
            // uses the text both as its label and as the value the predicate gets back.
            return
                new PropertyFilter[]
                {
                    new PropertyFilter(PredefinedPropertyType.Species, speciesSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // The parent is resolved again on every predicate call rather than
                            // reused from the loop above. A piece whose parent cannot be found
                            // never matches a species value.
                            OddSizeSourceHandle p = FindParent((OddSizeHandle)m, data);
                            if (p == null)
                                return false;
                            return p.Species == (string)v;
                        }),
                    new PropertyFilter(PredefinedPropertyType.Size, sizeSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) => ((OddSizeHandle)m).Size == (string)v),
                    new PropertyFilter(PredefinedPropertyType.Grade, gradeSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // Same parent lookup as the species filter; grades are compared by
                            // their Text.
                            OddSizeSourceHandle p = FindParent((OddSizeHandle)m, data);
                            if (p == null)
                                return false;
                            return p.Grade.Text == (string)v;
                        }),
                    new PropertyFilter(PredefinedPropertyType.Condition, conditionSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // Condition matching also needs a resolvable parent, so orphaned
                            // pieces fall outside every condition value.
                            OddSizeSourceHandle p = FindParent((OddSizeHandle)m, data);
                            if (p == null)
                                return false;
                            return p.Condition == (string)v;
                        }),
                    new PropertyFilter(PredefinedPropertyType.Treatment, treatmentSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // Treatment is read from the parent source, not from the piece's own
                            // TreatmentType or TreatmentCode.
                            OddSizeSourceHandle p = FindParent((OddSizeHandle)m, data);
                            if (p == null)
                                return false;
                            return p.Treatment == (string)v;
                        }),
                    new PropertyFilter(PredefinedPropertyType.ParentSize, parentSizeSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // Parent size compares the parent's SizeCell text. The Size filter
                            // above uses the piece's own size string instead.
                            OddSizeSourceHandle p = FindParent((OddSizeHandle)m, data);
                            if (p == null)
                                return false;
                            return p.Size.Text == (string)v;
                        }),
                    new PropertyFilter(PredefinedPropertyType.MaxLength, maxLengthSet.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) =>
                        {
                            // Converts with the captured typeMaxLength, so values match the text
                            // collected in maxLengthSet as long as the conversion gives the same
                            // text for the same length.
                            return typeMaxLength.Convert(((OddSizeHandle)m).MaxLength).Text == (string)v;
                        }),
                };
        }
        /// <summary>
        /// Gets the unit base group for the category
        /// </summary>
        /// <returns>Returns UnitBaseGroup.VolumeLengthPiece.</returns>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.VolumeLengthPiece;
        }

        /// <summary>
        /// Finds the piece by a linear scan of MaterialCollection using Key.Equals. Only the design
        /// usage property is answered, and it is taken from the parent. An unknown key, an
        /// unresolved parent or any other property id gives null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            OddSizeHandle m = MaterialCollection.OfType<OddSizeHandle>().FirstOrDefault(m2 => m2.Key.Equals(matKey));
            if (m != null)
            {
                OddSizeSourceHandle parent = OddSizeCategoryHandle.FindParent(m, dataHandle);
                if(parent != null)
                {
                    if(propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                        return parent.DesignUsageEnum;
                }
            }

            return null;
        }
        /// <summary>
        /// Answers real-valued queries straight from the piece without a parent lookup. Design
        /// depth and design width return the same undersize values as actual depth and width. An
        /// unknown id or key gives null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            OddSizeHandle m = MaterialCollection.OfType<OddSizeHandle>().FirstOrDefault(m2 => m2.Key.Equals(matKey));
            if (m != null)
            {
                // The ids compared here are the Tiny predefined types, not the unit-aware types
                // built in BuildPropertyTypeCache, and the values come back raw, without unit
                // conversion.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                    return m.DepthUndersize;
                if(propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return m.WidthUndersize;
                if (propertyId == PredefinedPropertyType.DesignDepthTiny.PropertyTypeID)
                    return m.DepthUndersize;
                if (propertyId == PredefinedPropertyType.DesignWidthTiny.PropertyTypeID)
                    return m.WidthUndersize;
                if (propertyId == PredefinedPropertyType.NominalDepthTiny.PropertyTypeID)
                    return m.NominalDepthUndersize;
                if (propertyId == PredefinedPropertyType.NominalWidthTiny.PropertyTypeID)
                    return m.NominalWidthUndersize;
                if(propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                    return m.MaxLength;
            }
            return null;
        }
        /// <summary>
        /// Answers text queries for condition, grade, size, species and treatment. All of these
        /// branches, including Size, which reads the piece itself, sit inside the parent check, so
        /// a piece whose parent cannot be resolved gives null for every id.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            OddSizeHandle m = MaterialCollection.OfType<OddSizeHandle>().FirstOrDefault(m2 => m2.Key.Equals(matKey));
            if (m != null)
            {
                OddSizeSourceHandle parent = OddSizeCategoryHandle.FindParent(m, dataHandle);
                if(parent != null)
                {
                    if(propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                        return parent.Condition;
                    if(propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                        return parent.Grade.Text;
                    if(propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                        return m.Size;
                    if(propertyId == PredefinedPropertyType.Species.PropertyTypeID)
                        return parent.Species;
                    if(propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                        return parent.Treatment;
                }
            }
            return null;
        }

        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            // Passes the actual depth and width undersize first, then nominal depth and nominal
            // width, to build a nominal-type dimension. The cast above throws if the handle is not
            // an OddSizeHandle.
            return MaterialDimension.CreateNominal(materialHandle, oddSizeHandle.DepthUndersize, oddSizeHandle.WidthUndersize, oddSizeHandle.NominalDepthUndersize, oddSizeHandle.NominalWidthUndersize);
        }

        /// <summary>
        /// Shared state for every wrapper item: the piece, its possibly null parent, and cells
        /// converted once at construction with the category's cached unit types. Later changes to
        /// the piece are not reflected in these cells, except nominals changed through
        /// ResetNominals.
        /// </summary>
        sealed class PropertiesHolder
        {
            readonly OddSizeHandle _materialHandle = null;
            readonly OddSizeSourceHandle _parentHandle = null;
            readonly SizeCell _size = null;
            readonly RealCell _width = null;
            readonly RealCell _depth = null;
            /// <summary>
            /// The nominal cells are not readonly because SetNominals reassigns them whenever the
            /// nominals are reset.
            /// </summary>
            RealCell _nominalWidth = null;
            RealCell _nominalDepth = null;
            readonly RealCell _maxLength = null;

            /// <summary>
            /// With no parent, the text properties fall back to an empty string, while Grade and
            /// ParentSize return null.
            /// </summary>
            internal string Species { get { return _parentHandle?.Species ?? string.Empty; } }
            internal SizeCell Size { get { return _size; } }
            internal GradeCell Grade { get { return _parentHandle?.Grade; } }
            internal string Condition { get { return _parentHandle?.Condition ?? string.Empty; } }
            internal string Treatment { get { return _parentHandle?.Treatment ?? string.Empty; } }
            internal RealCell Width { get { return _width; } }
            internal RealCell Depth { get { return _depth; } }
            internal RealCell NominalWidth { get { return _nominalWidth; } }
            internal RealCell NominalDepth { get { return _nominalDepth; } }
            internal SizeCell ParentSize { get { return _parentHandle?.Size; } }
            internal RealCell MaxLength { get { return _maxLength; } }
            /// <summary>
            /// These four properties read the piece live on every call instead of taking a
            /// snapshot.
            /// </summary>
            internal OddSizeTreatmentType TreatmentType { get { return _materialHandle.TreatmentType; } }
            internal string TreatmentCode { get { return _materialHandle.TreatmentCode; } }
            internal bool IsCambered { get { return _materialHandle.IsCambered; } }
            internal float CamberRadius { get { return _materialHandle.CamberRadius; } }

            internal PropertiesHolder(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle)
            {
                this._materialHandle = materialHandle;
                this._parentHandle = parentHandle;
                // The size cell is built from the piece's own width and depth undersize and its
                // size string, not from the parent.
                this._size = new SizeCell(materialHandle.WidthUndersize, materialHandle.DepthUndersize, materialHandle.Size);
                // This must come before the conversions below; otherwise the _type fields could
                // still be null, after construction or after ClearPropertyTypeCache, and the
                // Convert calls would throw.
                matCat.BuildPropertyTypeCache();
                this._width = matCat._typeActualWidth.Convert(materialHandle.WidthUndersize);
                this._depth = matCat._typeActualDepth.Convert(materialHandle.DepthUndersize);
                SetNominals(matCat);
                _maxLength = matCat._typeMaxLength.Convert(materialHandle.MaxLength);
            }
            /// <summary>
            /// Writes the new nominals onto the underlying piece, so the change is seen by anything
            /// else holding that handle. It then reconverts only the two nominal cells.
            /// </summary>
            internal void ResetNominals(OddSizeCategoryHandle matCat, float nominalWidth, float nominalDepth)
            {
                this._materialHandle.NominalWidthUndersize = nominalWidth;
                this._materialHandle.NominalDepthUndersize = nominalDepth;
                SetNominals(matCat);
            }
            /// <summary>
            /// Shared by the constructor and ResetNominals so that both convert nominals the same
            /// way. It reads the cached nominal types directly, so the cache must already be built.
            /// </summary>
            void SetNominals(OddSizeCategoryHandle matCat)
            {
                this._nominalWidth = matCat._typeNominalWidth.Convert(this._materialHandle.NominalWidthUndersize);
                this._nominalDepth = matCat._typeNominalDepth.Convert(this._materialHandle.NominalDepthUndersize);
            }
        }
        #region Display Item
        /// <summary>
        /// Display row wrapper that forwards every property to its PropertiesHolder.
        /// </summary>
        sealed class MaterialDisplayItem : MaterialDisplayHandle
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal MaterialDisplayItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors
        }
        /// <summary>
        /// Resolves the parent once here, so the display item's text columns are fixed at creation.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            // A null parent is allowed; the holder then shows empty species, condition and
            // treatment, and null grade and parent size.
            OddSizeSourceHandle parentHandle = FindParent(oddSizeHandle, data);
            return new MaterialDisplayItem(this, oddSizeHandle, parentHandle, useOriginalName);
        }
        #endregion Display Item

        #region Item
        /// <summary>
        /// Inventory row wrapper; stock state and color go to the base class, and the property
        /// values come from the shared holder.
        /// </summary>
        sealed class InventoryItem : ColorInventoryHandle
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal InventoryItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors
        }
        /// <summary>
        /// Casts to OddSizeHandle, so a handle of another material type throws
        /// InvalidCastException.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            return new InventoryItem(this, oddSizeHandle, FindParent(oddSizeHandle, data), inInventory, color);
        }
        #endregion

        #region Cost

        /// <summary>
        /// Cost row wrapper. Its aggregate form reuses the holder of the item it was derived from.
        /// </summary>
        sealed class CostItem : MaterialCostItem
        {
            readonly PropertiesHolder _props;

            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal CostItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                // Shares the same holder instance, so the aggregate shows the derived item's cells
                // without converting again or looking up the parent.
                this._props = parentItem._props;
            }
            #endregion // Constructors

            #region MaterialCostItem Members
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate for a different material is refused with
                // ArgumentOutOfRangeException before any item is built.
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
            #endregion
        }
        /// <summary>
        /// Looks up the parent once and passes it into the new cost item's holder.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            return new CostItem(this, oddSizeHandle, FindParent(oddSizeHandle, data), costInfo, tooltip);
        }
        #endregion

        #region PartCode

        /// <summary>
        /// Part code row wrapper, built the same way as CostItem, including the shared holder for
        /// aggregates.
        /// </summary>
        sealed class PartCodeItem : MaterialPartCodeItem
        {
            readonly PropertiesHolder _props;

            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal PartCodeItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                // Reuses the derived item's holder, as the CostItem aggregate constructor does.
                this._props = parentItem._props;
            }
            #endregion // Constructors

            #region MaterialPartCodeItem Members
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material id check as CostItem.MakeAggregate; a mismatch throws before
                // construction.
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
            #endregion
        }
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            return new PartCodeItem(this, oddSizeHandle, FindParent(oddSizeHandle, data), partCodeValue, tooltip);
        }
        #endregion

        #region Application

        /// <summary>
        /// Application row wrapper; the application category node goes to the base class.
        /// </summary>
        sealed class ApplicationItem : ApplicationHandle
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal ApplicationItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors
        }
        /// <summary>
        /// Casts the handle and looks up its parent before building the application item.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            return new ApplicationItem(this, oddSizeHandle, FindParent(oddSizeHandle, data), appCat);
        }
        #endregion

        #region Aggregate
        /// <summary>
        /// Aggregate row wrapper; the aggregate product and inventory flag go to the base class.
        /// </summary>
        sealed class AggregateItem : AggregateItemHandle
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal AggregateItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors
        }
        /// <summary>
        /// Each call builds a new holder, so the cache is checked and the parent is looked up
        /// again.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            return new AggregateItem(this, oddSizeHandle, FindParent(oddSizeHandle, data), aggregate, inInventory);
        }
        #endregion

        #region User material
        /// <summary>
        /// User material wrapper, built from a user material handle that must be an OddSizeHandle.
        /// </summary>
        sealed class MaterialUserItem : UserMaterialItem
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }
            public override RealCell Depth { get { return _props.Depth; } }
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            internal MaterialUserItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle)
                : base(materialHandle)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors
        }
        /// <summary>
        /// The cast throws if the user material is not an odd-size piece.
        /// </summary>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)userMaterialHandle;
            return new MaterialUserItem(this, oddSizeHandle, FindParent(oddSizeHandle, data));
        }
        #endregion

        /// <summary>
        /// Public factory for the extended display item, which adds treatment and camber details
        /// and can change nominals.
        /// </summary>
        public OddSizeMaterialItem CreateOddSizeDisplay(MaterialHandle materialHandle, DataHandle data)
        {
            OddSizeHandle oddSizeHandle = (OddSizeHandle)materialHandle;
            OddSizeSourceHandle parentHandle = FindParent(oddSizeHandle, data);
            return new OddSizeMaterialItem(this, oddSizeHandle, parentHandle);
        }

        /// <summary>
        /// Publicly visible display item. Besides the shared columns, it exposes treatment and
        /// camber values read live from the piece and lets the nominals be changed.
        /// </summary>
        public sealed class OddSizeMaterialItem : MaterialDisplayHandle
        {
            readonly PropertiesHolder _props;
            #region Public properties
            public override string Species { get { return _props.Species; } }
            public override SizeCell Size { get { return _props.Size; } }
            public override GradeCell Grade { get { return _props.Grade; } }
            public override string Condition { get { return _props.Condition; } }
            public override string Treatment { get { return _props.Treatment; } }
            public override RealCell Width { get { return _props.Width; } }        // Actual width of the lumber
            public override RealCell Depth { get { return _props.Depth; } }        // Actual depth of the lumber
            public override RealCell NominalWidth { get { return _props.NominalWidth; } }
            public override RealCell NominalDepth { get { return _props.NominalDepth; } }
            public override SizeCell ParentSize { get { return _props.ParentSize; } }
            public OddSizeTreatmentType TreatmentType { get { return _props.TreatmentType; } }
            public string TreatmentCode { get { return _props.TreatmentCode; } }
            public bool IsCambered { get { return _props.IsCambered; } }
            public float CamberRadius { get { return _props.CamberRadius; } }
            public override RealCell MaxLength { get { return _props.MaxLength; } }
            #endregion // Public properties

            #region Constructors
            /// <summary>
            /// Always passes true as the second base argument, in the position where
            /// MaterialDisplayItem passes its useOriginalName flag.
            /// </summary>
            public OddSizeMaterialItem(OddSizeCategoryHandle matCat, OddSizeHandle materialHandle, OddSizeSourceHandle parentHandle)
                : base(materialHandle, true)
            {
                this._props = new PropertiesHolder(matCat, materialHandle, parentHandle);
            }
            #endregion // Constructors

            /// <summary>
            /// Set the nominal width and depth.
            /// Raises PropertyChanged with "NominalWidth" and "NominalDepth".
            /// </summary>
            /// <param name="matCat">The material category.</param>
            /// <param name="nominalWidth">New nominal width.</param>
            /// <param name="nominalDepth">New nominal depth.</param>
            public void SetNominals(OddSizeCategoryHandle matCat, float nominalWidth, float nominalDepth) 
            {
                // Both nominals are written to the piece and both cells are reconverted before
                // either notification is raised, so listeners see the pair already updated.
                _props.ResetNominals(matCat, nominalWidth, nominalDepth);
                OnPropertyChanged("NominalWidth");
                OnPropertyChanged("NominalDepth");
            }
        }
        #endregion // Methods needed by the client
        #endregion // Methods
    }
}
