/*
 * Supplies the category-level behaviour for user-defined T-shape materials. It creates material
 * handles, caches six real-valued property types and answers property lookups by id. It also
 * builds the display, inventory, cost, part-code, application, aggregate and user-material items
 * shown for each material. BuildRealPropertyTypes fills the cached property-type fields from a
 * lookup and ClearRealPropertyCache resets them to null; every item factory builds a
 * PropertiesHolder that calls Convert on those fields, so the cache must be built before any item
 * is created. Each nested item class forwards its getters to one PropertiesHolder, which converts
 * the handle's numeric values once when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Manages access to T-shape materials.
    /// </summary>
    public sealed class UDMTShapeCategoryHandle
        : UserDefinedMaterialCategoryHandle
    {
        /// <summary>
        /// Describes a PropertyType for width
        /// </summary>
        private ActualWidthPropertyType _typeActualWidth;

        /// <summary>
        /// Describes a PropertyType for depth
        /// </summary>
        private ActualDepthPropertyType _typeActualDepth;

        /// <summary>
        /// Describes a PropertyType for Flange Depth
        /// </summary>
        private FlangeDepthPropertyType _typeFlangeDepth;

        /// <summary>
        /// Describes a PropertyType for WebThickness
        /// </summary>
        private WebThicknessPropertyType _typeWebThickness;

        /// <summary>
        /// Describes a PropertyType for MassPerLength
        /// </summary>
        private MassPerLengthPropertyType _typeMassPerLength;

        /// <summary>
        /// Describes a PropertyType for MaxLength
        /// </summary>
        private MaxLengthPropertyType _typeMaxLength;


        #region PropertiesHolder class

        /// <summary>
        /// Holds the cells shared by every nested item class, so each item type exposes the same
        /// values without repeating the conversion code. The real and grade cells are computed once
        /// in the constructor and do not follow later edits to the material handle; only Treatment
        /// is read from the handle on each access.
        /// </summary>
        private sealed class PropertiesHolder
        {
            /// <summary>
            /// Kept so Treatment can be read live; every other value is copied into a cell in the
            /// constructor.
            /// </summary>
            private readonly UDMTShapeHandle _materialHandle;
            private readonly RealCell _width;
            private readonly RealCell _depth;
            private readonly RealCell _flangeDepth;
            private readonly RealCell _webThickness;
            private readonly GradeCell _grade;
            private readonly RealCell _massPerLength;
            private readonly RealCell _maxLength;

            /// <summary>
            /// Requires matCat's property-type fields to have been built by BuildRealPropertyTypes:
            /// each Convert call is made on one of those fields, so if ClearRealPropertyCache has
            /// set one to null the call throws NullReferenceException and no holder is created.
            /// </summary>
            internal PropertiesHolder(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle)
            {
                _materialHandle = materialHandle;
                // Width and depth come from the handle's manufacture values and are converted
                // through the category's cached width and depth property types, so their form
                // follows whatever definitions the lookup supplied.
                _width = matCat._typeActualWidth.Convert(materialHandle.ManufactureWidth);
                _depth = matCat._typeActualDepth.Convert(materialHandle.ManufactureDepth);
                _flangeDepth = matCat._typeFlangeDepth.Convert(materialHandle.FlangeDepth);
                _webThickness = matCat._typeWebThickness.Convert(materialHandle.WebThickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                // Grade is wrapped directly in a GradeCell with no property-type conversion,
                // unlike the real values around it.
                _grade = new GradeCell(materialHandle.Grade);
                _maxLength = matCat._typeMaxLength.Convert(materialHandle.MaxLength);
            }

            internal RealCell Width
            {
                get { return _width; }
            }


            internal RealCell Depth
            {
                get { return _depth; }
            }

            internal RealCell FlangeDepth
            {
                get { return _flangeDepth; }
            }

            internal RealCell WebThickness
            {
                get { return _webThickness; }
            }

            internal GradeCell Grade
            {
                get { return _grade; }
            }

            /// <summary>
            /// Read through the handle on every get rather than cached, so a changed treatment also
            /// shows in items created earlier.
            /// </summary>
            internal string Treatment
            {
                get { return _materialHandle.Treatment; }
            }

            internal RealCell MassPerLength
            {
                get { return _massPerLength; }
            } 

            internal RealCell MaxLength
            {
                get { return _maxLength; }
            }

        }

        #endregion

        #region MaterialDisplayItem class

        /// <summary>
        /// Display row for one material; useOriginalName is handed to the base, and all shape
        /// values come from a PropertiesHolder built when the row is created.
        /// </summary>
        private sealed class MaterialDisplayItem : UserDefinedDisplayItem
        {
            private readonly PropertiesHolder _props;

            public MaterialDisplayItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                // Converted once here; later changes to the handle's numeric values are not
                // reflected in this row.
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }
            public override RealCell Depth
            {
                get { return _props.Depth; }
            }
            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }
            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }
            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }
            public override string Treatment
            {
                get { return _props.Treatment; }
            }
            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            } 
            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

        }

        #endregion

        #region InventoryItem class

        /// <summary>
        /// Inventory row: the in-inventory flag and color go to the base, and the shape values come
        /// from a new PropertiesHolder.
        /// </summary>
        private sealed class InventoryItem : UserDefinedColorInventoryItem
        {
            private readonly PropertiesHolder _props;

            public InventoryItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, 
                                            bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
        }

        #endregion

        #region CostItem class

        /// <summary>
        /// Cost row for one material, either for the material itself or, through MakeAggregate, for
        /// an aggregate product of that material.
        /// </summary>
        private sealed class CostItem : UserDefinedCostItem
        {
            private readonly PropertiesHolder _props;

            public CostItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                // Direct rows convert from the material handle; only aggregate rows made by
                // MakeAggregate share a parent's holder.
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            /// <summary>
            /// Aggregate variant: reuses the parent's PropertiesHolder instance, so the aggregate
            /// row shows the same converted cells as its parent and no second conversion happens.
            /// The base receives the aggregate handle together with the parent's user-defined
            /// material.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
            {
                _props = parentItem._props;
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            /// <summary>
            /// Builds an aggregate cost row from this row. The aggregate must belong to the same
            /// material: if aggregateHandle.MaterialId differs from this row's MaterialId an
            /// ArgumentOutOfRangeException naming aggregateHandle is thrown and nothing is created;
            /// on a match the private constructor shares this row's properties.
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

        #endregion

        #region PartCodeItem class

        /// <summary>
        /// Part-code row; like CostItem it can produce aggregate rows through MakeAggregate that
        /// share its PropertiesHolder.
        /// </summary>
        private sealed class PartCodeItem : UserDefinedPartCodeItem
        {
            private readonly PropertiesHolder _props;

            public PartCodeItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            /// <summary>
            /// Shares parentItem._props and passes parentItem.Material with the aggregate handle to
            /// the base, so the property values match the parent row.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }

            /// <summary>
            /// Same material-id guard as the cost variant: a mismatch throws
            /// ArgumentOutOfRangeException, otherwise a new row sharing this row's properties is
            /// returned.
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

        #endregion

        #region ApplicationItem class

        /// <summary>
        /// Row linking a material to an application category node; shape values come from its own
        /// PropertiesHolder.
        /// </summary>
        private sealed class ApplicationItem
            : UserDefinedApplicationItem
        {
            private readonly PropertiesHolder _props;

            public ApplicationItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
        }

        #endregion

        #region AggregateItem class

        /// <summary>
        /// Row for a material within an aggregate product, with an in-inventory flag. Unlike the
        /// aggregate variants of CostItem and PartCodeItem, it builds its own PropertiesHolder from
        /// the material handle rather than sharing one, and it makes no material-id comparison.
        /// </summary>
        private sealed class AggregateItem : UserDefinedAggregateItem
        {
            private readonly PropertiesHolder _props;

            public AggregateItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
        }

        #endregion

        #region MaterialItem class

        /// <summary>
        /// Item for a user material; the factory below passes in a UserMaterialHandle cast to
        /// UDMTShapeHandle.
        /// </summary>
        private sealed class MaterialUserItem
            : UserDefinedMaterialItem
        {
            private readonly PropertiesHolder _props;

            public MaterialUserItem(UDMTShapeCategoryHandle matCat, UDMTShapeHandle materialHandle)
                : base(materialHandle)
            {
                _props = new PropertiesHolder(matCat, materialHandle);
            }

            public override RealCell Width
            {
                get { return _props.Width; }
            }

            public override RealCell Depth
            {
                get { return _props.Depth; }
            }

            public override RealCell FlangeDepth
            {
                get { return _props.FlangeDepth; }
            }

            public override RealCell WebThickness
            {
                get { return _props.WebThickness; }
            }

            public override GradeCell Grade
            {
                get { return _props.Grade; }
            }

            public override string Treatment
            {
                get { return _props.Treatment; }
            }

            public override RealCell MassPerLength
            {
                get { return _props.MassPerLength; }
            }

            public override RealCell MaxLength
            {
                get { return _props.MaxLength; }
            }
        }

        #endregion


        /// <summary>
        /// Gets a flag indicating whether this category is 
        /// predefined and cannot be modified by the user.
        /// </summary>
        public override bool IsPredefined
        {
            // True only for the category whose Id equals the built-in T-shape type id; a category
            // created with any other Guid through the id-based constructor reports false.
            get { return Id == MaterialCategoryKey.UDMTShapeTypeId; }
        }

        /// <summary>
        /// Gets the shape of the materials in this category.
        /// </summary>
        public override ShapeItem ShapeItem
        {
            // Fixed for the category: every material in it is treated as a T-shape.
            get { return LormeNix.Materials.ModelAccess.ShapeItem.TShape; }
        }

        /// <summary>
        /// Gets a flag indicating whether the category
        /// requires a color of materials.
        /// </summary>
        public override bool ShowColorColumn
        {
            // Returns true no matter which materials the category holds.
            get { return true; }
        }

        /// <summary>
        /// Gets the sequence of supported material types.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            // Iterator yielding exactly one type, the same T-shape handle type that CreateHandle
            // checks for.
            get { yield return UDMTShapeHandle.Type; }
        }

        /// <summary>
        /// Gets an enumeration of materials in this category.
        /// </summary>
        public IEnumerable<UDMTShapeHandle> Materials
        {
            // Cast is deferred and throws InvalidCastException during enumeration if the
            // collection holds any element that is not a UDMTShapeHandle; the value lookups below
            // use OfType instead, which skips such elements.
            get { return this.MaterialCollection.Cast<UDMTShapeHandle>(); }
        }

        /// <summary>
        /// Create from UDModel category.
        /// </summary>
        public UDMTShapeCategoryHandle(IUDMTShapeCategoryProvider materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Create new category handle.
        /// </summary>
        public UDMTShapeCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
            : base(id, idApplicationMaterialCategoryList)
        {
        }

        /// <summary>
        /// Create from MaterialCategory.
        /// </summary>
        public UDMTShapeCategoryHandle(MaterialCategory matCat)
            : base(matCat)
        {
        }


        /// <summary>
        /// Create a handle for an material
        /// </summary>
        /// <param name="materialProvider">The provider for the material to create the handle for</param>
        /// <returns>The handle</returns>
        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            // Providers whose material type is not the T-shape type are rejected before the cast
            // below. The provider is then cast to IUDMTShapeProvider, which throws
            // InvalidCastException if a provider reports the right type but does not implement
            // that interface.
            if (materialProvider.Material.MaterialType != UDMTShapeHandle.Type)
            {
                throw new ArgumentOutOfRangeException(String.Format("Unknown UDM T-Shape material of {0}", materialProvider.Material.MaterialType));
            }

            return new UDMTShapeHandle((IUDMTShapeProvider)materialProvider);
        }

        /// <summary>
        /// Create a new material of a given material type
        /// </summary>
        /// <param name="materialType">The type of material to create</param>
        /// <returns>Materialhandle to the new material</returns>
        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            // The new key pairs this category's Id with a freshly generated Guid, so each call
            // yields a distinct material identity within the category.
            return new UDMTShapeHandle(new MaterialKey(this.Id, Guid.NewGuid()));
        }

        /// <summary>
        /// Allow derived to clear property cache.
        /// </summary>
        protected override void ClearRealPropertyCache()
        {
            // With all six fields null, PropertiesHolder construction, and with it every item
            // factory, fails until BuildRealPropertyTypes runs again; the display and edit lists
            // also contain null entries in the meantime.
            _typeActualWidth = null;
            _typeActualDepth = null;
            _typeFlangeDepth = null;
            _typeWebThickness = null;
            _typeMassPerLength = null;
            _typeMaxLength = null;
        }

        /// <summary>
        /// Allow derived to build real property cache.
        /// </summary>
        protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
        {
            // Each field is built by CreateRealProperty from the lookup, its own type id and a
            // predefined property type. Width, depth and flange depth are paired with the Small
            // predefined variants; the other three are paired with the same-named predefined
            // types.
            _typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
            _typeActualDepth = CreateRealProperty<ActualDepthPropertyType>(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthSmall);
            _typeFlangeDepth = CreateRealProperty<FlangeDepthPropertyType>(lookup, FlangeDepthPropertyType.Id, PredefinedPropertyType.FlangeDepthSmall);
            _typeWebThickness = CreateRealProperty<WebThicknessPropertyType>(lookup, WebThicknessPropertyType.Id, PredefinedPropertyType.WebThickness);
            _typeMassPerLength = CreateRealProperty<MassPerLengthPropertyType>(lookup, MassPerLengthPropertyType.Id, PredefinedPropertyType.MassPerLength);
            _typeMaxLength = CreateRealProperty<MaxLengthPropertyType>(lookup, MaxLengthPropertyType.Id, PredefinedPropertyType.MaxLength);
        }

        /// <summary>
        /// Gets an ordered sequence of MaterialPropertyTypes for this category for display.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            // Order here is the column order: the four dimensions, then grade and treatment from
            // the predefined types, then mass per length and max length. The cached fields are
            // read at call time, so a call before BuildRealPropertyTypes yields null entries.
            return new MaterialPropertyType[]
            {
                _typeActualWidth,
                _typeActualDepth,
                _typeFlangeDepth,
                _typeWebThickness,
                PredefinedPropertyType.Grade,
                PredefinedPropertyType.Treatment, 
                _typeMassPerLength,
                _typeMaxLength
            };
        }

        /// <summary>
        /// Gets an ordered sequence of (python) PropertyAccessors for this category.
        /// </summary>
        protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            // Six accessors, each pairing a property type with a lambda that reads one value from
            // the handle. Every lambda casts its argument to UDMTShapeHandle, so it throws
            // InvalidCastException for any other handle. Width and depth use the Tiny predefined
            // types, while mass per length uses the cached category field.
            return new PropertyAccessor[]
            {
                new RealAccessor(PredefinedPropertyType.ActualWidthTiny, m => ((UDMTShapeHandle)m).ManufactureWidth),
                new RealAccessor(PredefinedPropertyType.ActualDepthTiny, m => ((UDMTShapeHandle)m).ManufactureDepth),
                new RealAccessor(_typeMassPerLength, m => ((UDMTShapeHandle)m).MassPerLength),
                new StringAccessor(PredefinedPropertyType.Grade, m => ((UDMTShapeHandle)m).Grade),
                new StringAccessor(PredefinedPropertyType.Treatment, m => ((UDMTShapeHandle)m).Treatment),
                new RealAccessor(PredefinedPropertyType.MaxLength, m => ((UDMTShapeHandle)m).MaxLength)
            };
        }

        /// <summary>
        /// Gets an ordered sequence of MaterialPropertyTypes for this category for edit.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            // Same eight entries in the same order as the display list, so edit and display
            // columns line up; changing one list without the other would make them differ.
            return new MaterialPropertyType[]
            {
                _typeActualWidth,
                _typeActualDepth,
                _typeFlangeDepth,
                _typeWebThickness,
                PredefinedPropertyType.Grade,
                PredefinedPropertyType.Treatment, 
                _typeMassPerLength,
                _typeMaxLength
            };
        }


        /// <summary>
        ///     Create a new MaterialDimension for a given material.
        /// </summary>
        /// <param name="materialHandle">
        /// The material to create the dimension for.
        /// </param>
        /// <param name="data">
        /// The data associated with the application.
        /// </param>
        /// <returns>
        /// Returns a <see cref="MaterialDimension"/> Object.
        /// </returns>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            // The cast throws InvalidCastException if a handle from another category is passed.
            var building = (UDMTShapeHandle)materialHandle;

            // Depth is passed before width: for ManufactureDepth 6 and ManufactureWidth 4,
            // CreateSimple receives (6, 4). Flange depth and web thickness play no part in the
            // dimension.
            return MaterialDimension.CreateSimple(materialHandle, building.ManufactureDepth, building.ManufactureWidth);
        }
        
        /// <summary>
        /// Create new material display for this category.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
           // Casts to UDMTShapeHandle and builds a new PropertiesHolder, so the cached property
           // types must already be built when this is called.
           return new MaterialDisplayItem(this, (UDMTShapeHandle)materialHandle, useOriginalName);
        }

        /// <summary>
        /// Gets the unit base group for the material category
        /// </summary>
        /// <returns>A <see cref="UnitBaseGroup" /> unit base group</returns>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Constant for the category, independent of any material or data handle.
            return UnitBaseGroup.VolumeLengthPiece;
        }

        /// <summary>
        /// Gets an enumerated value for a given property and material.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            Enum propValue = null;
            // Linear search by key over the T-shape handles in this category; OfType skips entries
            // of other types instead of throwing.
            var material = MaterialCollection.OfType<UDMTShapeHandle>()
                                             .FirstOrDefault(m => m.Key.Equals(matKey));

            // The material found is used only as an existence check. For a known key the base
            // class answers; for an unknown key the result stays null without consulting the base.
            if (material != null)
            {
                propValue = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
            }

            return propValue;
        }

        /// <summary>
        /// Gets a real value for a given property and material.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            float? propValue = null;
            // Same keyed search as the enum lookup; a miss leaves the result null.
            var material = MaterialCollection.OfType<UDMTShapeHandle>()
                                             .FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                // Ids are tested in order and the first match wins. Example: the id of
                // PredefinedPropertyType.MassPerLength returns material.MassPerLength directly,
                // while an id matching none of the six reaches base.GetRealPropertyValue.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    propValue = material.ManufactureDepth;
                }
                else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    propValue = material.ManufactureWidth;
                }
                else if (propertyId == PredefinedPropertyType.FlangeDepthTiny.PropertyTypeID)
                {
                    propValue = material.FlangeDepth;
                }
                else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                {
                    propValue = material.MassPerLength;
                }
                else if (propertyId == PredefinedPropertyType.WebThickness.PropertyTypeID)
                {
                    propValue = material.WebThickness;
                }
                else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                {
                    propValue = material.MaxLength;
                }
                else
                {
                    // Reached only for a material found in this category, so the base is never
                    // asked about keys outside it.
                    propValue = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
                }
            }
            // Null when the key matches no T-shape handle in this category, or when the chosen
            // source yields null.
            return propValue;
        }

        /// <summary>
        /// Gets a text value for a given property and material.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            string propValue = null;
            // Same keyed search as the other lookups; OfType ignores handles of other types.
            var material = MaterialCollection.OfType<UDMTShapeHandle>()
                                             .FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                // Condition, grade, size and treatment are answered from the handle, and other ids
                // fall through to the base. Only Grade and Treatment also appear in the display
                // and edit lists.
                if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                {
                    propValue = material.Condition;
                }
                else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                {
                    propValue = material.Grade;
                }
                else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                {
                    propValue = material.Size;
                }
                else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                {
                    propValue = material.Treatment;
                }
                else
                {
                    propValue = base.GetTextPropertyValue(propertyId, matKey, dataHandle);
                }
            }
            // Null for an unknown key, as with the enum and real lookups.
            return propValue;
        }

        /// <summary>
        /// Create new inventory item for this category.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // Each factory casts the handle to UDMTShapeHandle, which throws InvalidCastException
            // for other handle types. It then builds a new PropertiesHolder, so values are
            // converted with the property types cached at the moment of the call.
            return new InventoryItem(this, (UDMTShapeHandle)materialHandle, inInventory, color);
        }

        /// <summary>
        /// Create new cost item for this category.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Cost rows made here are the parents from which MakeAggregate derives aggregate rows
            // that share their properties.
            return new CostItem(this, (UDMTShapeHandle)materialHandle, costInfo, tooltip);
        }

        /// <summary>
        /// Create new part code item for this category.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Part-code rows made here can later produce aggregate rows through MakeAggregate,
            // subject to the material-id check.
            return new PartCodeItem(this, (UDMTShapeHandle)materialHandle, partCodeValue, tooltip);
        }

        /// <summary>
        /// Create new application item for this category.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Same cast and conversion rules as CreateItem; the application category node is
            // handed to the base.
            return new ApplicationItem(this, (UDMTShapeHandle)materialHandle, appCat);
        }

        /// <summary>
        /// Create new aggregate item for this category.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Builds its own PropertiesHolder rather than sharing one with a cost or part-code
            // row.
            return new AggregateItem(this, (UDMTShapeHandle)materialHandle, aggregate, inInventory);
        }

        /// <summary>
        /// Create new material item for this category.
        /// </summary>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            // The user material handle must itself be a UDMTShapeHandle for the cast to succeed.
            return new MaterialUserItem(this, (UDMTShapeHandle)userMaterialHandle);
        }

    }
}
