using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// ShearPanelCategoryHandle specializes MaterialCategoryHandle
	/// by associating a particular kind of MaterialHandle with a kind of MaterialDisplayHandle, InventoryHandle,
	/// and MaterialCostItem. It is the bridge between the model layer and the userinterface layer.
	/// </summary>
	public sealed class ShearPanelCategoryHandle : TypedMaterialCategoryHandle<ShearPanel,ShearPanelHandle>
	{
		/// <summary>
		/// Retrieves a list of material types
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get
			{
				// This category covers exactly one material type.
				yield return MaterialType.ShearPanel;

			}
		}

		/// <summary>
		/// Alias column is hidden for Metric and International regions
		/// </summary>
		public override bool ShowAliasColumn
		{
			get
			{
				// The alias column shows only when the region is neither Metric nor International
				// and the alias is licensed. The && short-circuits, so IsAliasLicensed is only
				// called for other regions.
				return MaterialCategoryHandle.RegionType != RegionType.Metric &&
				MaterialCategoryHandle.RegionType != RegionType.International &&
				MaterialCategoryHandle.IsAliasLicensed();
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="materialCategoryProvider">the ITypedMaterialCategoryProvider</param>
		public ShearPanelCategoryHandle(ITypedMaterialCategoryProvider<ShearPanel> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		/// <summary>
		/// Creates a material handle using a provided ITypedMaterialProvider object
		/// </summary>
		/// <param name="materialProvider">the provider object</param>
		/// <returns>a new material handle</returns>
		public override ShearPanelHandle CreateHandle(ITypedMaterialProvider<ShearPanel> materialProvider)
		{
			// A new handle is created on every call; handles are not cached here.
			return new ShearPanelHandle(materialProvider);
		}

		/// <summary>
		/// Gets a list of PropertyTypes to display in the shear panel setup
		/// </summary>
		/// <param name="propertyTypes">the list of available PropertyTypes</param>
		/// <returns>a list of property types to display</returns>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			// A fixed list is returned whatever propertyTypes holds. The order given here is the
			// order handed to the caller.
			return new MaterialPropertyType[]
				{
					PredefinedPropertyType.Series,
					PredefinedPropertyType.Weight,
					PredefinedPropertyType.ActualWidthSmall,
					PredefinedPropertyType.NominalWallHeight,
					PredefinedPropertyType.PanelHeight,
					PredefinedPropertyType.PanelThickness,
					PredefinedPropertyType.UseType,
					PredefinedPropertyType.Manufacturer
				};
		}

		/// <summary>
		/// Returns a list of predefined filters available for Shear Panel Categories
		/// </summary>
		/// <param name="data">The data source for retrieving values</param>
		/// <param name="materials">The collection of handles for which the filters apply</param>
		/// <returns>A collection of PropertyFilter class instances that can be used for filtering</returns>
		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			// The sets drop duplicates, so each distinct value appears once in its filter list.
			// For example, weights 12.5, 12.5 and 9.0 give two entries, 9.0 and 12.5. An empty
			// material sequence yields filters with no values, but all eight filters are still
			// returned.
			HashSet<string> series = new HashSet<string>();
			HashSet<float> weights = new HashSet<float>();
			HashSet<float> widths = new HashSet<float>();
			HashSet<float> nominalWallHeights = new HashSet<float>();
			HashSet<float> panelHeights = new HashSet<float>();
			HashSet<float> panelThicknesses = new HashSet<float>();
			HashSet<ShearPanelUseType> useTypes = new HashSet<ShearPanelUseType>();
			HashSet<Guid> manufacturers = new HashSet<Guid>();
			foreach(var material in materials)
			{
				// Every handle must be a ShearPanelHandle; any other MaterialHandle in the
				// sequence makes this cast throw InvalidCastException, and no filters are
				// returned.
				var handle = (ShearPanelHandle)material;
				series.Add(handle.Series);
				weights.Add(handle.Weight);
				widths.Add(handle.ActualWidth);
				nominalWallHeights.Add(handle.NominalWallHeight);
				panelHeights.Add(handle.PanelHeight);
				panelThicknesses.Add(handle.PanelThickness);
				useTypes.Add(handle.UseType);
				manufacturers.Add(handle.ManufacturerId);
			}

			// The numeric lists are sorted on the raw float before conversion, so they follow
			// magnitude rather than text order: 9.0 comes before 12.5 even though "12.5" sorts
			// first as a string. Each FilterValue keeps the raw value as its second argument
			// because the predicates cast it back and compare with exact equality against the
			// handle's value. A rounded display value would never match.
			return new PropertyFilter[]
				{
					new PropertyFilter(PredefinedPropertyType.Series,
									   series.OrderBy((v) => v).Select((v) => new FilterValue(v, v)),
									   (m, v) => ((ShearPanelHandle)m).Series == (string)v),
					new PropertyFilter(PredefinedPropertyType.Weight,
									   weights.OrderBy((v) => v).Select((v) => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Weight), v)),
									   (m, v) => ((ShearPanelHandle)m).Weight == (float)v),
					new PropertyFilter(PredefinedPropertyType.ActualWidthSmall,
									   widths.OrderBy((v) => v).Select((v) => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall), v)),
									   (m, v) => ((ShearPanelHandle)m).ActualWidth == (float)v),
					new PropertyFilter(PredefinedPropertyType.NominalWallHeight,
									   nominalWallHeights.OrderBy((v) => v).Select((v) => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.NominalWallHeight), v)),
									   (m, v) => ((ShearPanelHandle)m).NominalWallHeight == (float)v),
					new PropertyFilter(PredefinedPropertyType.PanelHeight,
									   panelHeights.OrderBy((v) => v).Select((v) => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.PanelHeight), v)),
									   (m, v) => ((ShearPanelHandle)m).PanelHeight == (float)v),
					new PropertyFilter(PredefinedPropertyType.PanelThickness,
									   panelThicknesses.OrderBy((v) => v).Select((v) => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.PanelThickness), v)),
									   (m, v) => ((ShearPanelHandle)m).PanelThickness == (float)v),
					new PropertyFilter(PredefinedPropertyType.UseType,
									   useTypes.Select((v) => new FilterValue(PredefinedPropertyType.UseType.Convert(v), v)).OrderBy((v) => v.DisplayValue),
									   (m, v) => ((ShearPanelHandle)m).UseType == (ShearPanelUseType)v),
					new PropertyFilter(PredefinedPropertyType.Manufacturer,
						data.GetManufacturerFilterValues(manufacturers),
						(m,v)=>((ShearPanelHandle)m).ManufacturerId==(Guid)v)
			};
		}

		/// <summary>
		/// Shear panels are counted by the piece.
		/// </summary>
		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.Piece;
		}

		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Lookups scan MaterialCollection linearly and take the first shear panel whose key
			// equals matKey. Null is returned both when no such material exists and when the
			// property id is not one handled here.
			var matHandle = MaterialCollection.OfType<ShearPanelHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (matHandle != null)
				if (propertyId == PredefinedPropertyType.UseType.PropertyTypeID)
					return matHandle.UseType;
			return null;
		}

		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Only the five real properties tested below are answered. Values are returned
			// unconverted, in the handle's own units.
			var matHandle = MaterialCollection.OfType<ShearPanelHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (matHandle != null)
			{
				if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
					return matHandle.Weight;
				if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
					return matHandle.ActualWidth;
				if (propertyId == PredefinedPropertyType.PanelHeight.PropertyTypeID)
					return matHandle.PanelHeight;
				if (propertyId == PredefinedPropertyType.PanelThickness.PropertyTypeID)
					return matHandle.PanelThickness;
				if (propertyId == PredefinedPropertyType.NominalWallHeight.PropertyTypeID)
					return matHandle.NominalWallHeight;
			}
			return null;
		}

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			var matHandle = MaterialCollection.OfType<ShearPanelHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (matHandle != null)
			{
				// The manufacturer is stored as an id and resolved to a name through the data
				// handle on each call; Series is returned directly from the handle.
				if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
					return dataHandle.GetManufacturerName(matHandle.ManufacturerId);
				if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
					return matHandle.Series;
			}
			return null;
		}

		/// <summary>
		/// Creates a material display view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the display handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <returns>A MaterialDisplayHandle for building the shear panel display</returns>
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			// The manufacturer name is resolved once here and fixed into the item, so a later
			// rename is not reflected in an item that already exists. The same holds for every
			// Create method below.
			return new MaterialDisplayItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), useOriginalName);
		}

		/// <summary>
		/// Creates an inventory view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the inventory handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <param name="inInventory">Whether the material is in the inventory</param>
		/// <param name="color">The color to use as the background for the inventory</param>
		/// <returns>A handle for building the shear panel inventory</returns>
		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
		{
			return new InventoryItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), inInventory);
		}

		/// <summary>
		/// Creates a material cost view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the cost handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <param name="costInfo">The cost information related to a model's material (if it exists)</param>
		/// <param name="tooltip">The data needed to create a tooltip of the model's material cost</param>
		/// <returns>A handle for building the shear panel cost</returns>
		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		/// <summary>
		/// Creates a material part codes view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the part codes handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <param name="partCodeValue">The part code of a model's material (if it exists)</param>
		/// <param name="tooltip">The data needed to create a tooltip of the model's material part code</param>
		/// <returns>A handle for building the shear panel component group</returns>
		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		/// <summary>
		/// Creates an application view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the application handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <param name="appCat">The category for which the application handle applies</param>
		/// <returns>A handle for building the shear panel application</returns>
		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), appCat);
		}

		/// <summary>
		/// Creates an aggregate view handle from a material handle and related data
		/// </summary>
		/// <param name="materialHandle">The material for which the aggregate handle is needed</param>
		/// <param name="data">The data handle for accessing the data model</param>
		/// <param name="aggregate">The aggregate for which the aggregate handle applies</param>
		/// <param name="inInventory">Whether or not the aggregate is in the inventory</param>
		/// <returns>A handle for building the shear panel aggregate</returns>
		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem((ShearPanelHandle)materialHandle, data.GetManufacturerName(((ShearPanelHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		/// <summary>
		/// Internal class to assist in sharing properties among all XXXItem classes
		/// </summary>
		sealed class PropertiesHolder
		{
			/// <summary>
			/// Unit conversions are done once at construction and cached as cells, so every item
			/// reads the same converted values without reconverting. The cells reflect the handle's
			/// values at the time of construction.
			/// </summary>
			public PropertiesHolder(ShearPanelHandle materialHandle, string manufacturer)
			{
				this._materialHandle = materialHandle;
				_manufacturer = manufacturer;

				// Width is converted with the ActualWidthSmall property type, matching the type
				// used for the width column and filter.
				_width = PredefinedPropertyType.ActualWidthSmall.Convert(materialHandle.ActualWidth);
				_nominalWallHeigth = PredefinedPropertyType.NominalWallHeight.Convert(materialHandle.NominalWallHeight);
				_panelHeigth = PredefinedPropertyType.PanelHeight.Convert(materialHandle.PanelHeight);
				_panelThickness = PredefinedPropertyType.PanelThickness.Convert(materialHandle.PanelThickness);
				_useType = PredefinedPropertyType.UseType.Convert(materialHandle.UseType);
				_weight = PredefinedPropertyType.Weight.Convert(materialHandle.Weight);
			}

			private readonly ShearPanelHandle _materialHandle;
			readonly RealCell _weight;
			readonly RealCell _width;
			readonly RealCell _nominalWallHeigth;
			readonly RealCell _panelHeigth;
			readonly RealCell _panelThickness;
			private readonly string _useType;
			private readonly string _manufacturer;
			public RealCell Width
			{
				get
				{
					return _width;
				}
			}

			public RealCell NominalWallHeight
			{
				get
				{
					return _nominalWallHeigth;
				}
			}

			public RealCell PanelHeight
			{
				get
				{
					return _panelHeigth;
				}
			}

			public RealCell PanelThickness
			{
				get
				{
					return _panelThickness;
				}
			}

			public string UseType
			{
				get
				{
					return _useType;
				}
			}

			public string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public RealCell Weight
			{
				get
				{
					return _weight;
				}
			}

			/// <summary>
			/// Series is the one property not cached; it is read from the handle on each access.
			/// </summary>
			public string Series
			{
				get
				{
					return _materialHandle.Series;
				}
			}
		}

		/// <summary>
		/// Each view item forwards its shear panel columns to a shared PropertiesHolder, so all
		/// views show identical converted values.
		/// </summary>
		sealed class MaterialDisplayItem : MaterialDisplayHandle
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}

			public MaterialDisplayItem(ShearPanelHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		/// <summary>
		/// Forwards to the holder in the same way as the display item; the base keeps the inventory
		/// flag.
		/// </summary>
		sealed class InventoryItem : InventoryHandle
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}

			public InventoryItem(ShearPanelHandle materialHandle, string manufacturer, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		/// <summary>
		/// Cost rows forward their columns to the holder. Copies made for aggregates share the
		/// parent's holder.
		/// </summary>
		sealed class CostItem : MaterialCostItem
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}

			public CostItem(ShearPanelHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// An aggregate copy reuses the parent's PropertiesHolder instead of converting again,
			/// and passes the parent's material to the base along with the aggregate.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_props = parentItem._props;
			}

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
			{
				// An aggregate may only be built for the same material as this item; any other id
				// throws ArgumentOutOfRangeException before an item is created.
				if (aggregateHandle.MaterialId != this.MaterialId)
					throw new ArgumentOutOfRangeException("Material id mismatch");
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		/// <summary>
		/// Part code rows forward their columns to the holder. Copies made for aggregates share the
		/// parent's holder.
		/// </summary>
		sealed class PartCodeItem : MaterialPartCodeItem
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}

			public PartCodeItem(ShearPanelHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}

			/// <summary>
			/// Unlike the cost copy, the base receives only the aggregate handle, not the parent's
			/// material; the property cells are still shared from the parent.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_props = parentItem._props;
			}

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
			{
				// The same material id check applies as for cost items; a mismatch throws before
				// any item is created.
				if (aggregateHandle.MaterialId != this.MaterialId)
					throw new ArgumentOutOfRangeException("Material id mismatch");
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		/// <summary>
		/// Application rows forward their columns to the holder; the category node goes to the
		/// base.
		/// </summary>
		sealed class ApplicationItem : ApplicationHandle
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}
			public ApplicationItem(ShearPanelHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle,appCat)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}
		}

		/// <summary>
		/// Aggregate rows forward their columns to the holder; the aggregate and inventory flag go
		/// to the base.
		/// </summary>
		sealed class AggregateItem : AggregateItemHandle
		{
			private readonly PropertiesHolder _props;

			public override RealCell Width
			{
				get
				{
					return _props.Width;
				}
			}

			public override RealCell NominalWallHeight
			{
				get
				{
					return _props.NominalWallHeight;
				}
			}

			public override RealCell PanelHeight
			{
				get
				{
					return _props.PanelHeight;
				}
			}

			public override RealCell PanelThickness
			{
				get
				{
					return _props.PanelThickness;
				}
			}
			public override string UseType
			{
				get { return _props.UseType; }
			}

			public override string Manufacturer
			{
				get
				{
					return _props.Manufacturer;
				}
			}

			public override string Series
			{
				get
				{
					return _props.Series;
				}
			}

			public override RealCell Weight
			{
				get
				{
					return _props.Weight;
				}
			}

			public AggregateItem(ShearPanelHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate,inInventory)
			{
				_props = new PropertiesHolder(materialHandle, manufacturer);
			}

		}
	}
}
