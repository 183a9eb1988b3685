/*
 * Adapts diaphragm assembly materials to the generic material category framework. It declares the
 * one material type the category covers and the eleven properties shown for it, how each property
 * is read, and how filter lists, typed value lookups and row objects are built. Every incoming
 * MaterialHandle is cast to DiaphragmAssemblyHandle, so callers must pass only handles made by
 * this category's CreateHandle. The Create methods resolve the manufacturer name and wrap the
 * handle in a private row class. Each row converts the handle's values once, through a
 * PropertiesHolder, and afterwards only forwards them. Cost and part-code rows can also spawn
 * aggregate rows that reuse the parent's converted values instead of converting again.
 */
namespace LormeNix.Materials.ModelAccess
{
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.MaterialManagement.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;

	/// <summary>
	/// Category handle pairing the DiaphragmAssembly model with DiaphragmAssemblyHandle as its
	/// per-material wrapper. GetDisplayPropertyTypes and GetPropertyAccessors list the same eleven
	/// types in the same sequence, and GetPropertyFilters uses that order with Manufacturer in
	/// front. Adding a property means touching each of those lists, the lookup for its value kind,
	/// PropertiesHolder and all five row classes.
	/// </summary>
	public sealed class DiaphragmAssemblyCategoryHandle : TypedMaterialCategoryHandle<DiaphragmAssembly, DiaphragmAssemblyHandle>
	{
        /// <summary>
        /// Passes the provider to the base class unchanged; this class declares no fields of its
        /// own, so all material state lives in the base.
        /// </summary>
        public DiaphragmAssemblyCategoryHandle(ITypedMaterialCategoryProvider<DiaphragmAssembly> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Yields exactly one material type, so this handle covers only DiaphragmAssembly
        /// materials.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.DiaphragmAssembly;
            }
        }

        /// <summary>
        /// Always false, so no alias column is offered for this category.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps each typed provider in a new DiaphragmAssemblyHandle; these are the handles that
        /// every cast elsewhere in this class expects.
        /// </summary>
        public override DiaphragmAssemblyHandle CreateHandle(ITypedMaterialProvider<DiaphragmAssembly> materialProvider)
        {
            return new DiaphragmAssemblyHandle(materialProvider);
        }

