/*
 * Adapts the rectangular EWP material category to the generic category framework by describing its
 * table columns, property accessors, filters and per-property value lookups, and by wrapping each
 * RectangularEWPHandle in the view objects other screens consume. Every Create* method casts the
 * incoming MaterialHandle to RectangularEWPHandle, resolves the manufacturer name through the
 * DataHandle, and hands both to a private nested view class. Each view class builds or shares a
 * PropertiesHolder, which converts width, depth, max length, rotation, size and grade into display
 * cells once and forwards the other text properties to the live handle. Lookups by MaterialKey all
 * go through a linear scan of MaterialCollection and return null when no handle matches. A single
 * static SizeStringComparer is shared by every instance and used by odd-size sources when special
 * sorting is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;
using LormeNix.Materials.ModelProvider;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Concrete implementation of TypedCategoryHandle for RectangularEWPs.
    /// </summary>
    public sealed class RectangularEWPCategoryHandle
        :
        TypedMaterialCategoryHandle<RectangularEWP, RectangularEWPHandle>,
        IOddSizeSourceCategory
    {
        #region Static Data

        /// <summary>
        /// One comparer instance is created when the type is initialised and is shared by all
        /// category handles and by every OddSizeSourceItem.CompareTo call, so it must not carry
        /// per-comparison state.
        /// </summary>
        static readonly SizeStringComparer _sizeStringComparer = new SizeStringComparer();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="materialCategoryProvider">The TypedCategoryProvider for the handler to use as it's entity.</param>
        public RectangularEWPCategoryHandle(ITypedMaterialCategoryProvider<RectangularEWP> materialCategoryProvider) : base(materialCategoryProvider)
        {
        }

        #endregion

        /// <summary>
        /// Enumerate the material types (materials within this category).
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            // An iterator that yields exactly one value, so this category always reports a single
            // material type.
            get
            {
                yield return MaterialType.RectangularEWP;
            }
        }
        /// <summary>
        /// Whether the region column should be displayed depending on the active region type.
        /// </summary>
        public override bool ShowRegionColumn
        {
            get
            {
                // Reads the region type from DataHandle through a static-style access rather than
                // from an instance, so the answer is the same for every category handle at a given
                // moment.
                return DataHandle.RegionType == RegionType.Geographic;
            }
        }
        /// <summary>
        /// Whether the color column should be displayed.
        /// </summary>
        public override bool ShowColorColumn
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Whether the alias column should be displayed depending on the active region type.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                // Three cases: Condition regions show aliases only when licensed and this category
                // is not the ConstructaBeam type, Source regions never show them, and all other
                // region types depend only on the alias licence.
                switch (MaterialCategoryHandle.RegionType)
                {
                    case RegionType.Condition:
                        // The Id comparison runs first, so for the ConstructaBeam category
                        // IsAliasLicensed is never called in a Condition region.
                        return Id != MaterialCategoryKey.ConstructaBeamTypeId && MaterialCategoryHandle.IsAliasLicensed();
                    case RegionType.Source:
                        return false;
                    default:
                        // Covers every region type other than Condition and Source, including
                        // Geographic.
                        return MaterialCategoryHandle.IsAliasLicensed();
                }
            }
        }

        /// <summary>
        /// Declare the shape item associated to the material type
        /// </summary>
        public override ShapeItem ShapeItem
        {
            get { return ShapeItem.Rectangular; }
        }

        /// <summary>
        /// A Singleton object to use for Size string sorting
        /// </summary>
        public static SizeStringComparer SizeStringComparer
        {
            get
            {
                // Returns the instance created by the static initialiser, never a new one, so
                // callers sorting size strings share the same comparer as the odd-size sources.
                return _sizeStringComparer;
            }
        }

        #region Overrides for TypedMaterialCategoryHandle<RectangularEWP, RectangularEWPHandle>

        /// <summary>
        /// Create a new material handle around a provider.
        /// </summary>
        /// <returns>New material handle.</returns>
        public override RectangularEWPHandle CreateHandle(ITypedMaterialProvider<RectangularEWP> materialProvider)
        {
            // Wraps the provider in a new handle on each call; two calls with the same provider
            // produce two distinct handle objects.
            return new RectangularEWPHandle(materialProvider);
        }

        /// <summary>
        /// Get the display property types from this category handler that belong to the input property type collection.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // Returns the same nine property types on every call, whatever the contents of
            // propertyTypes. Width and depth are the actual (manufacture) dimensions, and design
            // usage is listed as the string form.
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series,
                PredefinedPropertyType.ActualWidthTiny,
                PredefinedPropertyType.ActualDepthTiny,
                PredefinedPropertyType.Species,
                PredefinedPropertyType.Treatment,
                PredefinedPropertyType.DesignUsageString,
                PredefinedPropertyType.MaxLength,
                PredefinedPropertyType.CanBeRotated
            };
        }

        /// <summary>
        /// Get the property accessors from this category handler that belong to the input property type collection.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // Seven accessors, one per readable value. Manufacturer, Series and DesignUsage have
            // no accessor here even though some appear among the display types, while Grade has an
            // accessor but is not a display type. Each lambda casts its argument, so passing a
            // handle of another material type throws InvalidCastException.
            return new PropertyAccessor[]
            {
                new RealAccessor(PredefinedPropertyType.ActualWidthTiny, (m) => ((RectangularEWPHandle)m).ManufactureWidth),
                new RealAccessor(PredefinedPropertyType.ActualDepthTiny, (m) => ((RectangularEWPHandle)m).ManufactureDepth),
                new StringAccessor(PredefinedPropertyType.Species,       (m) => ((RectangularEWPHandle)m).Species),
                new StringAccessor(PredefinedPropertyType.Grade,         (m) => ((RectangularEWPHandle)m).Grade),
                new StringAccessor(PredefinedPropertyType.Treatment,     (m) => ((RectangularEWPHandle)m).Treatment),
                new RealAccessor(PredefinedPropertyType.MaxLength,       (m) => ((RectangularEWPHandle)m).MaxLength),
                new BooleanAccessor(PredefinedPropertyType.CanBeRotated, (m) => ((RectangularEWPHandle)m).CanBeRotated)
            };
        }

        /// <summary>
        /// Get the property filters from this category handler that belong to the input data and material collection.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // One HashSet per filterable property collects the distinct values present in the
            // supplied materials; duplicates collapse, so three beams with widths 3.5, 1.75 and
            // 3.5 leave {1.75, 3.5}.
            var manufacturers = new HashSet<Guid>();
            var series = new HashSet<string>();
            var widths = new HashSet<float>();
            var depths = new HashSet<float>();
            var species = new HashSet<string>();
            var treatments = new HashSet<string>();
            var usages = new HashSet<string>();
            var maxLengths = new HashSet<float>();
            var rotates = new HashSet<bool>();

            // The explicit loop variable type makes foreach cast every element, so a non-EWP
            // handle in materials throws InvalidCastException here. An empty sequence leaves all
            // sets empty and every filter ends up with no values.
            foreach (RectangularEWPHandle material in materials)
            {
                manufacturers.Add(material.ManufacturerId);
                series.Add(material.Series);
                widths.Add(material.ManufactureWidth);
                depths.Add(material.ManufactureDepth);
                species.Add(material.Species);
                treatments.Add(material.Treatment);
                usages.Add(material.DesignUsageString);
                maxLengths.Add(material.MaxLength);
                rotates.Add(material.CanBeRotated);
            }

            // Builds nine filters in a fixed order. Each pairs a property type with its distinct
            // values sorted ascending and a predicate that compares a material's field to the
            // chosen value by exact equality, which matches because the values came from those
            // same fields.
            return new[]
            {
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufacturers),
                    (m, v) => ((RectangularEWPHandle)m).ManufacturerId == (Guid)v),

                new PropertyFilter(
                     PredefinedPropertyType.Series,
                     series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                     (m, v) => ((RectangularEWPHandle)m).Series == (string)v),

                new PropertyFilter(
                    PredefinedPropertyType.ActualWidthTiny,
                    widths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthTiny), v)),
                    (m, v) => ((RectangularEWPHandle)m).ManufactureWidth == (float)v),

                new PropertyFilter(
                    PredefinedPropertyType.ActualDepthTiny,
                    depths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthTiny), v)),
                    (m, v) => ((RectangularEWPHandle)m).ManufactureDepth == (float)v),

                new PropertyFilter(
                    PredefinedPropertyType.Species,
                    species.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (m, v) => ((RectangularEWPHandle)m).Species == (string)v),
                
                new PropertyFilter(
                    PredefinedPropertyType.Treatment,
                    treatments.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (m, v) => ((RectangularEWPHandle)m).Treatment == (string)v),

                new PropertyFilter(
                    PredefinedPropertyType.DesignUsage,
                    usages.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (m, v) => ((RectangularEWPHandle)m).DesignUsageString == (string)v),

                new PropertyFilter(
                    PredefinedPropertyType.MaxLength,
                    maxLengths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.MaxLength), v)),
                    (m, v) => ((RectangularEWPHandle)m).MaxLength == (float)v),

                new PropertyFilter(
                    PredefinedPropertyType.CanBeRotated,
                    rotates.OrderBy(v => v).Select(v => new FilterValue(DataHandle.BooleanConverter(v, PredefinedPropertyType.CanBeRotated), v)),
                    (m, v) => ((RectangularEWPHandle)m).CanBeRotated == (bool)v)
            };
        }

        /// <summary>
        /// Get the unit base group for this category handler.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // A constant group; every rectangular EWP category handle reports RectEWP.
            return UnitBaseGroup.RectEWP;
        }

        /// <summary>
        /// Get the enum value of a property for the material indicated by the input material key.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Null when no handle in MaterialCollection has this key; the method then returns null
            // without inspecting propertyId.
            var matHandle = GetMaterial(matKey);

            Enum propVal = null;

            if (matHandle != null)
            {
                // DesignUsage is the only enum property here; any other id returns null even for
                // an existing material.
                if (propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                {
                    propVal = matHandle.DesignUsage;
                }
            }

            return propVal;
        }

        /// <summary>
        /// Get the real value of a property for the material indicated by the input material key.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Same lookup pattern as the enum getter: a missing material or an unsupported
            // property id both give null.
            var matHandle = GetMaterial(matKey);

            float? propVal = null;

            if (matHandle != null)
            {
                // Density is readable here although it has no accessor or filter above; the ids
                // are tested in turn and the first match wins.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    propVal = matHandle.ManufactureDepth;
                }
                else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    propVal = matHandle.ManufactureWidth;
                }
                else if (propertyId == PredefinedPropertyType.Density.PropertyTypeID)
                {
                    propVal = matHandle.Density;
                }
                else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                {
                    propVal = matHandle.MaxLength;
                }
            }

            return propVal;
        }

        /// <summary>
        /// Get the string value of a property for the material indicated by the input material key.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Missing material or unmatched id returns null; matches are tried in the order
            // written.
            var matHandle = GetMaterial(matKey);

            string propVal = null;

            if (matHandle != null)
            {
                if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                {
                    propVal = matHandle.Condition;
                }
                else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                {
                    propVal = matHandle.Grade;
                }
                else if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    // Manufacturer is stored on the handle only as an id, so the display name is
                    // resolved through the supplied dataHandle on every call.
                    propVal = dataHandle.GetManufacturerName(matHandle.ManufacturerId);
                }
                else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    propVal = matHandle.Series;
                }                
                else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                {
                    propVal = matHandle.Size;
                }
                else if (propertyId == PredefinedPropertyType.Species.PropertyTypeID)
                {
                    propVal = matHandle.Species;
                }
                else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                {
                    propVal = matHandle.Treatment;
                }
                else if (propertyId == PredefinedPropertyType.CanBeRotated.PropertyTypeID)
                {
                    // The boolean is returned as yes/no text, the same presentation
                    // PropertiesHolder uses for its CanBeRotated cell.
                    propVal = PropertyPresentation.BooleanPresentation.GetYesNo(matHandle.CanBeRotated);
                }
            }

            return propVal;
        }

        /// <summary>
        /// Get the boolean value of a property for the material indicated by the input material key.
        /// </summary>
        public override bool? GetBooleanPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Only CanBeRotated has a boolean form; every other id, and any unknown key, yields
            // null.
            var matHandle = GetMaterial(matKey);

            bool? propVal = null;

            if (matHandle != null)
            {
                if (propertyId == PredefinedPropertyType.CanBeRotated.PropertyTypeID)
                {
                    propVal = matHandle.CanBeRotated;
                }
            }

            return propVal;
        }

        private RectangularEWPHandle GetMaterial(MaterialKey matKey)
        {
            // Linear scan of the whole collection on each call. OfType skips handles of other
            // types instead of throwing, and FirstOrDefault returns the first key match or null
            // when none match.
            return MaterialCollection.OfType<RectangularEWPHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
        }

        #endregion

        #region Implementation of IOddSizeSourceCategory

        /// <summary>
        /// Create an odd size source handle wrapping around the input material handle.
        /// </summary>
        public OddSizeSourceHandle CreateOddSizeSource(MaterialHandle materialHandle, DataHandle data)
        {
            // The direct cast throws InvalidCastException if a handle from another category is
            // passed; each Create* method below relies on the same cast.
            var matHandle = (RectangularEWPHandle)materialHandle;

            // The manufacturer name is resolved once here and kept in the new item's
            // PropertiesHolder, so a later rename is not reflected in this item.
            return new OddSizeSourceItem(matHandle, data.GetManufacturerName(matHandle.ManufacturerId));
        }

        /// <summary>
        /// Create material dimension wrapping around the input material handle.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            // Depth is passed before width; CreateSimple receives the actual manufacture
            // dimensions because these materials carry no separate nominal size.
            return MaterialDimension.CreateSimple(matHandle, matHandle.ManufactureDepth, matHandle.ManufactureWidth);
        }

        /// <summary>
        /// Create material display handle wrapping around the input material handle.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            // useOriginalName is passed straight to the base display handle; this class adds only
            // the manufacturer name and the shared property cells.
            return new MaterialDisplayItem(matHandle, data.GetManufacturerName(matHandle.ManufacturerId), useOriginalName);
        }

        /// <summary>
        /// Create inventory handle wrapping around the input material handle.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            // Passes this category so the inventory item can ask it for the design value region at
            // construction.
            return new InventoryItem(this, matHandle, data.GetManufacturerName(matHandle.ManufacturerId), inInventory, color);
        }

        /// <summary>
        /// Create cost item handle wrapping around the input material handle.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            // The cost item can later produce aggregate copies through MakeAggregate that reuse
            // the properties built here.
            return new CostItem(matHandle, data.GetManufacturerName(matHandle.ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// Create part code item handle wrapping around the input material handle.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            return new PartCodeItem(matHandle, data.GetManufacturerName(matHandle.ManufacturerId), partCodeValue, tooltip);
        }

        /// <summary>
        /// Create application catalog item handle wrapping around the input material handle.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            var matHandle = (RectangularEWPHandle)materialHandle;

            return new ApplicationItem(matHandle, data.GetManufacturerName(matHandle.ManufacturerId), appCat);
        }

        /// <summary>
        /// Create aggregate item handle wrapping around the input material handle.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // No manufacturer lookup is made for aggregates; AggregateItem gives its
            // PropertiesHolder an empty manufacturer name and exposes no Manufacturer property.
            return new AggregateItem((RectangularEWPHandle)materialHandle, aggregate, inInventory);
        }

        #endregion

        #region Private classes

        /// <summary>
        /// Shared backing store for all view classes below. Cells for width, depth, max length,
        /// rotation, size and grade are converted once in the constructor and stay fixed, while
        /// Series, Species, Treatment, DesignUsage and Condition are read from the handle on each
        /// access.
        /// </summary>
        private sealed class PropertiesHolder
        {
            readonly RectangularEWPHandle _materialHandle;
            readonly string _manufacturer;
            readonly RealCell _width;
            readonly RealCell _depth;
            readonly RealCell _maxLength;
            readonly BooleanCell _canBeRotated;
            readonly SizeCell _size;
            readonly GradeCell _grade;

            internal string Manufacturer
            {
                get { return _manufacturer; }
            }
            internal string Series
            {
                // Read through the handle each time, so a change to the handle's Series is visible
                // here, unlike the cell-based properties.
                get { return _materialHandle.Series; }
            }
            internal RealCell Width
            {
                get { return _width; }
            }
            internal RealCell Depth
            {
                get { return _depth; }
            }
            internal string Species
            {
                get { return _materialHandle.Species; }
            }
            internal string Treatment
            {
                get { return _materialHandle.Treatment; }
            }
            internal DesignUsageTypes DesignUsageEnum
            {
                get { return _materialHandle.DesignUsage; }
            }
            internal string DesignUsage
            {
                get { return _materialHandle.DesignUsageString; }
            }
            internal RealCell MaxLength
            {
                get { return _maxLength; }
            }
            internal BooleanCell CanBeRotated
            {
                get { return _canBeRotated; }
            }
            internal float ActualWidth
            {
                get { return _materialHandle.ManufactureWidth; }
            }
            internal float ActualDepth
            {
                get { return _materialHandle.ManufactureDepth; }
            }
            //special case...I don't have nominal values for ewps...they are actual.
            internal float NominalWidth
            {
                // Because nominal mirrors actual, odd-size consumers comparing nominal and actual
                // dimensions always see them equal for these materials.
                get { return ActualWidth; }
            }
            internal float NominalDepth
            {
                get { return ActualDepth; }
            }
            internal SizeCell Size
            {
                get { return _size; }
            }
            internal GradeCell Grade
            {
                get { return _grade; }
            }
            internal string Condition
            {
                get { return _materialHandle.Condition; }
            }

            internal PropertiesHolder(RectangularEWPHandle materialHandle, string manufacturer)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Conversion happens once per holder through the property type, so display units
                // are fixed when the holder is built.
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.ManufactureWidth);
                _depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.ManufactureDepth);
                _maxLength = PredefinedPropertyType.MaxLength.Convert(_materialHandle.MaxLength);
                // The cell keeps both the raw bool and its yes/no text, the same text
                // GetTextPropertyValue returns for this property.
                _canBeRotated = new BooleanCell(_materialHandle.CanBeRotated, PropertyPresentation.BooleanPresentation.GetYesNo(_materialHandle.CanBeRotated));
                // The size cell carries the handle's sort data and both actual dimensions along
                // with the size string, giving the cell what it needs to order sizes independently
                // of their text.
                _size = new SizeCell(_materialHandle.SizeSortData, _materialHandle.ManufactureWidth, _materialHandle.ManufactureDepth, _materialHandle.Size);
                _grade = new GradeCell(_materialHandle.Grade);
            }
        }

        /// <summary>
        /// Odd-size source view of a handle; all dimension and text members forward to its
        /// PropertiesHolder.
        /// </summary>
        private sealed class OddSizeSourceItem : OddSizeSourceHandle
        {
            readonly PropertiesHolder _props;
            public override float ActualWidth
            {
                get { return _props.ActualWidth; }
            }
            public override float ActualDepth
            {
                get { return _props.ActualDepth; }
            }
            public override float NominalWidth
            {
                get { return _props.NominalWidth; }
            }
            public override float NominalDepth
            {
                get { return _props.NominalDepth; }
            }
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override DesignUsageTypes DesignUsageEnum
            {
                get { return _props.DesignUsageEnum; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override SizeCell Size
            {
                get { return _props.Size; }
            }
            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }
            public override string Condition
            {
                get { return _props.Condition; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public OddSizeSourceItem(RectangularEWPHandle materialHandle, string manufacturer)
                : base(materialHandle)
            {
                // Each odd-size source builds its own PropertiesHolder; nothing is shared with
                // display or inventory items made from the same handle.
                _props = new PropertiesHolder(materialHandle, manufacturer);
            }

            public override int CompareTo(OddSizeSourceHandle other)
            {
                // Special sorting is a global switch read from DataHandle; when off, ordering
                // falls through to the base comparison.
                if (DataHandle.AllowSpecialSorting)
                {
                    var otherDim = other as OddSizeSourceItem;

                    if (otherDim != null)
                    {
                        // Inside this nested class the name resolves to the outer class's static
                        // property, so all items compare with the one shared comparer. Applies
                        // only when the other item is also an EWP odd-size source.
                        return SizeStringComparer.Compare(this, otherDim);
                    }
                }

                // Reached when special sorting is off or when the other item is an odd-size source
                // of a different category.
                return base.CompareTo(other);
            }

        }

        /// <summary>
        /// Read-only display view; useOriginalName is handled by the base class and this class adds
        /// the EWP-specific columns.
        /// </summary>
        private sealed class MaterialDisplayItem : MaterialDisplayHandle
        {
            readonly PropertiesHolder _props;
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public MaterialDisplayItem(RectangularEWPHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(materialHandle, manufacturer);
            }
        }

        /// <summary>
        /// Inventory view that adds a region usage cell on top of the shared properties; color and
        /// in-inventory state go to ColorInventoryHandle.
        /// </summary>
        private sealed class InventoryItem : ColorInventoryHandle
        {
            readonly PropertiesHolder _props;
            readonly RegionCell _regionUsage;
            public override RegionCell RegionUsage
            {
                get { return _regionUsage; }
            }
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public InventoryItem(RectangularEWPCategoryHandle matCat, RectangularEWPHandle materialHandle, string manufacturer, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                _props = new PropertiesHolder(materialHandle, manufacturer);
                // The region cell is obtained from the owning category at construction and kept,
                // so it reflects the region data at the moment the item was created.
                _regionUsage = matCat.GetDesignValueRegion(materialHandle);
            }
        }

        /// <summary>
        /// Cost view; unlike the display and inventory views it exposes no CanBeRotated cell.
        /// </summary>
        private sealed class CostItem : MaterialCostItem
        {
            readonly PropertiesHolder _props;
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public CostItem(RectangularEWPHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(materialHandle, manufacturer);
            }

            CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                // The aggregate copy shares the parent's holder instance, so no conversion or
                // manufacturer lookup is repeated and both items show identical cells.
                _props = parentItem._props;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // Guards against building an aggregate for a different product: a mismatched
                // MaterialId throws ArgumentOutOfRangeException naming aggregateHandle and no item
                // is created.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new System.ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }

                // Uses the private constructor, which passes the parent's Material and the
                // aggregate handle to the base along with the new cost info and tooltip.
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part code view; aggregate copies are built through MakeAggregate the same way as for
        /// cost items.
        /// </summary>
        private sealed class PartCodeItem : MaterialPartCodeItem
        {
            readonly PropertiesHolder _props;
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public PartCodeItem(RectangularEWPHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(materialHandle, manufacturer);
            }

            PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                // Shares the parent's holder; the base receives the aggregate handle, part code
                // value and tooltip but not the parent's material.
                _props = parentItem._props;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // A mismatched MaterialId throws ArgumentOutOfRangeException before any item is
                // built.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new System.ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application catalog view tying the shared properties to the catalog node passed to the
        /// base constructor.
        /// </summary>
        private sealed class ApplicationItem : ApplicationHandle
        {
            readonly PropertiesHolder _props;
            public override string Manufacturer
            {
                get { return _props.Manufacturer; }
            }
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
            public override BooleanCell CanBeRotated
            {
                get { return _props.CanBeRotated; }
            }

            public ApplicationItem(RectangularEWPHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(materialHandle, manufacturer);
            }
        }

        /// <summary>
        /// Aggregate view; it forwards only dimension and text properties and has no Manufacturer
        /// or CanBeRotated members.
        /// </summary>
        private sealed class AggregateItem : AggregateItemHandle
        {
            readonly PropertiesHolder _props;
            public override string Series
            {
                get { return _props.Series; }
            }
            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override string Species
            {
                get { return _props.Species; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override string DesignUsage
            {
                get { return _props.DesignUsage; }
            }
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            public AggregateItem(RectangularEWPHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                // An empty string stands in for the manufacturer because this view never reads it;
                // the other cells are converted as usual.
                _props = new PropertiesHolder(materialHandle, string.Empty);
            }
        }
#endregion
    }
}
