/*
 * Models the user-defined I-shape material category: it decides which of its two material kinds a
 * provider or a new material becomes, lists the properties shown and edited for them, and answers
 * property lookups by material key. BuildRealPropertyTypes fills six cached real property types
 * that ClearRealPropertyCache resets to null. Every row object made by the Create methods reads
 * those caches through a shared PropertiesHolder, so the caches have to be built before any row is
 * made. The nested row classes differ only in their base class and constructor arguments, and all
 * expose the same converted cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMIShapeCategoryHandle : UserDefinedMaterialCategoryHandle
    {
        /// <summary>
        /// Real property types that turn raw measurements into display cells. They are null until
        /// BuildRealPropertyTypes runs, and null again after ClearRealPropertyCache.
        /// </summary>
        private ActualWidthPropertyType _typeActualWidth;
        private ActualDepthPropertyType _typeActualDepth;
        private FlangeDepthPropertyType _typeFlangeDepth;
        private WebThicknessPropertyType _typeWebThickness;
        private MassPerLengthPropertyType _typeMassPerLength;
        private MaxLengthPropertyType _typeMaxLength;

        /// <summary>
        /// True only for the one category whose Id equals the built-in I-shape key; any other
        /// category of this class counts as not predefined.
        /// </summary>
        public override bool IsPredefined => Id == MaterialCategoryKey.UDMIShapeTypeId;

        /// <summary>
        /// The iterator yields UDMIShapeNDHandle.Type, then UDMIShapeEWPHandle.Type, each time it
        /// is enumerated; CreateHandle and CreateMaterial accept exactly these two types.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return UDMIShapeNDHandle.Type;
                yield return UDMIShapeEWPHandle.Type;
            }
        }

        public override ShapeItem ShapeItem => ShapeItem.IShape;

        /// <summary>
        /// The region column appears only when the data handle's region type is Normal.
        /// </summary>
        public override bool ShowRegionColumn => DataHandle.RegionType == RegionType.Normal;

        public override bool ShowColorColumn => true;

        /// <summary>
        /// Cast, unlike the OfType used by the lookup methods, throws InvalidCastException during
        /// enumeration if the collection holds any handle that is not a UDMIShapeHandle.
        /// </summary>
        public IEnumerable<UDMIShapeHandle> Materials => MaterialCollection.Cast<UDMIShapeHandle>();

        /// <summary>
        /// All three constructors only forward to the base category handle; the cached property
        /// types stay null until BuildRealPropertyTypes runs.
        /// </summary>
        public UDMIShapeCategoryHandle(IUDMIShapeCategoryProvider materialCategoryProvider)
            : base(materialCategoryProvider)
        { }

        public UDMIShapeCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
            : base(id, idApplicationMaterialCategoryList)
        { }

        public UDMIShapeCategoryHandle(MaterialCategory matCat)
            : base(matCat)
        { }

        /// <summary>
        /// Picks the handle class by comparing the provider's material type with the two known
        /// types. The provider is then cast to IUDMIShapeProvider, so a provider with a matching
        /// type that lacks that interface throws InvalidCastException. Any other type ends in
        /// ArgumentOutOfRangeException, with the type in the message.
        /// </summary>
        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            if (materialProvider.Material.MaterialType == UDMIShapeNDHandle.Type)
            {
                return new UDMIShapeNDHandle((IUDMIShapeProvider)materialProvider);
            }
            if (materialProvider.Material.MaterialType == UDMIShapeEWPHandle.Type)
            {
                return new UDMIShapeEWPHandle((IUDMIShapeProvider)materialProvider);
            }
            throw new ArgumentOutOfRangeException(string.Format("Unknown UDM I-Shape material of {0}", materialProvider.Material.MaterialType));
        }

        /// <summary>
        /// Creates a blank material of the requested kind under a new key made of this category's
        /// Id and a freshly generated Guid, so each call gets a distinct key. The EWP handle takes
        /// a second argument, which is passed as null here.
        /// </summary>
        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            if (materialType == UDMIShapeNDHandle.Type)
            {
                return new UDMIShapeNDHandle(new MaterialKey(Id, Guid.NewGuid()));
            }
            if (materialType == UDMIShapeEWPHandle.Type)
            {
                return new UDMIShapeEWPHandle(new MaterialKey(Id, Guid.NewGuid()), null);
            }
            throw new ArgumentOutOfRangeException(string.Format("Unknown UDM I-Shape material of {0}", materialType));
        }

        /// <summary>
        /// Drops all six cached property types. Until BuildRealPropertyTypes runs again, the
        /// display and edit lists contain nulls and building a row item reads null types.
        /// </summary>
        protected override void ClearRealPropertyCache()
        {
            _typeActualWidth = null;
            _typeActualDepth = null;
            _typeFlangeDepth = null;
            _typeWebThickness = null;
            _typeMassPerLength = null;
            _typeMaxLength = null;
        }

        /// <summary>
        /// Passes each property's Id and its predefined counterpart to CreateRealProperty together
        /// with the lookup. Width, actual depth and flange depth are paired with the Small
        /// predefined variants. Web thickness, mass per length and max length use their plain
        /// predefined types.
        /// </summary>
        protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
        {
            _typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
            _typeActualDepth = CreateRealProperty<ActualDepthPropertyType>(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthSmall);
            _typeFlangeDepth = CreateRealProperty<FlangeDepthPropertyType>(lookup, FlangeDepthPropertyType.Id, PredefinedPropertyType.FlangeDepthSmall);
            _typeWebThickness = CreateRealProperty<WebThicknessPropertyType>(lookup, WebThicknessPropertyType.Id, PredefinedPropertyType.WebThickness);
            _typeMassPerLength = CreateRealProperty<MassPerLengthPropertyType>(lookup, MassPerLengthPropertyType.Id, PredefinedPropertyType.MassPerLength);
            _typeMaxLength = CreateRealProperty<MaxLengthPropertyType>(lookup, MaxLengthPropertyType.Id, PredefinedPropertyType.MaxLength);
        }

        /// <summary>
        /// Column order for display: the four cached dimensions, then grade, treatment, mass per
        /// length, design usage as text, and max length. The cached entries are null if this runs
        /// before BuildRealPropertyTypes.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            return new MaterialPropertyType[]
            {
                _typeActualWidth,
                _typeActualDepth,
                _typeFlangeDepth,
                _typeWebThickness,
                PredefinedPropertyType.Grade,
                PredefinedPropertyType.Treatment,
                _typeMassPerLength,
                PredefinedPropertyType.DesignUsageString,
                _typeMaxLength
            };
        }

        /// <summary>
        /// Each accessor pairs a property type with a lambda that casts the material to
        /// UDMIShapeHandle and reads one value. Width and depth use the Tiny predefined types, mass
        /// per length uses the cached type, and max length uses the plain predefined type. Flange
        /// depth, web thickness, series and design usage have no accessor here.
        /// </summary>
        protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            return new PropertyAccessor[]
            {
                new RealAccessor(PredefinedPropertyType.ActualWidthTiny, m => ((UDMIShapeHandle)m).ManufactureWidth),
                new RealAccessor(PredefinedPropertyType.ActualDepthTiny, m => ((UDMIShapeHandle)m).ManufactureDepth),
                new RealAccessor(_typeMassPerLength, m => ((UDMIShapeHandle)m).MassPerLength),
                new StringAccessor(PredefinedPropertyType.Grade, m => ((UDMIShapeHandle)m).Grade),
                new StringAccessor(PredefinedPropertyType.Treatment, m => ((UDMIShapeHandle)m).Treatment),
                new RealAccessor(PredefinedPropertyType.MaxLength, m => ((UDMIShapeHandle)m).MaxLength)
            };
        }

        /// <summary>
        /// The edit order differs from the display order: Series is inserted before Grade, and the
        /// enum-backed DesignUsage replaces the text DesignUsageString.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            return new MaterialPropertyType[]
            {
                _typeActualWidth,
                _typeActualDepth,
                _typeFlangeDepth,
                _typeWebThickness,
                PredefinedPropertyType.Series,
                PredefinedPropertyType.Grade,
                PredefinedPropertyType.Treatment,
                _typeMassPerLength,
                PredefinedPropertyType.DesignUsage,
                _typeMaxLength
            };
        }

        /// <summary>
        /// Builds a simple dimension with the manufactured depth first and width second. The cast
        /// throws InvalidCastException for a handle that is not an I-shape.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var mat = (UDMIShapeHandle)materialHandle;
            return MaterialDimension.CreateSimple(materialHandle, mat.ManufactureDepth, mat.ManufactureWidth);
        }

        /// <summary>
        /// useOriginalName goes through to the base display item. The converted cells are computed
        /// right away in MaterialDisplayItem's constructor.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem(this, (UDMIShapeHandle)materialHandle, useOriginalName);
        }

        /// <summary>
        /// Always the volume-length-piece unit group, whatever the material.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.VolumeLengthPiece;
        }

        /// <summary>
        /// Finds the first material with an equal key, and returns null without asking the base
        /// class when there is none. DesignUsage is answered directly for either ND or EWP handles,
        /// since each type exposes its own DesignUsage. Any other property, or a UDMIShapeHandle of
        /// neither type, falls back to the base lookup.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // OfType skips handles of other classes, so a key that belongs to a non-I-shape handle
            // is treated as not found.
            var mat = MaterialCollection.OfType<UDMIShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            Enum res = null;
            if (mat != null)
            {
                var udmND = mat as UDMIShapeNDHandle;
                if (udmND != null && propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                    res = udmND.DesignUsage;
                else
                {
                    var udmEWP = mat as UDMIShapeEWPHandle;
                    if (udmEWP != null && propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                        res = udmEWP.DesignUsage;
                    else
                        res = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
                }
            }
            return res;
        }

        /// <summary>
        /// Maps six known property Ids to the matching measurement on the handle and sends every
        /// other Id to the base. For example, ActualDepthTiny's Id returns ManufactureDepth, while
        /// Grade's Id reaches base.GetRealPropertyValue. Depth, width and flange depth are matched
        /// by their Tiny predefined Ids.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var mat = MaterialCollection.OfType<UDMIShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            // Stays null for an unknown key; the base lookup is then never called.
            float? res = null;
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    res = mat.ManufactureDepth;
                }
                else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    res = mat.ManufactureWidth;
                }
                else if (propertyId == PredefinedPropertyType.FlangeDepthTiny.PropertyTypeID)
                {
                    res = mat.FlangeDepth;
                }
                else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                {
                    res = mat.MassPerLength;
                }
                else if (propertyId == PredefinedPropertyType.WebThickness.PropertyTypeID)
                {
                    res = mat.WebThickness;
                }
                else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                {
                    res = mat.MaxLength;
                }
                else
                {
                    res = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
                }
            }

            return res;
        }

        /// <summary>
        /// Condition, Grade, Size and Treatment are read from any I-shape handle. Series exists
        /// only on EWP handles, so a Series request for an ND handle goes to the base lookup. An
        /// unknown key gives null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var mat = MaterialCollection.OfType<UDMIShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            string res = null;
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                {
                    res = mat.Condition;
                }
                else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                {
                    res = mat.Grade;
                }
                else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                {
                    res = mat.Size;
                }
                else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                {
                    res = mat.Treatment;
                }
                else
                {
                    var udmEWP = mat as UDMIShapeEWPHandle;
                    if (udmEWP != null && propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                        res = udmEWP.Series;
                    else
                        res = base.GetTextPropertyValue(propertyId, matKey, dataHandle);
                }
            }

            return res;
        }

        /// <summary>
        /// This and each Create method below cast the handle to UDMIShapeHandle and wrap it in the
        /// matching nested row class. That class converts its cells straight away from the cached
        /// property types.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem(this, (UDMIShapeHandle)materialHandle, inInventory, color);
        }

        /// <summary>
        /// Cost rows can later produce aggregate copies through CostItem.MakeAggregate, which reuse
        /// this row's cells.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem(this, (UDMIShapeHandle)materialHandle, costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem(this, (UDMIShapeHandle)materialHandle, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem(this, (UDMIShapeHandle)materialHandle, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem(this, (UDMIShapeHandle)materialHandle, aggregate, inInventory);
        }

        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            return new MaterialUserItem(this, (UDMIShapeHandle)userMaterialHandle);
        }

        /// <summary>
        /// Shared by every row class. It converts the handle's six real measurements and its grade
        /// into cells once, at construction, so later changes to those values on the handle do not
        /// appear in existing rows. Treatment and DesignUsage are instead read from the handle on
        /// every access.
        /// </summary>
        private sealed class PropertiesHolder
        {
            private readonly UDMIShapeHandle _materialHandle;

            private readonly RealCell _width;
            private readonly RealCell _depth;
            private readonly RealCell _flangeDepth;
            private readonly RealCell _webThickness;
            private readonly GradeCell _grade;
            private readonly RealCell _massPerLength;
            private readonly RealCell _maxLength;

            internal RealCell Width => _width;

            internal RealCell Depth => _depth;

            internal RealCell FlangeDepth => _flangeDepth;

            internal RealCell WebThickness => _webThickness;

            internal GradeCell Grade => _grade;

            internal string Treatment => _materialHandle.Treatment;

            internal RealCell MassPerLength => _massPerLength;

            internal string DesignUsage => _materialHandle.DesignUsageString;

            internal RealCell MaxLength => _maxLength;

            /// <summary>
            /// Reads the category's cached property types, which BuildRealPropertyTypes must have
            /// filled. Each Convert turns the raw handle value into a cell of that property type.
            /// </summary>
            internal PropertiesHolder(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle)
            {
                _materialHandle = materialHandle;
                _width = matCat._typeActualWidth.Convert(materialHandle.ManufactureWidth);
                _depth = matCat._typeActualDepth.Convert(materialHandle.ManufactureDepth);
                _flangeDepth = matCat._typeFlangeDepth.Convert(materialHandle.FlangeDepth);
                _webThickness = matCat._typeWebThickness.Convert(materialHandle.WebThickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                _grade = new GradeCell(materialHandle.Grade);

                _maxLength = matCat._typeMaxLength.Convert(materialHandle.MaxLength);
            }
        }

        /// <summary>
        /// Display row; each override forwards to the shared PropertiesHolder.
        /// </summary>
        private sealed class MaterialDisplayItem : UserDefinedDisplayItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public MaterialDisplayItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }
        }

        /// <summary>
        /// Inventory row. Besides the shared cells, it fixes the region cell once, from
        /// GetDesignValueRegion, at construction.
        /// </summary>
        private sealed class InventoryItem : UserDefinedColorInventoryItem
        {
            private readonly PropertiesHolder _props;
            private readonly RegionCell _regionUsage;

            public override RegionCell RegionUsage => _regionUsage;
            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public InventoryItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
                // The region is computed here once; it is not recomputed if the material's design
                // values change afterwards.
                _regionUsage = matCat.GetDesignValueRegion(materialHandle);
            }
        }

        /// <summary>
        /// Cost row. MakeAggregate can create aggregate rows from it that reuse its converted
        /// cells.
        /// </summary>
        private sealed class CostItem : UserDefinedCostItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public CostItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base((UserDefinedMaterialHandle)materialHandle, costInfo, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            /// <summary>
            /// Aggregate copy: passes the parent's user-defined material to the base and shares the
            /// parent's PropertiesHolder instead of converting again, so the parent and the copy
            /// show the same cell objects.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException when the aggregate's MaterialId differs from this
            /// row's. On a match, the copy is built from this row.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part-code row, built the same way as CostItem, including its aggregate path.
        /// </summary>
        private sealed class PartCodeItem : UserDefinedPartCodeItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public PartCodeItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base((UserDefinedMaterialHandle)materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            /// <summary>
            /// Shares the parent's cells and passes parentItem.Material to the base.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// Same guard as in CostItem: an aggregate for a different material throws before any
            /// row is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application row tied to the application category node passed to CreateApplication.
        /// </summary>
        private sealed class ApplicationItem : UserDefinedApplicationItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public ApplicationItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }
        }

        /// <summary>
        /// Aggregate row. Unlike the MakeAggregate copies, it converts its own cells from the
        /// handle.
        /// </summary>
        private sealed class AggregateItem : UserDefinedAggregateItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public AggregateItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }
        }

        /// <summary>
        /// User material row; CreateMaterialItem casts the user material handle to UDMIShapeHandle
        /// before it arrives here.
        /// </summary>
        private sealed class MaterialUserItem : UserDefinedMaterialItem
        {
            private readonly PropertiesHolder _props;

            public override RealCell Width => _props.Width;
            public override RealCell Depth => _props.Depth;
            public override RealCell FlangeDepth => _props.FlangeDepth;
            public override RealCell WebThickness => _props.WebThickness;
            public override GradeCell Grade => _props.Grade;
            public override string Treatment => _props.Treatment;
            public override RealCell MassPerLength => _props.MassPerLength;
            public override string DesignUsage => _props.DesignUsage;
            public override RealCell MaxLength => _props.MaxLength;

            public MaterialUserItem(UDMIShapeCategoryHandle matCat, UDMIShapeHandle materialHandle)
                : base(materialHandle)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }
        }
    }
}
