/*
 * Describes the I-shape EWP material category: its single material type, which grid columns
 * appear, which properties are displayed, read and filtered, and how each material is wrapped for
 * display, inventory, cost, part-code, application and aggregate views. Every factory method casts
 * the incoming handle to IShapeEWPHandle, looks up the manufacturer name through the DataHandle,
 * and passes both to a wrapper. The wrappers share one PropertiesHolder each for manufacturer,
 * series, width, depth and max length. Property lookups by id search MaterialCollection for the
 * matching key and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.EngineeringInterfaces.Entity;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// IShape EWP material category
	/// </summary>
	public sealed class IShapeEWPCategoryHandle : TypedMaterialCategoryHandle<IShapeEWP, IShapeEWPHandle>
	{
		public override IEnumerable<MaterialType> MaterialTypes
		{
			// An iterator that yields exactly one value, so this category covers only IShapeEWP
			// materials.
			get { yield return MaterialType.IShapeEWP; }
		}

		/// <summary>
		/// The region column appears only when the data handle's region type is Global.
		/// </summary>
		public override bool ShowRegionColumn { get { return DataHandle.RegionType == RegionType.Global; } }

		public override bool ShowColorColumn { get { return true; } }

		/// <summary>
		/// The alias column needs two conditions: aliases must be licensed, and the region must not
		/// be US.
		/// </summary>
		public override bool ShowAliasColumn { get { return MaterialCategoryHandle.IsAliasLicensed() && MaterialCategoryHandle.RegionType != RegionType.US; } }
   
		public override ShapeItem ShapeItem
		{
			get { return ShapeItem.IShape; }
		}
         
		public IShapeEWPCategoryHandle(ITypedMaterialCategoryProvider<IShapeEWP> materialCategoryProvider) : base(materialCategoryProvider)
		{
		}

		public override IShapeEWPHandle CreateHandle(ITypedMaterialProvider<IShapeEWP> materialProvider)
		{
			return new IShapeEWPHandle(materialProvider);
		}

		/// <summary>
		/// The result does not depend on propertyTypes. The same five property types come back
		/// every time, in this order.
		/// </summary>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			return new MaterialPropertyType[] { PredefinedPropertyType.Manufacturer,
				PredefinedPropertyType.Series,
				PredefinedPropertyType.ActualWidthTiny,
				PredefinedPropertyType.ActualDepthTiny,
				PredefinedPropertyType.MaxLength ,
			};
		}

		/// <summary>
		/// Only the three real-valued properties get accessors here. Each lambda casts its
		/// argument, so passing a handle of another category throws InvalidCastException.
		/// </summary>
		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			return new PropertyAccessor[] {
				new RealAccessor(PredefinedPropertyType.ActualWidthTiny, m => ((IShapeEWPHandle)m).ManufactureWidth),
				new RealAccessor(PredefinedPropertyType.ActualDepthTiny, m => ((IShapeEWPHandle)m).ManufactureDepth),
				new RealAccessor(PredefinedPropertyType.MaxLength, m => ((IShapeEWPHandle)m).MaxLength)
			};
		}

		/// <summary>
		/// Collects the distinct values of each filterable property in a single pass over the
		/// materials, then builds one filter per property. For example, widths 1.75, 3.5, 1.75
		/// collapse in the hash set to two entries, which then appear sorted as 1.75 and 3.5.
		/// </summary>
		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			var mans = new HashSet<Guid>();
			var series = new HashSet<string>();
			var widths = new HashSet<float>();
			var depths = new HashSet<float>();
			var maxLengths = new HashSet<float>();

			// The foreach casts every element to IShapeEWPHandle. A material of any other type
			// raises InvalidCastException here.
			foreach (IShapeEWPHandle m in materials)
			{
				mans.Add(m.ManufacturerId);
				series.Add(m.Series);
				widths.Add(m.ManufactureWidth);
				depths.Add(m.ManufactureDepth);
				maxLengths.Add(m.MaxLength);
			}

			// The real-valued filters show text from RealConverter but keep the raw float as the
			// value. The exact == comparison therefore matches because both sides come from the
			// same stored floats. With no materials, the series, width, depth and max length
			// filters have no values.
			return new PropertyFilter[] {
				new PropertyFilter(
					PredefinedPropertyType.Manufacturer,
					data.GetManufacturerFilterValues(mans),
					(m, v) => ((IShapeEWPHandle)m).ManufacturerId == (Guid)v),
				new PropertyFilter(
					PredefinedPropertyType.Series,
					from v in series.OrderBy(v => v) select new FilterValue(v, v),
					(m, v) => ((IShapeEWPHandle)m).Series == (string)v),
				new PropertyFilter(
					PredefinedPropertyType.ActualWidthTiny,
					from v in widths.OrderBy(v => v) select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthTiny), v),
					(m, v) => ((IShapeEWPHandle)m).ManufactureWidth == (float)v),
				new PropertyFilter(
					PredefinedPropertyType.ActualDepthTiny,
					from v in depths.OrderBy(v => v) select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualDepthTiny), v),
					(m, v) => ((IShapeEWPHandle)m).ManufactureDepth == (float)v)
				,
				new PropertyFilter(
					PredefinedPropertyType.MaxLength,
					from v in maxLengths.OrderBy(v => v) select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.MaxLength), v),
					(m, v) => ((IShapeEWPHandle)m).MaxLength== (float)v)
			};
		}

		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.LengthPiece;
		}

		/// <summary>
		/// This category has no enum-valued properties, so null is returned for every id.
		/// </summary>
		public override System.Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			return null;
		}

		/// <summary>
		/// A linear search takes the first material whose key equals matKey. The result is null if
		/// no material matches or if propertyId is none of the six handled ids. Flange depth, mass
		/// per length and web thickness can be read here even though they are not among the
		/// displayed properties.
		/// </summary>
		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			var m = MaterialCollection.OfType<IShapeEWPHandle>().FirstOrDefault(m1 => m1.Key.Equals(matKey));
			float? value = null;

			if (m != null)
			{
				if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
				{
					value = m.ManufactureDepth;
				}
				else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
				{
					value = m.ManufactureWidth;
				}
				else if (propertyId == PredefinedPropertyType.FlangeDepthTiny.PropertyTypeID)
				{
					value = m.FlangeDepth;
				}
				else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
				{
					value = m.MassPerLength;
				}
				else if (propertyId == PredefinedPropertyType.WebThickness.PropertyTypeID)
				{
					value = m.WebThickness;
				}
				else if (propertyId == PredefinedPropertyType.MaxLength.PropertyTypeID)
				{
					value = m.MaxLength;
				}
			}
			return value;
		}

		/// <summary>
		/// Same lookup pattern as the real-valued reader. The manufacturer id is turned into a name
		/// through dataHandle, while the other five text properties come straight from the handle.
		/// Unhandled ids give null.
		/// </summary>
		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			var m = MaterialCollection.OfType<IShapeEWPHandle>().FirstOrDefault(m1 => m1.Key.Equals(matKey));
			string value = null;

			if (m != null)
			{
				if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
				{
					value = m.Condition;
				}
				else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
				{
					value = m.Grade;
				}
				else if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
				{
					value = dataHandle.GetManufacturerName(m.ManufacturerId);
				}
				else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
				{
					value = m.Series;
				}
				else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
				{
					value = m.Size;
				}
				else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
				{
					value = m.Treatment;
				}
			}
			return value;
		}

		/// <summary>
		/// Depth is passed before width to CreateSimple.
		/// </summary>
		public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return MaterialDimension.CreateSimple(materialHandle, m.ManufactureDepth, m.ManufactureWidth);
		}

		/// <summary>
		/// Holds the column values shared by every wrapper below. Width, depth and max length are
		/// converted once when the holder is built. Series is read from the handle on each access.
		/// </summary>
		private sealed class PropertiesHolder
		{
			private readonly IShapeEWPHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _width;
			private readonly RealCell _depth;
			private readonly RealCell _maxLength;

			internal string Manufacturer { get { return _manufacturer; } }
			internal string Series { get { return _materialHandle.Series; } }
			internal RealCell Width { get { return _width; } }
			internal RealCell Depth { get { return _depth; } }
			internal RealCell MaxLength{ get { return _maxLength; } }

			internal PropertiesHolder(IShapeEWPHandle materialHandle, String manufacturer)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				// Each real value is converted with its own property type, so units and formatting
				// follow that type's rules.
				_width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.ManufactureWidth);
				_depth = PredefinedPropertyType.ActualDepthTiny.Convert(_materialHandle.ManufactureDepth);
				_maxLength = PredefinedPropertyType.MaxLength.Convert(_materialHandle.MaxLength);
			}
		}

		/// <summary>
		/// Display row. All five column getters forward to the shared holder.
		/// </summary>
		private sealed class MaterialDisplayItem : MaterialDisplayHandle
		{
			private readonly PropertiesHolder _props;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }

			public MaterialDisplayItem(IShapeEWPHandle materialHandle, String manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		/// <summary>
		/// Inventory row that adds region usage on top of the shared columns.
		/// </summary>
		private sealed class InventoryItem : ColorInventoryHandle
		{
			private readonly PropertiesHolder _props;
			private readonly RegionCell _regionUsage;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }
			public override RegionCell RegionUsage { get { return _regionUsage; } }

			public InventoryItem(IShapeEWPCategoryHandle matCat, IShapeEWPHandle materialHandle, String manufacturer, bool inInventory, String color)
				: base(materialHandle, inInventory, color)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
				// Region usage is computed once, from the owning category, when the item is built.
				_regionUsage = matCat.GetDesignValueRegion(materialHandle);
			}
		}

		/// <summary>
		/// The factory methods from here on all cast materialHandle to IShapeEWPHandle, so a handle
		/// from another category throws. The manufacturer name is resolved once here and stored in
		/// the holder.
		/// </summary>
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new MaterialDisplayItem(m, data.GetManufacturerName(m.ManufacturerId), useOriginalName);
		}

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, String color)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new InventoryItem(this, m, data.GetManufacturerName(m.ManufacturerId), inInventory, color);
		}

		/// <summary>
		/// Cost row. MakeAggregate can derive aggregate copies of it.
		/// </summary>
		private sealed class CostItem : MaterialCostItem
		{
			private readonly PropertiesHolder _props;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }

			public CostItem(IShapeEWPHandle materialHandle, String manufacturer, ICostInfo costInfo, String tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Used only by MakeAggregate. It reuses the parent's holder instead of converting the
			/// values again, and passes the parent's Material to the base class.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_props = parentItem._props;
			}

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
			{
				// An aggregate may only be attached to the material this item was built for. A
				// different MaterialId throws before any new item is created.
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
				}
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, String tooltip)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new CostItem(m, data.GetManufacturerName(m.ManufacturerId), costInfo, tooltip);
		}

		/// <summary>
		/// Part-code row that follows the same aggregate pattern as CostItem.
		/// </summary>
		private sealed class PartCodeItem : MaterialPartCodeItem
		{
			private readonly PropertiesHolder _props;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }

			public PartCodeItem(IShapeEWPHandle materialHandle, String manufacturer, PartCodeValueHandle partCodeValue, String tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Shares the parent's holder, so the aggregate row shows the same column values as the
			/// parent.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_props = parentItem._props;
			}

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
			{
				// Same material-id guard as in CostItem.MakeAggregate.
				if (aggregateHandle.MaterialId != MaterialId)
				{
					throw new ArgumentOutOfRangeException("aggregateHandle", "Material id mismatch");
				}
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, String tooltip)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new PartCodeItem(m, data.GetManufacturerName(m.ManufacturerId), partCodeValue, tooltip);
		}

		/// <summary>
		/// Application row. It ties a material to an application category node and adds no extra
		/// columns.
		/// </summary>
		private sealed class ApplicationItem : ApplicationHandle
		{
			private readonly PropertiesHolder _props;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }

			public ApplicationItem(IShapeEWPHandle materialHandle, String manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new ApplicationItem(m, data.GetManufacturerName(m.ManufacturerId), appCat);
		}

		/// <summary>
		/// Aggregate row that carries the aggregate product and the in-inventory flag, along with
		/// the shared columns.
		/// </summary>
		private sealed class AggregateItem : AggregateItemHandle
		{
			private readonly PropertiesHolder _props;

			public override String Manufacturer { get { return _props.Manufacturer; } }
			public override String Series { get { return _props.Series; } }
			public override RealCell Width { get { return _props.Width; } }
			public override RealCell Depth { get { return _props.Depth; } }
			public override RealCell MaxLength { get { return _props.MaxLength; } }

			public AggregateItem(IShapeEWPHandle materialHandle, String manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			IShapeEWPHandle m = (IShapeEWPHandle)materialHandle;
			return new AggregateItem(m, data.GetManufacturerName(m.ManufacturerId), aggregate, inInventory);
		}
	}
}
