/*
 * Presents user-defined C-shape materials as one material category, building their handles and the
 * rows used in display, inventory, cost, part-code, application, aggregate and user-material
 * grids. The category first caches six real property types from a lookup. These cached types
 * convert each material's raw numbers into cells, and they also make up the display and edit
 * column lists. Each grid row builds its cells through a shared holder when the row is created.
 * The property-value methods find a material by key in the category's collection and read the
 * C-shape values straight from its handle, handing any other property id to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Category handle whose materials are all UDMCShapeHandle instances; nearly every override
	/// casts its material argument to that type, so a handle of any other type fails with an
	/// InvalidCastException.
	/// </summary>
	public sealed class UDMCShapeCategoryHandle : UserDefinedMaterialCategoryHandle
    {
		/// <summary>
		/// Cached real property types filled by BuildRealPropertyTypes and reset to null by
		/// ClearRealPropertyCache; PropertiesHolder and the display and edit column lists read
		/// them.
		/// </summary>
		private ActualWidthPropertyType _typeActualWidth;
        private ActualDepthPropertyType _typeActualDepth;
        private FlangeDepthPropertyType _typeFlangeDepth;
        private WebThicknessPropertyType _typeWebThickness;
        private MassPerLengthPropertyType _typeMassPerLength;
        private MaxLengthPropertyType _typeMaxLength;

        #region Override

        /// <summary>
        ///		Returns true if the category is predefined
        /// </summary>
        public override bool IsPredefined
        {
            // Only the category whose Id equals the fixed C-shape key counts as predefined; every
            // other instance of this class is user-made.
            get { return Id == MaterialCategoryKey.UDMCShapeTypeId; }
        }

        /// <summary>
        ///		Returns the list of MaterialType covered by this category
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            // Yields a single element, so this category covers exactly one material type.
            get { yield return UDMCShapeHandle.Type; }
        }

        public override ShapeItem ShapeItem
        {
            get { return ShapeItem.CShape; }
        }

        public override bool ShowColorColumn
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        ///		Returns the materials of this category
        /// </summary>
        public IEnumerable<UDMCShapeHandle> Materials
        {
            // Cast rather than OfType, so enumerating throws if the collection holds a handle that
            // is not a UDMCShapeHandle.
            get { return MaterialCollection.Cast<UDMCShapeHandle>(); }
        }

        #region Constructor

        /// <summary>
        /// Constructor used by App
        /// </summary>
        /// <param name="materialCategoryProvider"></param>
        public UDMCShapeCategoryHandle(IUDMCShapeCategoryProvider materialCategoryProvider) : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Constructor used by DataHandle
        /// </summary>
        /// <param name="id"></param>
        /// <param name="idApplicationMaterialCategoryList"></param>
        public UDMCShapeCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList) : base(id, idApplicationMaterialCategoryList)
        {
        }

        /// <summary>
        /// Constructor used for dummy category
        /// </summary>
        /// <param name="matCat"></param>
        public UDMCShapeCategoryHandle(MaterialCategory matCat) : base(matCat)
        {
        }

        #endregion

        #region Method

        /// <summary>
        ///		Creates a material handle for the specific material provider and type
        /// </summary>
        /// <param name="materialProvider"></param>
        /// <returns></returns>
        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            // Guards the cast below: a provider whose material reports any other type is rejected
            // with an ArgumentOutOfRangeException whose message carries the offending type.
            if (materialProvider.Material.MaterialType != UDMCShapeHandle.Type)
                throw new ArgumentOutOfRangeException(string.Format("Unknown UDM C-Shape material of {0}", materialProvider.Material.MaterialType));

            // The provider must also implement IUDMCShapeProvider; a provider that passed the type
            // check but not this interface throws InvalidCastException here.
            return new UDMCShapeHandle((IUDMCShapeProvider) materialProvider);
        }

        /// <summary>
        ///		Creates a material handle for the specific material provider and type
        /// </summary>
        /// <param name="materialType"></param>
        /// <returns></returns>
        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            // Always builds a C-shape handle whatever type is passed, keyed by this category's Id
            // and a freshly generated Guid, so two calls never share a key.
            return new UDMCShapeHandle(new MaterialKey(Id, Guid.NewGuid()));
        }

        #endregion

        #region Virtual methods

        /// <summary>
        /// Drops all six cached types; until BuildRealPropertyTypes runs again, rows built through
        /// PropertiesHolder and the column lists see null types.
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
        /// Each type is built from the lookup, keyed by the type's own Id, together with a
        /// predefined property type. Width, depth and flange depth pair with the Small variants,
        /// while web thickness, mass and max length use the plain predefined types.
        /// </summary>
        protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
        {
	        _typeActualWidth = CreateRealProperty(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
			_typeActualDepth = CreateRealProperty(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthSmall);
			_typeFlangeDepth = CreateRealProperty(lookup,FlangeDepthPropertyType.Id, PredefinedPropertyType.FlangeDepthSmall);
			_typeWebThickness = CreateRealProperty(lookup, WebThicknessPropertyType.Id, PredefinedPropertyType.WebThickness);
			_typeMassPerLength = CreateRealProperty(lookup, MassPerLengthPropertyType.Id, PredefinedPropertyType.MassPerLength);
			_typeMaxLength = CreateRealProperty(lookup, MaxLengthPropertyType.Id, PredefinedPropertyType.MaxLength);
        }

        /// <summary>
        /// Column order for display is width, depth, flange depth, web thickness, grade, treatment,
        /// mass per length, then max length. Grade and treatment come from the predefined types
        /// rather than the cache.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            MaterialPropertyType[] properties = {
																_typeActualWidth,
																_typeActualDepth,
																_typeFlangeDepth,
																_typeWebThickness,
																PredefinedPropertyType.Grade,
																PredefinedPropertyType.Treatment,
																_typeMassPerLength,
                                                                _typeMaxLength,
													};
            return properties;
        }

        /// <summary>
        /// Only six accessors are returned: width, depth, mass, grade, treatment and max length.
        /// Width and depth are keyed by the Tiny predefined types, while mass uses the cached type,
        /// so this method gives a null mass key if it runs before the cache is built.
        /// </summary>
        protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            // Each delegate casts its argument, so it works only for C-shape handles. Width and
            // depth read the manufacture values, the same ones GetRealPropertyValue returns.
            RealAccessor.ValueDelegate width = m => ((UDMCShapeHandle) m).ManufactureWidth;
            RealAccessor.ValueDelegate depth = m => ((UDMCShapeHandle) m).ManufactureDepth;
            RealAccessor.ValueDelegate maxLength = m => ((UDMCShapeHandle)m).MaxLength;
            RealAccessor.ValueDelegate mass = m => ((UDMCShapeHandle)m).MassPerLength;
            StringAccessor.ValueDelegate grade = m => ((UDMCShapeHandle)m).Grade;
            StringAccessor.ValueDelegate treatment = m => ((UDMCShapeHandle)m).Treatment;
            // The order here does not follow the display order: mass comes before grade and
            // treatment, and max length comes last.
            PropertyAccessor[] accessors = new PropertyAccessor[] { 
                                                new RealAccessor(PredefinedPropertyType.ActualWidthTiny, width),
												new RealAccessor(PredefinedPropertyType.ActualDepthTiny, depth),
                                                new RealAccessor(_typeMassPerLength, mass),
												new StringAccessor(PredefinedPropertyType.Grade, grade),
												new StringAccessor(PredefinedPropertyType.Treatment, treatment),
                                                new RealAccessor(PredefinedPropertyType.MaxLength, maxLength),
                                            };
            return accessors;
        }

        /// <summary>
        /// Edit columns match the display list in the same eight-entry order; keep the two lists in
        /// step when adding a property.
        /// </summary>
        protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            return new MaterialPropertyType[] {  
                                                    _typeActualWidth,
                                                    _typeActualDepth,
                                                    _typeFlangeDepth,
                                                    _typeWebThickness,
													PredefinedPropertyType.Grade,
													PredefinedPropertyType.Treatment,
                                                    _typeMassPerLength,
                                                    _typeMaxLength,
                                                };
        }

        /// <summary>
        ///     Creates a material dimension object
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            // The cast throws for non-C-shape handles before any dimension is built.
            UDMCShapeHandle matHandle = (UDMCShapeHandle) materialHandle;
            // Depth is passed before width. For a handle with depth 6 and width 2, the call is
            // CreateSimple(handle, 6, 2).
            return MaterialDimension.CreateSimple(materialHandle, matHandle.ManufactureDepth, matHandle.ManufactureWidth);
        }

        /// <summary>
        /// Creates a MaterialDisplayHandle
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="useOriginalName"></param>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The row gets its own PropertiesHolder, so its cells are computed from the handle's
            // values at this moment.
            return new MaterialDisplayItem(this, (UDMCShapeHandle) materialHandle, useOriginalName);
        }

        /// <summary>
        /// Returns UnitBaseGroup used to display unit preference
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Unit preferences for this category are shown under the volume/length/piece group.
            return UnitBaseGroup.VolumeLengthPiece;
        }

        #endregion

        #region Property Accessor Methods

        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search of the collection by key on every call. A key that belongs to no
            // C-shape material here yields null and skips the base lookup entirely.
            UDMCShapeHandle mat = MaterialCollection.OfType<UDMCShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            Enum val = null;
            if (mat != null)
            {
                // The found material is used only as an existence check; the enum value itself
                // comes entirely from the base class.
                val = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
            }
            return val;
        }

        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Same key search as the enum lookup; an unknown key returns null without consulting
            // the base class.
            UDMCShapeHandle mat = MaterialCollection.OfType<UDMCShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            float? val = null;
            if (mat != null)
            {
                // Matches against the Tiny predefined ids and returns raw handle values with no
                // unit conversion. For example, a propertyId equal to ActualDepthTiny's id returns
                // mat.ManufactureDepth. Any id not listed falls through to the base class.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                    val = mat.ManufactureDepth;
                else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    val = mat.ManufactureWidth;
                else if (propertyId == PredefinedPropertyType.FlangeDepthTiny.PropertyTypeID)
                    val = mat.FlangeDepth;
                else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                    val = mat.MassPerLength;
                else if (propertyId == PredefinedPropertyType.WebThickness.PropertyTypeID)
                    val = mat.WebThickness;
                else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
                    val = mat.MaxLength;
                else
                    val = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
            }
            return val;
        }

        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // An unknown key returns null; the four text properties below are answered from the
            // handle, and anything else goes to the base class.
            UDMCShapeHandle mat = MaterialCollection.OfType<UDMCShapeHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            string val = null;
            if (mat != null)
            {
                // Condition and Size are served here but have no column in the display or edit
                // lists and no accessor.
                if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                    val = mat.Condition;
                else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                    val = mat.Grade;
                else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                    val = mat.Size;
                else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                    val = mat.Treatment;
                else
                    val = base.GetTextPropertyValue(propertyId, matKey, dataHandle);
            }
            return val;
        }

        #endregion

        #region Cells Methods

        /// <summary>
        ///		Creates an InventoryHandle
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="inInventory"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // Each factory below casts the handle and builds a private row type that computes its
            // own set of cells through PropertiesHolder.
            return new InventoryItem(this, (UDMCShapeHandle) materialHandle, inInventory, color);
        }

        /// <summary>
        /// Creates a MaterialCostItem
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="costInfo"></param>
        /// <param name="tooltip"></param>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Cost rows can later spawn aggregate rows through MakeAggregate, which reuse this
            // row's cells.
            return new CostItem(this, (UDMCShapeHandle) materialHandle, costInfo, tooltip);
        }

        /// <summary>
        /// Creates a MaterialPartCodeItem
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="partCodeValue"></param>
        /// <param name="tooltip"></param>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Part-code rows likewise spawn aggregate rows that share this row's holder.
            return new PartCodeItem(this, (UDMCShapeHandle) materialHandle, partCodeValue, tooltip);
        }

        /// <summary>
        /// Creates a ApplicationItem
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="appCat"></param>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Application rows take the application category node in addition to the material.
            return new ApplicationItem(this, (UDMCShapeHandle) materialHandle, appCat);
        }

        /// <summary>
        /// Creates an AggregateItemHandle
        /// </summary>
        /// <param name="materialHandle"></param>
        /// <param name="data"></param>
        /// <param name="aggregate"></param>
        /// <param name="inInventory"></param>
        /// <returns></returns>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Aggregate rows are built directly from an aggregate product, unlike the
            // MakeAggregate rows, which derive from a cost or part-code row.
            return new AggregateItem(this, (UDMCShapeHandle)materialHandle, aggregate, inInventory);
        }

        /// <summary>
        /// Creates a MaterialUserItem
        /// </summary>
        /// <param name="userMaterialHandle"></param>
        /// <param name="data"></param>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            // The cast is from UserMaterialHandle, so the user material must itself be a
            // UDMCShapeHandle.
            return new MaterialUserItem(this, (UDMCShapeHandle) userMaterialHandle);
        }

        #region Sub-classes

        #region Holder

        /// <summary>
        /// Holds the converted cells shared by every row type below. It reads the category's cached
        /// property types when it is built, so BuildRealPropertyTypes must have run since the last
        /// ClearRealPropertyCache before any row is created.
        /// </summary>
        private sealed class PropertiesHolder
        {
            /// <summary>
            /// Kept only so Treatment can be read live; every other value is fixed when the holder
            /// is built.
            /// </summary>
            private readonly UDMCShapeHandle _materialHandle;
            private readonly RealCell _width;
            private readonly RealCell _depth;
            private readonly RealCell _flangeDepth;
            private readonly RealCell _webThickness;
            private readonly GradeCell _grade;
            private readonly RealCell _massPerLength;
            private readonly RealCell _maxLength;


            /// <summary>
            /// Each getter returns the same cell instance on every call rather than reconverting.
            /// </summary>
            internal RealCell Width => _width;
            internal RealCell Depth => _depth;
            internal RealCell FlangeDepth => _flangeDepth;
            internal RealCell WebThickness => _webThickness;
            internal GradeCell Grade => _grade;
            /// <summary>
            /// Unlike the cells, treatment is read from the handle on each access, so a later
            /// change to the handle's treatment shows up here while the other values do not.
            /// </summary>
            internal string Treatment => _materialHandle.Treatment;
            internal RealCell MassPerLength => _massPerLength;
            internal RealCell MaxLength => _maxLength;

            internal PropertiesHolder(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle)
            {
                _materialHandle = materialHandle;
                // Each cached type converts its matching raw handle value into a display cell;
                // width and depth use the manufacture values.
                _width = matCat._typeActualWidth.Convert(materialHandle.ManufactureWidth);
                _depth = matCat._typeActualDepth.Convert(materialHandle.ManufactureDepth);
                _flangeDepth = matCat._typeFlangeDepth.Convert(materialHandle.FlangeDepth);
                _webThickness = matCat._typeWebThickness.Convert(materialHandle.WebThickness);
                _massPerLength = matCat._typeMassPerLength.Convert(materialHandle.MassPerLength);
                // Grade needs no property type; it is wrapped directly in a GradeCell from the
                // handle's grade string.
                _grade = new GradeCell(materialHandle.Grade);
                _maxLength = matCat._typeMaxLength.Convert(materialHandle.MaxLength);
            }
        }

        #endregion

        #region MaterialDisplayItem

		/// <summary>
		/// Display row whose eight overridden properties all forward to its holder; the other row
		/// types follow the same pattern over different base classes.
		/// </summary>
		private sealed class MaterialDisplayItem : UserDefinedDisplayItem
        {
			/// <summary>
			/// Set once in the constructor after the base constructor has run; the property
			/// overrides assume it is non-null.
			/// </summary>
			private readonly PropertiesHolder _props;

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

            public MaterialDisplayItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, bool useOriginalName) :
                base(materialHandle, useOriginalName)
            {
				// The holder is built after the base constructor returns, so if a base constructor
				// reads these overridden properties it sees a null holder.
				_props = new PropertiesHolder(matCat, materialHandle);
			}
        }

        #endregion

        #region InventoryItem

        /// <summary>
        /// Inventory row that also carries the in-inventory flag and colour, which fits the
        /// category reporting ShowColorColumn as true.
        /// </summary>
        private sealed class InventoryItem : UserDefinedColorInventoryItem
        {
            private readonly PropertiesHolder _props;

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

            public InventoryItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, bool inInventory, string color) :
                base(materialHandle, inInventory, color)
            {
				_props = new PropertiesHolder(matCat, materialHandle);
			}
        }

        #endregion

        #region CostItem

        /// <summary>
        /// Cost row; besides its public constructor, it has a private one used only by
        /// MakeAggregate.
        /// </summary>
        private sealed class CostItem : UserDefinedCostItem
        {
            private readonly PropertiesHolder _props;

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

            public CostItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, ICostInfo costInfo, string tooltip) :
                base(materialHandle, costInfo, tooltip)
            {
				_props = new PropertiesHolder(matCat, materialHandle);
			}

            /// <summary>
            /// Builds an aggregate cost row from a parent row, passing the parent's user-defined
            /// material to the base together with the aggregate.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip) :
                base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
            {
				// Shares the parent's holder instance instead of converting again, so parent and
				// aggregate rows show identical cell objects.
				_props = parentItem._props;
			}

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // The aggregate must belong to the same material as this row; a different
                // MaterialId throws ArgumentOutOfRangeException naming the aggregateHandle
                // parameter.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        #endregion

        #region PartCodeItem

        /// <summary>
        /// Part-code row with the same two-constructor aggregate pattern as CostItem.
        /// </summary>
        private sealed class PartCodeItem : UserDefinedPartCodeItem
        {
            private readonly PropertiesHolder _props;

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

            public PartCodeItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip) :
                base(materialHandle, partCodeValue, tooltip)
            {
				_props = new PropertiesHolder(matCat, materialHandle);
			}

            /// <summary>
            /// Passes the parent's Material, rather than UserDefinedMaterial as in CostItem, to the
            /// base, and reuses the parent's holder.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) :
                base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            {
				_props = parentItem._props;
	        }


            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same rule as the cost row: a mismatched aggregate MaterialId throws before any
                // row is created.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        #endregion

        #region ApplicationItem

        /// <summary>
        /// Application row; it has no aggregate variant.
        /// </summary>
        private sealed class ApplicationItem : UserDefinedApplicationItem
        {
	        private readonly PropertiesHolder _props;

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

            public ApplicationItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, ApplicationCategoryNode appCat) :
                base(materialHandle, appCat)
            {
				_props = new PropertiesHolder(matCat, materialHandle);
	        }
        }

        #endregion

        #region AggregateItem

        /// <summary>
        /// Aggregate row built straight from a material and an aggregate product, with its own
        /// freshly computed holder.
        /// </summary>
        private sealed class AggregateItem : UserDefinedAggregateItem
        {
	        private readonly PropertiesHolder _props;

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

            public AggregateItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle, AggregateProductHandle aggregate, bool inInventory) :
                base(materialHandle, aggregate, inInventory)
            {
				_props = new PropertiesHolder(matCat, materialHandle);
			}
        }

        #endregion

        #region UDMCShapeItem

        /// <summary>
        /// Row for a user material handle; it has the same eight forwarding properties as the other
        /// rows.
        /// </summary>
        private sealed class MaterialUserItem : UserDefinedMaterialItem
        {
	        private readonly PropertiesHolder _props;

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

            public MaterialUserItem(UDMCShapeCategoryHandle matCat, UDMCShapeHandle materialHandle) :
                base(materialHandle)
            {
				// As in the other rows, the holder is created only after the base constructor has
				// run.
				_props = new PropertiesHolder(matCat, materialHandle);
			}
        }

        #endregion

        #endregion

        #endregion
    }
}
