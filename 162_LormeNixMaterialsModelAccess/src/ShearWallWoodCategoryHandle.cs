/*
 * Supplies the shear-wall wood material category: it wraps a typed category provider, creates
 * per-material handles, and describes seven sheathing and fastening properties for display,
 * filtering and lookup. The same seven properties appear in the display property list, the
 * accessors, the filters and the nested row classes, so adding one means touching each of them.
 * Filters are built from the distinct values found in a given set of materials, and each filter
 * predicate compares a handle against one of those values. Typed lookups scan MaterialCollection
 * for a key and map a property id to a field. Each Create method resolves the manufacturer name
 * through DataHandle and wraps the handle in a nested row type backed by one PropertiesHolder of
 * converted values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

using Res = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Every member that receives a MaterialHandle casts it to ShearWallWoodHandle, so callers must
	/// pass only handles of this category; any other handle type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	public sealed class ShearWallWoodCategoryHandle : TypedMaterialCategoryHandle<ShearWallWood, ShearWallWoodHandle>
	{
		/// <summary>
		/// Passes the provider straight to the base class; this class adds no instance state of its
		/// own.
		/// </summary>
		public ShearWallWoodCategoryHandle(ITypedMaterialCategoryProvider<ShearWallWood> materialCategoryProvider)
			: base(materialCategoryProvider)
		{ }

		/// <summary>
		/// Yields exactly one material type, so this category handle covers only shear-wall wood
		/// materials.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get { yield return MaterialType.ShearWallWood; }
		}

		/// <summary>
		/// Always false, so views built from this category omit the alias column.
		/// </summary>
		public override bool ShowAliasColumn
		{
			get { return false; }
		}

		/// <summary>
		/// Factory used by the base class to wrap each material provider in a handle of this
		/// category's type.
		/// </summary>
		public override ShearWallWoodHandle CreateHandle(ITypedMaterialProvider<ShearWallWood> materialProvider)
		{
			return new ShearWallWoodHandle(materialProvider);
		}

		/// <summary>
		/// Returns the same fixed seven property types in this order whatever collection is passed;
		/// the order here is the column order callers receive, and it matches the order of the
		/// accessor list below.
		/// </summary>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			yield return PredefinedPropertyType.SheathingType;
			yield return PredefinedPropertyType.StructuralSheathing;
			yield return PredefinedPropertyType.SheathingThickness;
			yield return PredefinedPropertyType.NailSize;
			yield return PredefinedPropertyType.EdgeSpacing;
			yield return PredefinedPropertyType.StudSpacing;
			yield return PredefinedPropertyType.Blocked;
		}

		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			// The enum value is formatted by name into a resource key, the SheetProductTypeEnum_
			// prefix followed by the member name; ResourceManager.GetString returns null when no
			// resource has that key, so an enum member without a resource entry yields a null
			// display string.
			yield return new EnumAccessor(PredefinedPropertyType.SheathingType,
				(MaterialHandle m) => Res.ResourceManager.GetString(string.Format("SheetProductTypeEnum_{0}", ((ShearWallWoodHandle)m).SheathingType)));
			// Boolean and real accessors return the raw handle values; formatting is left to the
			// accessor types.
			yield return new BooleanAccessor(PredefinedPropertyType.StructuralSheathing,
				(MaterialHandle m) => ((ShearWallWoodHandle)m).StructuralSheathing);
			yield return new RealAccessor(PredefinedPropertyType.SheathingThickness,
				(MaterialHandle m) => ((ShearWallWoodHandle)m).SheathingThickness);
			// Same resource lookup pattern as the sheathing type, with the NailSize_ prefix.
			yield return new EnumAccessor(PredefinedPropertyType.NailSize,
				(MaterialHandle m) => Res.ResourceManager.GetString(string.Format("NailSize_{0}", ((ShearWallWoodHandle)m).NailSize)));
			yield return new RealAccessor(PredefinedPropertyType.EdgeSpacing,
				(MaterialHandle m) => ((ShearWallWoodHandle)m).EdgeSpacing);
			yield return new RealAccessor(PredefinedPropertyType.StudSpacing,
				(MaterialHandle m) => ((ShearWallWoodHandle)m).StudSpacing);
			yield return new BooleanAccessor(PredefinedPropertyType.Blocked,
				(MaterialHandle m) => ((ShearWallWoodHandle)m).Blocked);
		}

		/// <summary>
		/// Builds one filter per property from the distinct values present in materials, so a
		/// filter offers only values that at least one listed material has. With an empty sequence
		/// every set stays empty and each filter gets no values.
		/// </summary>
		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			// One set per filtered property; the manufacturer set holds ids, which DataHandle
			// later turns into filter values.
			var manufactuers = new HashSet<Guid>();
			var sheathingTypes = new HashSet<SheetProductType>();
			var structSheathings = new HashSet<bool>();
			var thicks = new HashSet<float>();
			var nailSizes = new HashSet<NailSizeType>();
			var edgeSpaces = new HashSet<float>();
			var studSpaces = new HashSet<float>();
			var blockeds = new HashSet<bool>();
			// A single pass collects every property at once; HashSet drops duplicates, so three
			// materials with thicknesses 0.5, 0.375 and 0.5 leave two entries.
			foreach (var material in materials)
			{
				// Cast per item, so one handle of another category in materials aborts the whole
				// filter build.
				var shearMaterial = (ShearWallWoodHandle)material;
				manufactuers.Add(shearMaterial.ManufacturerId);
				sheathingTypes.Add(shearMaterial.SheathingType);
				structSheathings.Add(shearMaterial.StructuralSheathing);
				thicks.Add(shearMaterial.SheathingThickness);
				nailSizes.Add(shearMaterial.NailSize);
				edgeSpaces.Add(shearMaterial.EdgeSpacing);
				studSpaces.Add(shearMaterial.StudSpacing);
				blockeds.Add(shearMaterial.Blocked);
			}

			// Eight filters are returned: manufacturer plus the seven display properties. Enum
			// filters convert first and then sort by display text, while boolean and real filters
			// sort the raw values first and then convert, so thicknesses 0.5 and 0.375 appear as
			// 0.375 then 0.5, and false comes before true. Real predicates use exact float
			// equality, which matches because each offered value is one of the very floats read
			// from the handles.
			return new PropertyFilter[]
			{
				new PropertyFilter(
					PredefinedPropertyType.Manufacturer,
					data.GetManufacturerFilterValues(manufactuers),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).ManufacturerId == ((Guid)v)),
				new PropertyFilter(
					PredefinedPropertyType.SheetProductType,
					sheathingTypes.Select(v => new FilterValue(PredefinedPropertyType.SheetProductType.Convert(v), v)).OrderBy(v => v.DisplayValue),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).SheathingType == ((SheetProductType)v)),
				new PropertyFilter(
					PredefinedPropertyType.StructuralSheathing,
					structSheathings.OrderBy(v => v).Select(v => new FilterValue(DataHandle.BooleanConverter(v, PredefinedPropertyType.StructuralSheathing), v)),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).StructuralSheathing == ((bool)v)),
				new PropertyFilter(
					PredefinedPropertyType.SheathingThickness,
					thicks.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.SheathingThickness), v)),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).SheathingThickness == ((float)v)),
				new PropertyFilter(
					PredefinedPropertyType.NailSize,
					nailSizes.Select(v => new FilterValue(PredefinedPropertyType.NailSize.Convert(v), v)).OrderBy(v => v.DisplayValue),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).NailSize == ((NailSizeType)v)),
				new PropertyFilter(
					PredefinedPropertyType.EdgeSpacing,
					edgeSpaces.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.EdgeSpacing), v)),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).EdgeSpacing == ((float)v)),
				new PropertyFilter(
					PredefinedPropertyType.StudSpacing,
					studSpaces.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.StudSpacing), v)),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).StudSpacing == ((float)v)),
				new PropertyFilter(
					PredefinedPropertyType.Blocked,
					blockeds.OrderBy(v => v).Select(v => new FilterValue(DataHandle.BooleanConverter(v, PredefinedPropertyType.Blocked), v)),
					(MaterialHandle m, object v) => ((ShearWallWoodHandle)m).Blocked == ((bool)v))
			};
		}

		/// <summary>
		/// Shear-wall wood is counted by piece.
		/// </summary>
		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.Piece;
		}

		/// <summary>
		/// Linear search of MaterialCollection for the first shear-wall handle whose key equals
		/// matKey; returns null when no handle matches or the id is neither the sheet product type
		/// nor the nail size property. The matching enum value is returned boxed as System.Enum.
		/// </summary>
		public override System.Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			ShearWallWoodHandle matCollHandle = MaterialCollection.OfType<ShearWallWoodHandle>()
									 .FirstOrDefault(m => m.Key.Equals(matKey));
			if (matCollHandle != null)
			{
				if (propertyId == PredefinedPropertyType.SheetProductType.PropertyTypeID)
					return matCollHandle.SheathingType;
				if (propertyId == PredefinedPropertyType.NailSize.PropertyTypeID)
					return matCollHandle.NailSize;
			}
			return null;
		}
		/// <summary>
		/// No integer property is mapped for this category, so null is returned for every id and
		/// key.
		/// </summary>
		public override System.Nullable<int> GetIntegerPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			MaterialCollection.OfType<ShearWallWoodHandle>()
									 .FirstOrDefault(m => m.Key.Equals(matKey));
			return null;
		}
		/// <summary>
		/// Same lookup as the enum variant; maps the thickness, edge spacing and stud spacing ids
		/// to their float fields and gives null otherwise.
		/// </summary>
		public override System.Nullable<float> GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			ShearWallWoodHandle matCollHandle = MaterialCollection.OfType<ShearWallWoodHandle>()
									 .FirstOrDefault(m => m.Key.Equals(matKey));
			if (matCollHandle != null)
			{
				if (propertyId == PredefinedPropertyType.SheathingThickness.PropertyTypeID)
					return matCollHandle.SheathingThickness;
				if (propertyId == PredefinedPropertyType.EdgeSpacing.PropertyTypeID)
					return matCollHandle.EdgeSpacing;
				if (propertyId == PredefinedPropertyType.StudSpacing.PropertyTypeID)
					return matCollHandle.StudSpacing;
			}
			return null;
		}
		/// <summary>
		/// Manufacturer text is resolved to a name through dataHandle from the stored id, while
		/// series comes straight from the handle; any other id, or an unknown key, yields null.
		/// </summary>
		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			ShearWallWoodHandle matCollHandle = MaterialCollection.OfType<ShearWallWoodHandle>()
									 .FirstOrDefault(m => m.Key.Equals(matKey));
			if (matCollHandle != null)
			{
				if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
					return dataHandle.GetManufacturerName(matCollHandle.ManufacturerId);
				if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
					return matCollHandle.Series;
			}
			return null;
		}
		/// <summary>
		/// Maps the structural sheathing and blocked ids to their flags; null tells a missing
		/// material or unmapped id apart from a false value.
		/// </summary>
		public override System.Nullable<bool> GetBooleanPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			ShearWallWoodHandle matCollHandle = MaterialCollection.OfType<ShearWallWoodHandle>()
									 .FirstOrDefault(m => m.Key.Equals(matKey));
			if (matCollHandle != null)
			{
				if (propertyId == PredefinedPropertyType.StructuralSheathing.PropertyTypeID)
					return matCollHandle.StructuralSheathing;
				if (propertyId == PredefinedPropertyType.Blocked.PropertyTypeID)
					return matCollHandle.Blocked;
			}
			return null;
		}
		#region Display handling

		/// <summary>
		/// Converts the seven properties once at construction into display-ready strings and cells;
		/// every nested row type below holds one of these and forwards its overrides to it, so
		/// conversion happens once per row rather than on each read.
		/// </summary>
		private sealed class PropertiesHolder
		{
			private readonly ShearWallWoodHandle _materialHandle;
			private readonly string _sheathingType;
			private readonly string _nailSize;
			private readonly BooleanCell _structuralSheathing;
			private readonly RealCell _sheathingThickness;
			private readonly RealCell _edgeSpacing;
			private readonly RealCell _studSpacing;
			private readonly BooleanCell _blocked;

			internal string SheathingType { get { return (_sheathingType); } }
			internal BooleanCell StructuralSheathing { get { return (_structuralSheathing); } }
			internal RealCell SheathingThickness { get { return (_sheathingThickness); } }
			internal string NailSize { get { return (_nailSize); } }
			internal RealCell EdgeSpacing { get { return (_edgeSpacing); } }
			internal RealCell StudSpacing { get { return (_studSpacing); } }
			internal BooleanCell Blocked { get { return (_blocked); } }

			/// <summary>
			/// Each value goes through the Convert of its PredefinedPropertyType, which decides how
			/// that value is presented.
			/// </summary>
			internal PropertiesHolder(ShearWallWoodHandle materialHandle, string manufacturer)
			{
				_materialHandle = materialHandle;

				_sheathingType = PredefinedPropertyType.SheetProductType.Convert(materialHandle.SheathingType);
				_structuralSheathing = PredefinedPropertyType.StructuralSheathing.Convert(materialHandle.StructuralSheathing);
				_sheathingThickness = PredefinedPropertyType.SheathingThickness.Convert(materialHandle.SheathingThickness);
				_nailSize = PredefinedPropertyType.NailSize.Convert(materialHandle.NailSize);
				_edgeSpacing = PredefinedPropertyType.EdgeSpacing.Convert(materialHandle.EdgeSpacing);
				_studSpacing = PredefinedPropertyType.StudSpacing.Convert(materialHandle.StudSpacing);
				_blocked = PredefinedPropertyType.Blocked.Convert(materialHandle.Blocked);
			}
		}

		/// <summary>
		/// Row type for the material display view; the base receives the handle and the
		/// original-name flag, and the seven category properties come from the holder.
		/// </summary>
		private class MaterialDisplayItem : MaterialDisplayHandle
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public MaterialDisplayItem(ShearWallWoodHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}
		#endregion // Display handling

		#region Inventory handling
		/// <summary>
		/// Row type for inventory views; the in-inventory flag goes to the base, and property
		/// values come from a holder built for this row.
		/// </summary>
		private class InventoryItem : InventoryHandle
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public InventoryItem(ShearWallWoodHandle materialHandle, string manufacturer, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}
		#endregion // Inventory handling

		#region Cost handling
		/// <summary>
		/// Cost row. Besides the public constructor, a private one builds aggregate rows that reuse
		/// the parent's holder instead of converting the values again.
		/// </summary>
		private class CostItem : MaterialCostItem
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public CostItem(ShearWallWoodHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
			/// <summary>
			/// Passes the aggregate handle together with the parent's material to the base, and
			/// shares the parent's already converted properties.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_props = parentItem._props;
			}

			/// <summary>
			/// Guards that the aggregate belongs to the same material as this row; a different
			/// MaterialId throws ArgumentOutOfRangeException before any row is built.
			/// </summary>
			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}
		#endregion // Cost handling

		#region Part code handling
		/// <summary>
		/// Part code row, built the same way as the cost row, including a private constructor for
		/// aggregate rows that share the parent's holder.
		/// </summary>
		private class PartCodeItem : MaterialPartCodeItem
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public PartCodeItem(ShearWallWoodHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_props = parentItem._props;
			}

			/// <summary>
			/// Same material id check as the cost row before the aggregate part code row is
			/// created.
			/// </summary>
			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("Material id mismatch");
				}
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}
		#endregion // Part code handling

		#region Aggregate handling

		/// <summary>
		/// Row for an aggregate product of this material; the handle, the aggregate and the
		/// inventory flag go to the base.
		/// </summary>
		private class AggregateItem : AggregateItemHandle
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public AggregateItem(ShearWallWoodHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}
		#endregion // Aggregate handling

		#region Application handling

		/// <summary>
		/// Row for an application category node; the node goes to the base and the properties come
		/// from a new holder.
		/// </summary>
		private class ApplicationItem : ApplicationHandle
		{
			private readonly PropertiesHolder _props;

			#region Public Properties

			public override string SheathingType { get { return (_props.SheathingType); } }
			public override BooleanCell StructuralSheathing { get { return (_props.StructuralSheathing); } }
			public override RealCell SheathingThickness { get { return (_props.SheathingThickness); } }
			public override string NailSize { get { return (_props.NailSize); } }
			public override RealCell EdgeSpacing { get { return (_props.EdgeSpacing); } }
			public override RealCell StudSpacing { get { return (_props.StudSpacing); } }
			public override BooleanCell Blocked { get { return (_props.Blocked); } }

			#endregion Public Properties

			public ApplicationItem(ShearWallWoodHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		#endregion // Application handling

		/// <summary>
		/// Each factory method below casts the handle, looks up the manufacturer name from its
		/// ManufacturerId through data, and passes both to the matching nested row type; the cast
		/// throws for a handle of another category.
		/// </summary>
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			return new MaterialDisplayItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), useOriginalName);
		}

		/// <summary>
		/// Builds an inventory row whose in-inventory state comes from the caller.
		/// </summary>
		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			return new InventoryItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), inInventory);
		}

		/// <summary>
		/// Creates a top-level cost row; aggregate cost rows come from MakeAggregate on the
		/// returned item.
		/// </summary>
		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		/// <summary>
		/// Creates a top-level part code row; aggregate part code rows are derived from it through
		/// MakeAggregate.
		/// </summary>
		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		/// <summary>
		/// Builds an aggregate row with a holder of its own, whereas MakeAggregate on cost and part
		/// code rows shares the parent's holder.
		/// </summary>
		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		/// <summary>
		/// Builds the row shown under an application category node.
		/// </summary>
		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((ShearWallWoodHandle)materialHandle, data.GetManufacturerName(((ShearWallWoodHandle)materialHandle).ManufacturerId), appCat);
		}
	}
}
