/*
 * Supplies the category-level behaviour for angle-and-strap materials: which columns and property
 * types the material grid shows, the filter choices built from a set of materials, single property
 * values looked up by material key, and factories that wrap a material handle in display,
 * inventory, cost, part-code, application or aggregate items. Each factory casts the incoming
 * MaterialHandle to AngleAndStrapHandle and resolves the manufacturer name through DataHandle
 * once, when the item is created. The nested item classes keep that name and the converted
 * connector-group text in readonly fields, while Series is read from the handle on each access.
 * Cost and part-code items can be rebuilt for an aggregate product, copying the cached values from
 * the item they derive from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// The generic arguments bind the base category to the AngleAndStrap model type and its handle
	/// type, so CreateHandle must return AngleAndStrapHandle.
	/// </summary>
	public sealed class AngleAndStrapCategoryHandle : TypedMaterialCategoryHandle<AngleAndStrap, AngleAndStrapHandle>
	{
		/////////////////////
		// Public

		#region Constructor

		public AngleAndStrapCategoryHandle(ITypedMaterialCategoryProvider<AngleAndStrap> materialCategoryProvider)
			: base(materialCategoryProvider)
		{ }

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Wraps the typed provider in the handle type that every cast in this class expects.
		/// </summary>
		public override AngleAndStrapHandle CreateHandle(ITypedMaterialProvider<AngleAndStrap> materialProvider)
		{
			return new AngleAndStrapHandle(materialProvider);
		}

		/// <summary>
		/// Yields a single material type, so this category covers only AngleAndStrap entries.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes // yield
		{
			get { yield return MaterialType.AngleAndStrap; }
		}

		public override bool ShowSymbolColumn
		{
			// The decision rests entirely on IsSymbolColumnEnabled for the region type read from
			// MaterialCategoryHandle.
			get { return IsSymbolColumnEnabled(MaterialCategoryHandle.RegionType); }
		}

		public override bool ShowAliasColumn
		{
			get
			{
				// Three region types hide the column outright, and because && short-circuits,
				// IsAliasLicensed is only consulted when the region is none of them.
				return  MaterialCategoryHandle.RegionType != RegionType.W_VIT_Clipnail_PKG &&
						MaterialCategoryHandle.RegionType != RegionType.U_GBR_GBR &&
						MaterialCategoryHandle.RegionType != RegionType.P_CA_BC &&
						IsAliasLicensed();
			}
		}

		/// <summary>
		/// The propertyTypes argument is not consulted, and every call yields the same three
		/// columns in this order.
		/// </summary>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes) // yield
		{
			yield return PredefinedPropertyType.AngleAndStrapGroup;
			yield return PredefinedPropertyType.Manufacturer;
			yield return PredefinedPropertyType.Series;
		}

		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			// The hash sets reduce the materials to distinct values per property, so ten materials
			// from one manufacturer produce a single manufacturer choice.
			HashSet<AngleAndStrapGroupType> connectorGroups = new HashSet<AngleAndStrapGroupType>();
			HashSet<Guid> manufacturerIds = new HashSet<Guid>();
			HashSet<string> series = new HashSet<string>();
			// The typed foreach casts each element, so every item in materials must be an
			// AngleAndStrapHandle or an InvalidCastException is thrown mid-loop.
			foreach (AngleAndStrapHandle material in materials)
			{
				connectorGroups.Add(material.ConnectorGroup);
				manufacturerIds.Add(material.ManufacturerId);
				series.Add(material.Series);
			}
			// Each filter pairs its choices with a predicate that casts the material and unboxes
			// the choice value before comparing them. Group choices are ordered by their converted
			// display text and series by the raw string. Manufacturer choices come in whatever
			// order GetManufacturerFilterValues builds them.
			return new PropertyFilter[]
			{
				new PropertyFilter(PredefinedPropertyType.AngleAndStrapGroup, connectorGroups.Select(v => new FilterValue(PredefinedPropertyType.AngleAndStrapGroup.Convert(v), v))
					.OrderBy(v => v.DisplayValue), (m, v) => ((AngleAndStrapHandle)m).ConnectorGroup == (AngleAndStrapGroupType)v),
				new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds), (m, v) => ((AngleAndStrapHandle)m).ManufacturerId == (Guid)v),
				new PropertyFilter(PredefinedPropertyType.Series, series.OrderBy(v => v).Select(v => new FilterValue(v, v)), (m, v) => ((AngleAndStrapHandle)m).Series == (string)v)
			};
		}

		/// <summary>
		/// Quantities for this category use the Piece unit base group.
		/// </summary>
		public override UnitBaseGroup GetUnitBaseGroup() { return UnitBaseGroup.Piece; }

		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
			// Linear search of MaterialCollection for the handle whose key equals matKey; each
			// call rescans the whole collection.
			AngleAndStrapHandle angleAndStrapHandle = MaterialCollection.OfType<AngleAndStrapHandle>().FirstOrDefault(m => { return m.Key.Equals(matKey); });
			if (angleAndStrapHandle != null)
            {
				// Only the group property maps to an enum. Any other id, or a key with no match,
				// falls through to default, which for the reference type Enum is null.
				if (propertyId == PredefinedPropertyType.AngleAndStrapGroup.PropertyTypeID)
				{
					return angleAndStrapHandle.ConnectorGroup;
				}
			}
			return default;
        }

		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
			// Uses the same key lookup as GetEnumPropertyValue, so an unknown key yields null.
			AngleAndStrapHandle angleAndStrapHandle = MaterialCollection.OfType<AngleAndStrapHandle>().FirstOrDefault(m => 
			{ 
				return m.Key.Equals(matKey); 
			});

			if (angleAndStrapHandle != null)
			{
				// Five property ids map to the handle's dimension and weight fields. An id outside
				// them yields the default null, not an exception.
				if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
				{
					return angleAndStrapHandle.Depth;
				}
				else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
				{
					return angleAndStrapHandle.Width;
				}
				else if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
				{
					return angleAndStrapHandle.Height;
				}
				else if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
				{
					return angleAndStrapHandle.Length;
				}
				else if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
				{
					return angleAndStrapHandle.Weight;
				}
			}
			return default;
		}

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			AngleAndStrapHandle angleAndStrapHandle = MaterialCollection.OfType<AngleAndStrapHandle>().FirstOrDefault(m => 
			{
				return m.Key.Equals(matKey); 
			});

			if (angleAndStrapHandle != null)
			{
				// Manufacturer text is resolved through dataHandle from the stored id on every
				// call, while Series is returned as stored. Other ids give null.
				if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
				{
					return dataHandle.GetManufacturerName(angleAndStrapHandle.ManufacturerId);
				}
				else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
				{
					return angleAndStrapHandle.Series;
				}
			}
			return default;
		}

		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
			// The cast throws InvalidCastException for a handle from another category. The
			// manufacturer name is looked up now and stored in the display item.
			return new MaterialDisplayItem((AngleAndStrapHandle)materialHandle, data.GetManufacturerName(((AngleAndStrapHandle)materialHandle).ManufacturerId), useOriginalName);
        }

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
			// This overload always throws. Inventory items for this category are built by the
			// overload that takes MaterialBlockData.
			throw new NotImplementedException("TODO: Remove this method");
        }

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
			AngleAndStrapHandle connectableHandle = (AngleAndStrapHandle)materialHandle;
			// The inventory flag and both symbols come from materialBlockData, each looked up by
			// the material's Id.
			return new InventoryItem(connectableHandle,
				data.GetManufacturerName(connectableHandle.ManufacturerId),
				materialBlockData.InInventory(materialHandle.Id),
				materialBlockData.PrimarySymbol(materialHandle.Id),
				materialBlockData.SecondarySymbol(materialHandle.Id));
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
			// The returned cost item can later produce an aggregate variant through
			// CostItem.MakeAggregate.
			return new CostItem((AngleAndStrapHandle)materialHandle, data.GetManufacturerName(((AngleAndStrapHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
			return new PartCodeItem((AngleAndStrapHandle)materialHandle, data.GetManufacturerName(((AngleAndStrapHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
			return new ApplicationItem((AngleAndStrapHandle)materialHandle, data.GetManufacturerName(((AngleAndStrapHandle)materialHandle).ManufacturerId), appCat);
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
			return new AggregateItem((AngleAndStrapHandle)materialHandle, data.GetManufacturerName(((AngleAndStrapHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		#endregion

		/////////////////////
		// Internal

		#region MaterialDisplayItem Class

		public class MaterialDisplayItem : MaterialDisplayHandle
		{
			#region Constructor

			/// <summary>
			/// The group text is converted once here. Series, by contrast, is read from the handle
			/// on every access.
			/// </summary>
			public MaterialDisplayItem(AngleAndStrapHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
            {
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }
			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion

		#region InventoryItem Class

		public class InventoryItem : MaterialSymbolInventoryHandle
		{
			#region Constructor

			/// <summary>
			/// The symbols and the inventory flag go to the base class. Only the manufacturer and
			/// group text are kept in this class.
			/// </summary>
			public InventoryItem(AngleAndStrapHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
				: base(materialHandle, inInventory, primarySymbol, secondarySymbol)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			#endregion

			#region Public Properties

			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Manufacturer { get { return _manufacturer; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion

		#region CostItem Class

		private class CostItem : MaterialCostItem
		{
			#region Constructors

			public CostItem(AngleAndStrapHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			/// <summary>
			/// Reached only through MakeAggregate. The base receives the aggregate and the parent's
			/// Material, and the cached text fields are copied rather than recomputed.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
				_connectorGroup = parentItem._connectorGroup;
			}

			#endregion

			#region Public Methods

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				// An aggregate built for another material is rejected with
				// ArgumentOutOfRangeException, so a derived cost item always refers to the same
				// material as its parent.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }
			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion

		#region PartCodeItem Class

		public class PartCodeItem : MaterialPartCodeItem
		{
			#region Constructors

			public PartCodeItem(AngleAndStrapHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			/// <summary>
			/// Unlike the cost variant, the base call receives only the aggregate handle, part code
			/// and tooltip. The material-specific fields come from the parent item.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
				_connectorGroup = parentItem._connectorGroup;
			}

			#endregion

			#region Public Methods

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				// Applies the same material-id check as CostItem.MakeAggregate before the derived
				// item is built.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }
			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion

		#region ApplicationItem Class

		public class ApplicationItem : ApplicationHandle
		{
			#region Constructor

			/// <summary>
			/// The application category is stored through the base. The manufacturer and group text
			/// are cached as in the other item classes.
			/// </summary>
			public ApplicationItem(AngleAndStrapHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }
			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion

		#region Aggregate Class

		public class AggregateItem : AggregateItemHandle
		{
			#region Constructors

			/// <summary>
			/// The aggregate and inventory flag pass straight to the base. This item keeps the same
			/// three cached values as its sibling classes.
			/// </summary>
			public AggregateItem(AngleAndStrapHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_connectorGroup = PredefinedPropertyType.AngleAndStrapGroup.Convert(_materialHandle.ConnectorGroup);
			}

			#endregion

			#region Public Properties

			public override string Manufacturer { get { return _manufacturer; } }
			public override string ConnectorGroup { get { return _connectorGroup; } }
			public override string Series { get { return _materialHandle.Series; } }

			#endregion

			#region Member Variables

			private readonly AngleAndStrapHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly string _connectorGroup;

			#endregion
		}

		#endregion
	}
}