        /// <summary>
        /// Returns the eleven display properties in a fixed order and never reads propertyTypes, so
        /// the result is the same whatever the collection holds. Manufacturer is absent here,
        /// although it appears as a filter and as a text value.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // This order is the order the properties are listed in; keep it aligned with
            // GetPropertyAccessors.
            yield return PredefinedPropertyType.SheathingType;
            yield return PredefinedPropertyType.StructuralSheathing;
            yield return PredefinedPropertyType.SheathingThickness;
            yield return PredefinedPropertyType.NailSize;
            yield return PredefinedPropertyType.JoistWidth;
            yield return PredefinedPropertyType.NailLines;
            yield return PredefinedPropertyType.DiaphragmBoundaryNailing;
            yield return PredefinedPropertyType.OtherBoundaryNailing;
            yield return PredefinedPropertyType.FieldNailMaxJoistSpacing;
            yield return PredefinedPropertyType.Blocked;
            yield return PredefinedPropertyType.MinFastenerPenetration;
        }

        /// <summary>
        /// Builds one accessor per display property, in the same order as GetDisplayPropertyTypes.
        /// The accessor class is chosen by the value's kind: enum, boolean, real or integer. Each
        /// getter casts its argument to DiaphragmAssemblyHandle, so an accessor applied to any
        /// other handle type throws InvalidCastException.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // Enum values are shown as resource text. The key is the prefix followed by the enum
            // value's name from string.Format, so a SheathingType value named X is looked up as
            // SheetProductTypeEnum_X.
            yield return new EnumAccessor(PredefinedPropertyType.SheathingType, m => Resource.ResourceManager.GetString(string.Format("SheetProductTypeEnum_{0}", ((DiaphragmAssemblyHandle)m).SheathingType)));
            yield return new BooleanAccessor(PredefinedPropertyType.StructuralSheathing, m => ((DiaphragmAssemblyHandle)m).StructuralSheathing);
            yield return new RealAccessor(PredefinedPropertyType.SheathingThickness, m => ((DiaphragmAssemblyHandle)m).SheathingThickness);
            // Nail sizes use the NailSize_ prefix the same way. These two accessors build their
            // text from resources, while the filters and rows get enum text from
            // PredefinedPropertyType.Convert.
            yield return new EnumAccessor(PredefinedPropertyType.NailSize, m => Resource.ResourceManager.GetString(string.Format("NailSize_{0}", ((DiaphragmAssemblyHandle)m).NailSize)));
            yield return new RealAccessor(PredefinedPropertyType.JoistWidth, m => ((DiaphragmAssemblyHandle)m).JoistWidth);
            // NailLines is the only integer-valued property in the category.
            yield return new IntegerAccessor(PredefinedPropertyType.NailLines, m => ((DiaphragmAssemblyHandle)m).NailLines);
            yield return new RealAccessor(PredefinedPropertyType.DiaphragmBoundaryNailing, m => ((DiaphragmAssemblyHandle)m).DiaphragmBoundaryNailing);
            yield return new RealAccessor(PredefinedPropertyType.OtherBoundaryNailing, m => ((DiaphragmAssemblyHandle)m).OtherBoundaryNailing);
            yield return new RealAccessor(PredefinedPropertyType.FieldNailMaxJoistSpacing, m => ((DiaphragmAssemblyHandle)m).FieldNailMaxJoistSpacing);
            // Blocked and StructuralSheathing are the two boolean properties, and none of the
            // typed Get*PropertyValue lookups in this class returns either of them.
            yield return new BooleanAccessor(PredefinedPropertyType.Blocked, m => ((DiaphragmAssemblyHandle)m).Blocked);
            yield return new RealAccessor(PredefinedPropertyType.MinFastenerPenetration, m => ((DiaphragmAssemblyHandle)m).MinFastenerPenetration);
        }

        /// <summary>
        /// Builds one filter per display property plus Manufacturer, each offering only the
        /// distinct values present in materials. A single pass fills one set per property, and the
        /// sets drop duplicates. An empty materials sequence gives twelve filters with no values.
        /// The typed foreach casts every element, so a handle of another type throws
        /// InvalidCastException.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Manufacturer ids are gathered as raw Guids and turned into display values by
            // DataHandle, not by a converter here.
            var manufacturerIds = new HashSet<Guid>();
            var sheathingTypes = new HashSet<SheetProductType>();
            var structuralSheathings = new HashSet<bool>();
            // Float sets compare values exactly, so 0.5 and 0.5000001 would become two separate
            // filter values.
            var sheathingThicknesses = new HashSet<float>();
            var joistWidths = new HashSet<float>();
            var nailSizes = new HashSet<NailSizeType>();
            var nailLines = new HashSet<int>();
            var diaphragmBoundaryNailings = new HashSet<float>();
            var otherBoundaryNailings = new HashSet<float>();
            var fieldNailMaxJoistSpacings = new HashSet<float>();
            var blockeds = new HashSet<bool>();
            var minFastenerPenetrations = new HashSet<float>();
            // Example: three handles with thicknesses 0.5, 0.75 and 0.5 leave sheathingThicknesses
            // holding {0.5, 0.75}, which becomes two filter entries.
            foreach (DiaphragmAssemblyHandle handle in materials)
            {
                // ManufacturerId is collected for the Manufacturer filter even though it is not a
                // display property.
                manufacturerIds.Add(handle.ManufacturerId);
                sheathingTypes.Add(handle.SheathingType);
                structuralSheathings.Add(handle.StructuralSheathing);
                sheathingThicknesses.Add(handle.SheathingThickness);
                joistWidths.Add(handle.JoistWidth);
                nailSizes.Add(handle.NailSize);
                nailLines.Add(handle.NailLines);
                diaphragmBoundaryNailings.Add(handle.DiaphragmBoundaryNailing);
                otherBoundaryNailings.Add(handle.OtherBoundaryNailing);
                fieldNailMaxJoistSpacings.Add(handle.FieldNailMaxJoistSpacing);
                blockeds.Add(handle.Blocked);
                minFastenerPenetrations.Add(handle.MinFastenerPenetration);
            }
            // Enum filters convert first and then order by display text. Numeric and boolean
            // filters order by raw value before converting, so 0.5 precedes 0.75 and false
            // precedes true, whatever their labels say. The Select and OrderBy chains are lazy and
            // read the local sets only when enumerated. Each predicate unboxes v to the exact
            // collected type, so a boxed value of any other type, even a double for a float,
            // throws InvalidCastException.
            return new PropertyFilter[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds), (m, v) => ((DiaphragmAssemblyHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.SheathingType, sheathingTypes.Select(v => new FilterValue(PredefinedPropertyType.SheathingType.Convert(v), v)).OrderBy(v => v.DisplayValue), (m, v) => ((DiaphragmAssemblyHandle)m).SheathingType == (SheetProductType)v),
                new PropertyFilter(PredefinedPropertyType.StructuralSheathing, structuralSheathings.OrderBy(v => v).Select(v => new FilterValue(DataHandle.BooleanConverter(v, PredefinedPropertyType.StructuralSheathing), v)), (m, v) => ((DiaphragmAssemblyHandle)m).StructuralSheathing == (bool)v),
                new PropertyFilter(PredefinedPropertyType.SheathingThickness, sheathingThicknesses.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.SheathingThickness), v)), (m, v) => ((DiaphragmAssemblyHandle)m).SheathingThickness == (float)v),
                new PropertyFilter(PredefinedPropertyType.NailSize, nailSizes.Select(v => new FilterValue(PredefinedPropertyType.NailSize.Convert(v), v)).OrderBy(v => v.DisplayValue), (m, v) => ((DiaphragmAssemblyHandle)m).NailSize == (NailSizeType)v),
                new PropertyFilter(PredefinedPropertyType.JoistWidth, joistWidths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.JoistWidth), v)), (m, v) => ((DiaphragmAssemblyHandle)m).JoistWidth == (float)v),
                new PropertyFilter(PredefinedPropertyType.NailLines, nailLines.OrderBy(v => v).Select(v => new FilterValue(DataHandle.IntegerConverter(v, PredefinedPropertyType.NailLines), v)), (m, v) => ((DiaphragmAssemblyHandle)m).NailLines == (int)v),
                new PropertyFilter(PredefinedPropertyType.DiaphragmBoundaryNailing, diaphragmBoundaryNailings.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.DiaphragmBoundaryNailing), v)), (m, v) => ((DiaphragmAssemblyHandle)m).DiaphragmBoundaryNailing == (float)v),
                new PropertyFilter(PredefinedPropertyType.OtherBoundaryNailing, otherBoundaryNailings.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.OtherBoundaryNailing), v)), (m, v) => ((DiaphragmAssemblyHandle)m).OtherBoundaryNailing == (float)v),
                new PropertyFilter(PredefinedPropertyType.FieldNailMaxJoistSpacing, fieldNailMaxJoistSpacings.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.FieldNailMaxJoistSpacing), v)), (m, v) => ((DiaphragmAssemblyHandle)m).FieldNailMaxJoistSpacing == (float)v),
                new PropertyFilter(PredefinedPropertyType.Blocked, blockeds.OrderBy(v => v).Select(v => new FilterValue(DataHandle.BooleanConverter(v, PredefinedPropertyType.Blocked), v)), (m, v) => ((DiaphragmAssemblyHandle)m).Blocked == (bool)v),
                new PropertyFilter(PredefinedPropertyType.MinFastenerPenetration, minFastenerPenetrations.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.MinFastenerPenetration), v)), (m, v) => ((DiaphragmAssemblyHandle)m).MinFastenerPenetration == (float)v),
            };
        }

        /// <summary>
        /// Reports the Piece unit group for every material in this category.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// Finds the material by key with a linear scan of MaterialCollection, skipping entries
        /// that are not DiaphragmAssemblyHandle. It then returns the enum for SheathingType or
        /// NailSize. It returns null if no material has that key or if propertyId names any other
        /// property. dataHandle is not read. Each call repeats the scan, so n lookups over m
        /// materials cost about n times m key comparisons.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // FirstOrDefault takes the first match, so if two handles shared a key, the later one
            // would never be returned.
            DiaphragmAssemblyHandle material = this.MaterialCollection.OfType<DiaphragmAssemblyHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.SheathingType.PropertyTypeID)
                {
                    return material.SheathingType;
                }
                else if (propertyId == PredefinedPropertyType.NailSize.PropertyTypeID)
                {
                    return material.NailSize;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same key lookup as GetEnumPropertyValue. NailLines is the only integer property
        /// answered; any other id, or a key not in the collection, gives null.
        /// </summary>
        public override int? GetIntegerPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            DiaphragmAssemblyHandle material = this.MaterialCollection.OfType<DiaphragmAssemblyHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.NailLines.PropertyTypeID)
                {
                    return material.NailLines;
                }
            }
            return null;
        }

        /// <summary>
        /// Answers the six real-valued properties, the same set the real accessors and real filters
        /// expose. An unknown key or any other property id gives null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            DiaphragmAssemblyHandle material = this.MaterialCollection.OfType<DiaphragmAssemblyHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.JoistWidth.PropertyTypeID)
                {
                    return material.JoistWidth;
                }
                else if (propertyId == PredefinedPropertyType.DiaphragmBoundaryNailing.PropertyTypeID)
                {
                    return material.DiaphragmBoundaryNailing;
                }
                else if (propertyId == PredefinedPropertyType.FieldNailMaxJoistSpacing.PropertyTypeID)
                {
                    return material.FieldNailMaxJoistSpacing;
                }
                else if (propertyId == PredefinedPropertyType.MinFastenerPenetration.PropertyTypeID)
                {
                    return material.MinFastenerPenetration;
                }
                else if (propertyId == PredefinedPropertyType.OtherBoundaryNailing.PropertyTypeID)
                {
                    return material.OtherBoundaryNailing;
                }
                else if (propertyId == PredefinedPropertyType.SheathingThickness.PropertyTypeID)
                {
                    return material.SheathingThickness;
                }
            }
            return null;
        }

        /// <summary>
        /// Serves the two text properties: Manufacturer, resolved to a name through dataHandle, and
        /// Series, returned as stored. Series is not among the display properties or filters, so
        /// this lookup is its only exposure in this class.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            DiaphragmAssemblyHandle material = this.MaterialCollection.OfType<DiaphragmAssemblyHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    // The handle stores only a manufacturer id, so the name is fetched from
                    // dataHandle on every call.
                    return dataHandle.GetManufacturerName(material.ManufacturerId);
                }
                else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return material.Series;
                }
            }
            return null;
        }

        /// <summary>
        /// Each Create method below casts the handle, resolves the manufacturer name through data,
        /// and wraps both in the matching private row class. A handle of another type throws
        /// InvalidCastException before the name is looked up.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        /// <summary>
        /// The color argument is not passed on, so inventory rows built here carry no color.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
			return new InventoryItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), inInventory);
		}

        /// <summary>
        /// Builds a top-level cost row; aggregate cost rows come from its MakeAggregate instead.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// Builds a top-level part-code row; aggregate part-code rows are derived from it through
        /// MakeAggregate.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
			return new PartCodeItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        /// <summary>
        /// Aggregate rows built here convert their own values. Unlike MakeAggregate results, they
        /// do not share a parent row's holder.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
			return new AggregateItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

        /// <summary>
        /// Application rows carry the application category node alongside the converted property
        /// values.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((DiaphragmAssemblyHandle)materialHandle, data.GetManufacturerName(((DiaphragmAssemblyHandle)materialHandle).ManufacturerId), appCat);
        }

        #region Item classes

        /// <summary>
        /// Holds the display-ready form of one handle's eleven properties, converted once in the
        /// constructor. Every row class delegates its property getters here, so a conversion change
        /// made in the constructor reaches all five row kinds. The values are fixed at construction
        /// and do not follow later changes to the handle.
        /// </summary>
        private sealed class PropertiesHolder
        {
            private readonly DiaphragmAssemblyHandle _materialHandle;
            /// <summary>
            /// Enum properties are kept as text, and the other properties as typed cells.
            /// </summary>
            private readonly string _sheathingType;
            private readonly string _nailSize;
            private readonly BooleanCell _structuralSheathing;
            private readonly RealCell _sheathingThickness;
            private readonly RealCell _diaphragmBoundaryNailing;
            private readonly RealCell _joistWidth;
            private readonly IntegerCell _nailLines;
            private readonly RealCell _otherBoundaryNailing;
            private readonly RealCell _fieldNailMaxJoistSpacing;
            private readonly BooleanCell _blocked;
            private readonly RealCell _minFastenerPenetration;

			/// <summary>
			/// Read-only views of the converted fields; no setters exist, so a holder never changes
			/// after construction.
			/// </summary>
			internal string SheathingType { get { return _sheathingType; } }
			internal BooleanCell StructuralSheathing { get { return _structuralSheathing; } }
			internal RealCell SheathingThickness { get { return _sheathingThickness; } }
			internal string NailSize { get { return _nailSize; } }
			internal RealCell JoistWidth { get { return _joistWidth; } }
			internal IntegerCell NailLines { get { return _nailLines; } }
			internal RealCell DiaphragmBoundaryNailing { get { return _diaphragmBoundaryNailing; } }
			internal RealCell OtherBoundaryNailing { get { return _otherBoundaryNailing; } }
			internal RealCell FieldNailMaxJoistSpacing { get { return _fieldNailMaxJoistSpacing; } }
			internal BooleanCell Blocked { get { return _blocked; } }
			internal RealCell MinFastenerPenetration { get { return _minFastenerPenetration; } }


			/// <summary>
			/// Converts each property through its PredefinedPropertyType. Enum text therefore
			/// matches the filter labels, which use the same Convert calls for SheathingType and
			/// NailSize.
			/// </summary>
			internal PropertiesHolder(DiaphragmAssemblyHandle materialHandle, string manufacturer)
            {
                _materialHandle = materialHandle;
                _sheathingType = PredefinedPropertyType.SheathingType.Convert(materialHandle.SheathingType);
                _structuralSheathing = PredefinedPropertyType.StructuralSheathing.Convert(materialHandle.StructuralSheathing);
                _sheathingThickness = PredefinedPropertyType.SheathingThickness.Convert(materialHandle.SheathingThickness);
                _joistWidth = PredefinedPropertyType.JoistWidth.Convert(materialHandle.JoistWidth);
                _nailSize = PredefinedPropertyType.NailSize.Convert(materialHandle.NailSize);
                _nailLines = PredefinedPropertyType.NailLines.Convert(materialHandle.NailLines);
                _diaphragmBoundaryNailing = PredefinedPropertyType.DiaphragmBoundaryNailing.Convert(materialHandle.DiaphragmBoundaryNailing);
                _otherBoundaryNailing = PredefinedPropertyType.OtherBoundaryNailing.Convert(materialHandle.OtherBoundaryNailing);
                _fieldNailMaxJoistSpacing = PredefinedPropertyType.FieldNailMaxJoistSpacing.Convert(materialHandle.FieldNailMaxJoistSpacing);
                _blocked = PredefinedPropertyType.Blocked.Convert(materialHandle.Blocked);
                _minFastenerPenetration = PredefinedPropertyType.MinFastenerPenetration.Convert(materialHandle.MinFastenerPenetration);
            }
        }

		/// <summary>
		/// Row for the material display list; beyond its base, it only adds the eleven forwarded
		/// properties.
		/// </summary>
		private class MaterialDisplayItem : MaterialDisplayHandle
		{
            private readonly PropertiesHolder _props;

			/// <summary>
			/// Each instance builds its own PropertiesHolder, so every row created converts its
			/// handle's values once more.
			/// </summary>
			public MaterialDisplayItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Getters only forward to the holder, so reading them repeatedly does no further
			/// conversion.
			/// </summary>
			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}
		}

		/// <summary>
		/// Inventory row. inInventory goes to the base, and the properties are the same forwarded
		/// set as in the display row.
		/// </summary>
		private class InventoryItem : InventoryHandle
		{
            private readonly PropertiesHolder _props;

			/// <summary>
			/// Builds a fresh holder for this row, in the same way as MaterialDisplayItem.
			/// </summary>
			public InventoryItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}
		}

		/// <summary>
		/// Cost row that can spawn aggregate variants of itself through MakeAggregate.
		/// </summary>
		private class CostItem : MaterialCostItem
		{
            private readonly PropertiesHolder _props;

			public CostItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

            /// <summary>
            /// Aggregate constructor that reuses the parent's material and PropertiesHolder. The
            /// aggregate shows exactly the parent's converted values without converting again.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                // The holder's fields are readonly, so the parent and the aggregate cannot change
                // each other's values through it.
                _props = parentItem._props;
            }

			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}

            /// <summary>
            /// Creates a cost row for an aggregate of this same material. An aggregate whose
            /// MaterialId differs from this row's throws ArgumentOutOfRangeException before
            /// anything is built.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
		}

		/// <summary>
		/// Part-code row with the same aggregate mechanism as CostItem.
		/// </summary>
		private class PartCodeItem : MaterialPartCodeItem
		{
            private readonly PropertiesHolder _props;

			public PartCodeItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

            /// <summary>
            /// Unlike the CostItem aggregate constructor, this one passes no material to the base,
            /// only the aggregate, part code value and tooltip. The parent's holder supplies the
            /// properties.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}

            /// <summary>
            /// Applies the same MaterialId guard as CostItem.MakeAggregate; on a match, the new row
            /// shares this row's holder.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Row for an aggregate product built directly from a handle, not derived from a parent
        /// row.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
		{
            private readonly PropertiesHolder _props;

			/// <summary>
			/// inInventory and the aggregate go to the base; this class keeps only the holder.
			/// </summary>
			public AggregateItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}
		}

		/// <summary>
		/// Row placing the material under an application category; it forwards the same eleven
		/// properties as the other rows.
		/// </summary>
		private class ApplicationItem : ApplicationHandle
		{
            private readonly PropertiesHolder _props;

			/// <summary>
			/// appCat goes to the base unchanged; the manufacturer name is handed only to the
			/// holder's constructor.
			/// </summary>
			public ApplicationItem(DiaphragmAssemblyHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
                _props = new PropertiesHolder(materialHandle, manufacturer);
			}

			public override string SheathingType
			{
				get
				{
					return _props.SheathingType;
				}
			}

			public override string NailSize
			{
				get
				{
					return _props.NailSize;
				}
			}

			public override BooleanCell StructuralSheathing
			{
				get
				{
					return _props.StructuralSheathing;
				}
			}

			public override RealCell SheathingThickness
			{
				get
				{
					return _props.SheathingThickness;
				}
			}

			public override RealCell DiaphragmBoundaryNailing
			{
				get
				{
					return _props.DiaphragmBoundaryNailing;
				}
			}

			public override RealCell JoistWidth
			{
				get
				{
					return _props.JoistWidth;
				}
			}

			public override IntegerCell NailLines
			{
				get
				{
					return _props.NailLines;
				}
			}

			public override RealCell OtherBoundaryNailing
			{
				get
				{
					return _props.OtherBoundaryNailing;
				}
			}

			public override RealCell FieldNailMaxJoistSpacing
			{
				get
				{
					return _props.FieldNailMaxJoistSpacing;
				}
			}

			public override BooleanCell Blocked
			{
				get
				{
					return _props.Blocked;
				}
			}

			/// <summary>
			/// Last of the eleven forwarded properties. Every row class repeats this same list, so
			/// a new property needs an override in all five.
			/// </summary>
			public override RealCell MinFastenerPenetration
			{
				get
				{
					return _props.MinFastenerPenetration;
				}
			}
		}

		#endregion
	}
}
