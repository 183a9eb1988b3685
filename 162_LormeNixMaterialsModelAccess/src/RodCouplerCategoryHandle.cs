/*
 * Adapts rod coupler materials to a generic material category framework. It reports one material
 * type, wraps typed providers in RodCouplerHandle instances, and exposes Diameter1, Diameter2 and
 * the manufacturer for display columns, accessors, filters and per-key value lookups. Each of the
 * six Create methods that take a MaterialHandle casts it to RodCouplerHandle, resolves the
 * manufacturer name through the DataHandle, and passes both to a private nested item class. That
 * class converts the two diameters into RealCell values once, in its constructor. The value
 * lookups search MaterialCollection linearly by MaterialKey on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Provides material handles and displays for <see cref="RodCoupler"/> materials.
	/// </summary>
	public sealed class RodCouplerCategoryHandle : TypedMaterialCategoryHandle<RodCoupler, RodCouplerHandle>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RodCouplerCategoryHandle"/> class.
		/// </summary>
		/// <param name="materialCategoryProvider">Provider for this instance of <see cref="RodCouplerCategoryHandle"/>.</param>
		public RodCouplerCategoryHandle(
			ITypedMaterialCategoryProvider<RodCoupler> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		/// <summary>
		/// Yields MaterialType.RodCoupler and nothing else, so this category covers exactly one
		/// material type.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get
			{
				yield return MaterialType.RodCoupler;
			}
		}

		#region Implementation

		/// <summary>
		/// Constant false for this category, whatever materials it holds.
		/// </summary>
		public override bool ShowAliasColumn
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds a new RodCouplerHandle on every call and does not cache it, so two calls with the
		/// same provider give two distinct handles.
		/// </summary>
		public override RodCouplerHandle CreateHandle(ITypedMaterialProvider<RodCoupler> materialProvider)
		{
			return new RodCouplerHandle(materialProvider);
		}

		/// <summary>
		/// The propertyTypes argument is ignored. The display columns are fixed as Diameter1
		/// followed by Diameter2.
		/// </summary>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			yield return PredefinedPropertyType.Diameter1;
			yield return PredefinedPropertyType.Diameter2;
		}

		/// <summary>
		/// The lambdas run later, when an accessor is read. Each one casts its MaterialHandle to
		/// RodCouplerHandle, so a handle of any other type throws InvalidCastException at that
		/// point.
		/// </summary>
		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			yield return new RealAccessor(PredefinedPropertyType.Diameter1, (MaterialHandle m) => ((RodCouplerHandle)m).Diameter1);
			yield return new RealAccessor(PredefinedPropertyType.Diameter2, (MaterialHandle m) => ((RodCouplerHandle)m).Diameter2);
		}

		/// <summary>
		/// Makes one pass over materials, collecting distinct manufacturer ids and diameters in
		/// hash sets. All three filters are returned even when materials is empty; they then just
		/// have no collected values. Example: Diameter1 values 12, 10, 12 leave the set {12, 10},
		/// which becomes the sorted filter values 10, 12.
		/// </summary>
		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			var manuIds = new HashSet<Guid>();
			var diams = new HashSet<float>();
			var diams2 = new HashSet<float>();

			foreach (var material in materials)
			{
				// Throws InvalidCastException if the sequence contains a material that is not a
				// RodCouplerHandle.
				var tensMat = (RodCouplerHandle)material;
				manuIds.Add(tensMat.ManufacturerId);
				diams.Add(tensMat.Diameter1);
				diams2.Add(tensMat.Diameter2);
			}

			// The diameter predicates compare floats for exact equality and unbox v as float,
			// which matches the float stored in each FilterValue. The manufacturer predicate
			// unboxes v as a Guid.
			return new PropertyFilter[]
			{
				new PropertyFilter(
					PredefinedPropertyType.Manufacturer,
					data.GetManufacturerFilterValues(manuIds),
					(MaterialHandle m, object v) => ((RodCouplerHandle)m).ManufacturerId == (Guid)v),
				new PropertyFilter(
					PredefinedPropertyType.Diameter1,
					diams.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Diameter1), v)),
					(MaterialHandle m, object v) => ((RodCouplerHandle)m).Diameter1 == (float)v),
				new PropertyFilter(
					PredefinedPropertyType.Diameter2,
					diams2.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Diameter2), v)),
					(MaterialHandle m, object v) => ((RodCouplerHandle)m).Diameter2 == (float)v),
			};
		}

		/// <summary>
		/// Rod couplers are counted in the Piece unit group.
		/// </summary>
		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.Piece;
		}

		/// <summary>
		/// This category has no enum-valued properties, so the result is null for every property id
		/// and key.
		/// </summary>
		public override Enum? GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			return null;
		}

		/// <summary>
		/// Returns the first RodCouplerHandle in MaterialCollection whose Key equals matKey. The
		/// result is null when no material matches or when propertyId is neither diameter id.
		/// </summary>
		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			RodCouplerHandle? material = MaterialCollection.OfType<RodCouplerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (material != null)
			{
				if (propertyId == PredefinedPropertyType.Diameter1.PropertyTypeID)
					return material.Diameter1;
				else if (propertyId == PredefinedPropertyType.Diameter2.PropertyTypeID)
					return material.Diameter2;
			}

			return null;
		}

		/// <summary>
		/// Only the Manufacturer property id yields text, resolved from the material's
		/// ManufacturerId through dataHandle. The collection search runs before the property id is
		/// checked.
		/// </summary>
		public override string? GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			RodCouplerHandle? material = MaterialCollection.OfType<RodCouplerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			return material != null && propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID ? dataHandle.GetManufacturerName(material.ManufacturerId) : null;
		}

		/// <summary>
		/// The handle is cast twice, once for the item and once for the manufacturer id, so a
		/// non-RodCouplerHandle fails before any item is built.
		/// </summary>
		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
		{
			return new MaterialDisplayItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), useOriginalName);
		}

		/// <summary>
		/// The color argument is not passed on to the inventory item.
		/// </summary>
		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string? color)
		{
			return new InventoryItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), inInventory);
		}

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
		{
			return new CostItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
		{
			return new PartCodeItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
		{
			return new AggregateItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((RodCouplerHandle)materialHandle, data.GetManufacturerName(((RodCouplerHandle)materialHandle).ManufacturerId), appCat);
		}

		/// <summary>
		/// Stores the manufacturer name and converts both diameters at construction. The getters
		/// return these cached cells rather than reading the handle again.
		/// </summary>
		private class MaterialDisplayItem : MaterialDisplayHandle
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public MaterialDisplayItem(RodCouplerHandle materialHandle, string manufacturer, bool useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				// Convert turns the raw float into the RealCell form of that property type; the
				// same two steps appear in every nested item constructor.
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}
		}

		/// <summary>
		/// Inventory row using the same caching pattern; inInventory is handled by the base class.
		/// </summary>
		private class InventoryItem : InventoryHandle
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public InventoryItem(RodCouplerHandle materialHandle, string manufacturer, bool inInventory)
				: base(materialHandle, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}
		}

		/// <summary>
		/// Cost row. The public constructor wraps a material directly, and the private one builds
		/// an aggregate-scoped copy for MakeAggregate.
		/// </summary>
		private class CostItem : MaterialCostItem
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public CostItem(RodCouplerHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			/// <summary>
			/// Reuses the parent's handle and manufacturer name, so no second name lookup is
			/// needed. The base receives both the aggregate and the parent's Material, and the
			/// diameters are reconverted from the shared handle.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}

			/// <summary>
			/// Throws ArgumentOutOfRangeException when the aggregate's MaterialId differs from this
			/// item's. Otherwise it returns a new child cost item tied to that aggregate.
			/// </summary>
			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip) => aggregateHandle.MaterialId != this.MaterialId ? throw new ArgumentOutOfRangeException("Material id mismatch") : (MaterialCostItem)new CostItem(this, aggregateHandle, costInfo, tooltip);
		}

		/// <summary>
		/// Part code row, with a public constructor for a material and a private one for aggregate
		/// copies.
		/// </summary>
		private class PartCodeItem : MaterialPartCodeItem
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public PartCodeItem(RodCouplerHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			/// <summary>
			/// Unlike CostItem's private constructor, this passes only aggregateHandle to the base
			/// and not the parent's material. Handle and manufacturer still come from the parent.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}

			/// <summary>
			/// Applies the same MaterialId guard as CostItem.MakeAggregate before it builds the
			/// aggregate-scoped part code item.
			/// </summary>
			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) => aggregateHandle.MaterialId != this.MaterialId ? throw new ArgumentOutOfRangeException("Material id mismatch") : (MaterialPartCodeItem)new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
		}

		/// <summary>
		/// Aggregate row, combining a material with its AggregateProductHandle; the aggregate and
		/// inInventory go to the base constructor.
		/// </summary>
		private class AggregateItem : AggregateItemHandle
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;

			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public AggregateItem(RodCouplerHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}
		}

		/// <summary>
		/// Application row tied to an ApplicationCategoryNode. The manufacturer name and diameter
		/// cells are fixed at construction, like the other items.
		/// </summary>
		private class ApplicationItem : ApplicationHandle
		{
			private readonly RodCouplerHandle _materialHandle;
			private readonly string _manufacturer;
			private readonly RealCell _diameter1;
			private readonly RealCell _diameter2;

			public ApplicationItem(RodCouplerHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
				_diameter1 = PredefinedPropertyType.Diameter1.Convert(_materialHandle.Diameter1);
				_diameter2 = PredefinedPropertyType.Diameter2.Convert(_materialHandle.Diameter2);
			}

			public override string Manufacturer
			{
				get
				{
					return _manufacturer;
				}
			}

			public override RealCell Diameter1
			{
				get
				{
					return _diameter1;
				}
			}

			public override RealCell Diameter2
			{
				get
				{
					return _diameter2;
				}
			}
		}

		#endregion
	}
}
