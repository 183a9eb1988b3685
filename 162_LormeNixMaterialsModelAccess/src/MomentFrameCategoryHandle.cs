/*
 * Describes the moment-frame material category to the material grids: the one material type it
 * covers, its display columns, value accessors, filter choices, unit group and grid row items.
 * Callers get typed handles from CreateHandle and later pass them back as MaterialHandle values;
 * the accessors, filters and Create* methods cast those back to MomentFrameHandle, so a handle of
 * another type makes the cast throw. The lookups by property id scan MaterialCollection for the
 * matching key and return null when either the material or the property id is not found. Each
 * Create* method resolves the manufacturer name through DataHandle and passes it, with the handle,
 * to a nested item class. All the item classes read their cells from a PropertiesHolder that
 * converts the values once, when it is built.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Category handle bound to MomentFrame materials; the base class receives the provider and
	/// presumably fills MaterialCollection, which the property lookups below search.
	/// </summary>
	public sealed class MomentFrameCategoryHandle : TypedMaterialCategoryHandle<MomentFrame, MomentFrameHandle>
	{
		public MomentFrameCategoryHandle(ITypedMaterialCategoryProvider<MomentFrame> materialCategoryProvider) :
			base(materialCategoryProvider)
		{
		}

		/// <summary>
		/// Iterator yielding exactly one type, so this category only ever claims MomentFrame
		/// materials.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get { yield return MaterialType.MomentFrame; }
		}

		/// <summary>
		/// Always false for this category, so no alias column is requested for moment frames.
		/// </summary>
		public override bool ShowAliasColumn
		{
			get { return false; }
		}

		/// <summary>
		/// Factory used with the typed provider; the handles it returns are the MomentFrameHandle
		/// instances that later casts in this class depend on.
		/// </summary>
		public override MomentFrameHandle CreateHandle(ITypedMaterialProvider<MomentFrame> materialProvider)
		{
			return new MomentFrameHandle(materialProvider);
		}

		//---------------------------------------------------------------
		// UI Columns
		//---------------------------------------------------------------
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			// Fixed column order; the propertyTypes argument is not consulted, so adding a column
			// means adding a yield here in the desired position.
			yield return PredefinedPropertyType.Manufacturer;
			yield return PredefinedPropertyType.MomentFrameType;
			yield return PredefinedPropertyType.Series;
			yield return PredefinedPropertyType.Weight;
			yield return PredefinedPropertyType.ColumnWidth;
			yield return PredefinedPropertyType.BeamDepth;
			yield return PredefinedPropertyType.NominalFrameSpan;
			yield return PredefinedPropertyType.NominalFrameHeight;
			yield return PredefinedPropertyType.HoldownDistance;
		}

		/// <summary>
		/// Supplies accessors for the enum property and the six real properties only; Manufacturer
		/// and Series, though listed as display columns, get no accessor from this method.
		/// </summary>
		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			// The display text comes from the resource key "MomentFrameType_" followed by the enum
			// value's name; ResourceManager.GetString returns null when no such key exists.
			yield return new EnumAccessor(PredefinedPropertyType.MomentFrameType, (MaterialHandle m) => Resource.ResourceManager.GetString(string.Format("MomentFrameType_{0}", ((MomentFrameHandle)m).MomentFrameType)));
			yield return new RealAccessor(PredefinedPropertyType.Weight, (MaterialHandle m) => ((MomentFrameHandle)m).Weight);
			yield return new RealAccessor(PredefinedPropertyType.ColumnWidth, (MaterialHandle m) => ((MomentFrameHandle)m).ColumnWidth);
			yield return new RealAccessor(PredefinedPropertyType.BeamDepth, (MaterialHandle m) => ((MomentFrameHandle)m).BeamDepth);
			yield return new RealAccessor(PredefinedPropertyType.NominalFrameSpan, (MaterialHandle m) => ((MomentFrameHandle)m).NominalFrameSpan);
			yield return new RealAccessor(PredefinedPropertyType.NominalFrameHeight, (MaterialHandle m) => ((MomentFrameHandle)m).NominalFrameHeight);
			yield return new RealAccessor(PredefinedPropertyType.HoldownDistance, (MaterialHandle m) => ((MomentFrameHandle)m).HoldownDistance);
		}

		//---------------------------------------------------------------
		// Property Filters
		//---------------------------------------------------------------
		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			// One set per filterable property; HashSet drops duplicates, so three frames weighing
			// 12.5, 10 and 12.5 leave two weight choices.
			HashSet<Guid> manufacturerIds = new HashSet<Guid>();
			HashSet<MomentFrameType> momentFrameTypes = new HashSet<MomentFrameType>();
			HashSet<string> series = new HashSet<string>();
			HashSet<float> weights = new HashSet<float>();
			HashSet<float> columnWidths = new HashSet<float>();
			HashSet<float> beamDepths = new HashSet<float>();
			HashSet<float> nominalFrameSpans = new HashSet<float>();
			HashSet<float> nominalFrameHeights = new HashSet<float>();
			HashSet<float> holdownDistances = new HashSet<float>();

			// Enumerates materials eagerly, once, at call time; each element is cast to
			// MomentFrameHandle, so a mixed sequence throws InvalidCastException here. An empty
			// sequence yields filters with no choices.
			foreach (MomentFrameHandle mat in materials)
			{
				manufacturerIds.Add(mat.ManufacturerId);
				momentFrameTypes.Add(mat.MomentFrameType);
				series.Add(mat.Series);
				weights.Add(mat.Weight);
				columnWidths.Add(mat.ColumnWidth);
				beamDepths.Add(mat.BeamDepth);
				nominalFrameSpans.Add(mat.NominalFrameSpan);
				nominalFrameHeights.Add(mat.NominalFrameHeight);
				holdownDistances.Add(mat.HoldownDistance);
			}

			// The Select and OrderBy queries inside the array are deferred and read the captured
			// sets only when a filter's values are enumerated; the sets are not touched after the
			// loop, so the result stays stable. Manufacturer choices come from DataHandle, the
			// enum choices are sorted by their display text, Series by string, and the reals by
			// numeric value before conversion, so {12.5, 10} lists 10 first. Each predicate
			// compares the material's value with the chosen raw value by exact equality, which
			// matches because the choices came from the same materials.
			var filters = new[]
			{
				new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).ManufacturerId == (Guid)v; }),

				new PropertyFilter(PredefinedPropertyType.MomentFrameType, momentFrameTypes.Select(v =>new FilterValue(PredefinedPropertyType.MomentFrameType.Convert(v), v)).OrderBy(v =>v.DisplayValue),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).MomentFrameType == (MomentFrameType)v; }),

				new PropertyFilter(PredefinedPropertyType.Series, series.OrderBy(v =>v).Select(v =>new FilterValue(v, v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).Series == (string)v; }),

				new PropertyFilter(PredefinedPropertyType.Weight, weights.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Weight), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).Weight == (float)v; }),

				new PropertyFilter(PredefinedPropertyType.ColumnWidth, columnWidths.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ColumnWidth), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).ColumnWidth == (float)v; }),

				new PropertyFilter(PredefinedPropertyType.BeamDepth, beamDepths.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.BeamDepth), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).BeamDepth == (float)v; }),

				new PropertyFilter(PredefinedPropertyType.NominalFrameSpan, nominalFrameSpans.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.NominalFrameSpan), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).NominalFrameSpan == (float)v; }),

				new PropertyFilter(PredefinedPropertyType.NominalFrameHeight, nominalFrameHeights.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.NominalFrameHeight), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).NominalFrameHeight == (float)v; }),

				new PropertyFilter(PredefinedPropertyType.HoldownDistance, holdownDistances.OrderBy(v =>v).Select(v =>new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.HoldownDistance), v)),
					(MaterialHandle m, object v) => { return ((MomentFrameHandle)m).HoldownDistance == (float)v; })
			};

			// The array holds nine filters in the same order as the display columns.
			return filters;
		}

		//---------------------------------------------------------------
		// Material Type and Property Methods
		//---------------------------------------------------------------
		public override UnitBaseGroup GetUnitBaseGroup()
		{
			// Moment frames are always measured in the Piece unit group.
			return UnitBaseGroup.Piece;
		}

		/// <summary>
		/// Returns the frame type boxed as Enum when the key matches and the id is MomentFrameType;
		/// any other id, or an unknown key, gives null.
		/// </summary>
		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Linear scan: OfType skips non-MomentFrameHandle entries, and FirstOrDefault returns
			// the first key match or null, so duplicate keys resolve to the earliest entry.
			MomentFrameHandle material = MaterialCollection.OfType<MomentFrameHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

			if (material != null)
			{
				if (propertyId == PredefinedPropertyType.MomentFrameType.PropertyTypeID)
					return material.MomentFrameType;
			}

			return null;
		}

		/// <summary>
		/// Same key lookup as the enum variant; the id is tested against the six real properties in
		/// turn and the float widens to float?.
		/// </summary>
		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			MomentFrameHandle material = MaterialCollection.OfType<MomentFrameHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

			if (material != null)
			{
				if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
					return material.Weight;
				
				if (propertyId == PredefinedPropertyType.ColumnWidth.PropertyTypeID)
					return material.ColumnWidth;
				
				if (propertyId == PredefinedPropertyType.BeamDepth.PropertyTypeID)
					return material.BeamDepth;
				
				if (propertyId == PredefinedPropertyType.NominalFrameSpan.PropertyTypeID)
					return material.NominalFrameSpan;
				
				if (propertyId == PredefinedPropertyType.NominalFrameHeight.PropertyTypeID)
					return material.NominalFrameHeight;
				
				if (propertyId == PredefinedPropertyType.HoldownDistance.PropertyTypeID)
					return material.HoldownDistance;
				
			}

			// Reached for an unknown key or for an id that is not one of the six real properties,
			// such as Manufacturer; null lets callers tell "no value" from zero.
			return null;
		}

		/// <summary>
		/// Text properties are Manufacturer, resolved to a name through dataHandle from the stored
		/// id, and Series, returned as stored.
		/// </summary>
		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			MomentFrameHandle material = MaterialCollection.OfType<MomentFrameHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

			if (material != null)
			{
				if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
					return dataHandle.GetManufacturerName(material.ManufacturerId);
				
				if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
					return material.Series;
				
			}

			return null;
		}

		//---------------------------------------------------------------
		// Grid Display Item Methods
		//---------------------------------------------------------------
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			// Casts twice, once for the item and once for the manufacturer id; the resolved name
			// is stored in the item's PropertiesHolder rather than looked up again on each cell
			// read.
			return new MaterialDisplayItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId), 
				useOriginalName);
		}

		/// <summary>
		/// Builds an inventory row with the resolved manufacturer name and the inInventory flag.
		/// </summary>
		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			return new InventoryItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId), inInventory);
		}

		/// <summary>
		/// Wraps the handle with its cost information and tooltip; aggregate variants are derived
		/// later through CostItem.MakeAggregate.
		/// </summary>
		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId),  costInfo, tooltip);
		}

		/// <summary>
		/// Wraps the handle with its part-code value and tooltip; aggregate variants come from
		/// PartCodeItem.MakeAggregate.
		/// </summary>
		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId),  partCodeValue, tooltip);
		}

		/// <summary>
		/// Builds a row for the material within the given aggregate product, keeping the inventory
		/// flag.
		/// </summary>
		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId), 
				aggregate, inInventory);
		}

		/// <summary>
		/// Builds a row for the material under the given application category node.
		/// </summary>
		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((MomentFrameHandle)materialHandle, data.GetManufacturerName(((MomentFrameHandle)materialHandle).ManufacturerId), appCat);
		}

		//---------------------------------------------------------------
		// Grid Display Item Classes
		//---------------------------------------------------------------
		#region Grid Display Item Classes
		class PropertiesHolder
		{
			/// <summary>
			/// Kept so Series can be read from the handle on each access instead of being copied at
			/// construction.
			/// </summary>
			private readonly MomentFrameHandle _materialHandle;
			/// <summary>
			/// Display text from the property type's Convert, computed once in the constructor.
			/// </summary>
			private readonly string _momentFrameType;
			private readonly string _manufacturer;
			/// <summary>
			/// The RealCell fields hold converted values fixed at construction; changes to the
			/// handle's numbers after this point do not reach an existing holder.
			/// </summary>
			private readonly RealCell _nominalFrameSpan;
			private readonly RealCell _nominalFrameHeight;
			private readonly RealCell _columnWidth;
			private readonly RealCell _beamDepth;
			private readonly RealCell _holdownDistance;
			private readonly RealCell _weight;

			internal string MomentFrameType
			{
				get { return _momentFrameType; }
			}

			internal string Manufacturer
			{
				get { return _manufacturer; }
			}

			internal RealCell NominalFrameSpan
			{
				get { return _nominalFrameSpan; }
			}

			internal RealCell NominalFrameHeight
			{
				get { return _nominalFrameHeight; }
			}

			internal RealCell ColumnWidth
			{
				get { return _columnWidth; }
			}

			internal RealCell BeamDepth
			{
				get { return _beamDepth; }
			}

			/// <summary>
			/// Unlike the other properties, this reads the handle live, so it reflects the handle's
			/// current Series.
			/// </summary>
			internal string Series
			{
				get { return _materialHandle.Series; }
			}

			internal RealCell HoldownDistance
			{
				get { return _holdownDistance; }
			}

			internal RealCell Weight
			{
				get { return _weight; }
			}

			/// <summary>
			/// Converts the frame type and each real value through its own predefined property
			/// type, so each cell uses that property's conversion rules.
			/// </summary>
			internal PropertiesHolder(MomentFrameHandle materialHandle, string manufacturer)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_momentFrameType = PredefinedPropertyType.MomentFrameType.Convert( materialHandle.MomentFrameType);
				_nominalFrameSpan = PredefinedPropertyType.NominalFrameSpan.Convert(materialHandle.NominalFrameSpan);
				_nominalFrameHeight = PredefinedPropertyType.NominalFrameHeight.Convert( materialHandle.NominalFrameHeight );
				_columnWidth = PredefinedPropertyType.ColumnWidth.Convert(materialHandle.ColumnWidth );
				_beamDepth = PredefinedPropertyType.BeamDepth.Convert(materialHandle.BeamDepth );
				_holdownDistance = PredefinedPropertyType.HoldownDistance.Convert(materialHandle.HoldownDistance );
				_weight = PredefinedPropertyType.Weight.Convert(materialHandle.Weight);
			}
		}

		/// <summary>
		/// Grid item for the general material display; each override forwards to the shared holder.
		/// </summary>
		class MaterialDisplayItem : MaterialDisplayHandle
		{
			/// <summary>
			/// Created once per item in the constructor and never replaced.
			/// </summary>
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public MaterialDisplayItem(MomentFrameHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }
		}

		/// <summary>
		/// Inventory grid row; the base class takes the inInventory flag, the holder supplies the
		/// cells.
		/// </summary>
		private class InventoryItem : InventoryHandle
		{
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public InventoryItem(MomentFrameHandle materialHandle, string manufacturer, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }
		}

		/// <summary>
		/// Cost grid row that can also stand for the same material inside an aggregate product.
		/// </summary>
		private class CostItem : MaterialCostItem
		{
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public CostItem(MomentFrameHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Aggregate variant: passes the parent's Material to the base and reuses the parent's
			/// holder, so the two rows share one set of converted values and one manufacturer name.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle,  ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_props = parentItem._props;
			}

			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }

			/// <summary>
			/// Derives the aggregate cost row from this one after checking the material ids agree.
			/// </summary>
			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo,
				string tooltip)
			{
				// A mismatched aggregate would show this material's cells under another material's
				// aggregate, so it is refused with an exception.
				if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		/// <summary>
		/// Part-code grid row that can likewise be derived for an aggregate product.
		/// </summary>
		private class PartCodeItem : MaterialPartCodeItem
		{
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public PartCodeItem(MomentFrameHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Aggregate variant: the base receives only the aggregate handle, while the cells come
			/// from the parent's shared holder.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_props = parentItem._props;
			}

			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }

			/// <summary>
			/// Same id check as the cost variant before deriving the aggregate part-code row.
			/// </summary>
			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		/// <summary>
		/// Row for the material inside a given aggregate product, carrying the inventory flag.
		/// </summary>
		private class AggregateItem : AggregateItemHandle
		{
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public AggregateItem(MomentFrameHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }
		}

		/// <summary>
		/// Row for the material under an application category node.
		/// </summary>
		private class ApplicationItem : ApplicationHandle
		{
			MomentFrameCategoryHandle.PropertiesHolder _props;

			public ApplicationItem(MomentFrameHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_props = new MomentFrameCategoryHandle.PropertiesHolder(materialHandle, manufacturer);
			}

			public override string MomentFrameType { get { return _props.MomentFrameType; } }
			public override string Manufacturer { get { return _props.Manufacturer; } }
			public override RealCell NominalFrameSpan { get { return _props.NominalFrameSpan; } }
			public override RealCell NominalFrameHeight { get { return _props.NominalFrameHeight; } }
			public override RealCell ColumnWidth { get { return _props.ColumnWidth; } }
			public override RealCell BeamDepth { get { return _props.BeamDepth; } }
			public override string Series { get { return _props.Series; } }
			public override RealCell HoldownDistance { get { return _props.HoldownDistance; } }
			public override RealCell Weight { get { return _props.Weight; } }
		}
		#endregion
	}
}
