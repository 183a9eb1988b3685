/*
 * Category handle for wall bracing materials. It creates WallBracingHandle instances and exposes
 * width and thickness accessors plus a manufacturer filter. It answers property value queries by
 * finding the handle with a matching key in the lazily built MaterialCollection. It also builds
 * display, inventory, cost, part code, application and aggregate items. Each item factory casts
 * the incoming MaterialHandle to WallBracingHandle and resolves the manufacturer name through
 * DataHandle once, so the item keeps that name as a fixed string.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class WallBracingCategoryHandle : TypedMaterialCategoryHandle<WallBracing, WallBracingHandle>, ILormeNixCompositeMemberCategory
	{
		#region Public Properties

		public override IEnumerable<MaterialType> MaterialTypes
		{
			// Iterator that yields exactly one material type.
			get { yield return MaterialType.WallBracing; }
		}

		public override bool ShowAliasColumn
		{
			get { return false; }
		}

		#endregion Public Properties

		#region Constructors

		public WallBracingCategoryHandle(ITypedMaterialCategoryProvider<WallBracing> materialCategoryProvider)
			: base(materialCategoryProvider)
		{
		}

		#endregion Constructors

		#region Public Methods

		public override WallBracingHandle CreateHandle(ITypedMaterialProvider<WallBracing> materialProvider)
		{
			return new WallBracingHandle(materialProvider);
		}

		/// <summary>
		/// Only the manufacturer is listed for display, whatever propertyTypes contains.
		/// </summary>
		public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
		{
			yield return PredefinedPropertyType.Manufacturer;
		}

		public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
		{
			// Each accessor casts its argument to WallBracingHandle, so invoking it with another
			// handle type throws InvalidCastException.
			yield return new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((WallBracingHandle)m).Width);
			yield return new RealAccessor(PredefinedPropertyType.ThicknessSmall, m => ((WallBracingHandle)m).Thickness);
		}

		public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
		{
			// The HashSet drops repeated ids, so three materials from two manufacturers give two
			// filter values. The foreach casts each element to WallBracingHandle and throws
			// InvalidCastException on any other handle type.
			HashSet<Guid> manufacturerIds = new HashSet<Guid>();
			foreach (WallBracingHandle mat in materials)
			{
				manufacturerIds.Add(mat.ManufacturerId);
			}
			// The predicate unboxes v as a Guid and compares it with the material's manufacturer
			// id.
			return new PropertyFilter[] { new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds),
				(m, v) => ((WallBracingHandle)m).ManufacturerId == (Guid)v) };
		}

		public override UnitBaseGroup GetUnitBaseGroup()
		{
			return UnitBaseGroup.LengthPiece;
		}

		public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// This category has no enum-valued properties, so the result is null for every id.
			return null;
		}

		public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			// Linear search by key, and reading MaterialCollection builds the collection on first
			// use. An unknown key, or a property id not matched below, yields null.
			WallBracingHandle materialHandle = MaterialCollection.OfType<WallBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			if (materialHandle != null)
			{
				// The ids matched here are the Tiny variants. LengthTiny and MassPerLength have no
				// counterpart in GetPropertyAccessors.
				if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
				{
					return materialHandle.Width;
				}
				if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
				{
					return materialHandle.Length;
				}
				if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
				{
					return materialHandle.MassPerLength;
				}
				if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
				{
					return materialHandle.Thickness;
				}
			}
			return null;
		}

		public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
		{
			WallBracingHandle materialHandle = MaterialCollection.OfType<WallBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
			// Only the manufacturer has a text value, and its name is looked up from the id on
			// each call.
			if (materialHandle != null && propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
			{
				return dataHandle.GetManufacturerName(materialHandle.ManufacturerId);
			}
			return null;
		}

		#region Create Item

		public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
		{
			WallBracingHandle handle = (WallBracingHandle)materialHandle;
			// The cast throws InvalidCastException for any other handle type. The length is taken
			// from the handle's Length, and 0.0f is passed as the last argument.
			return MaterialDimension.CreateLength(materialHandle, handle.Length, 0.0f);
		}

		#region Material Display

		public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, Boolean useOriginalName)
		{
			// The manufacturer name is resolved now and stored in the item, so the item's
			// Manufacturer keeps returning that string.
			return new MaterialDisplayItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), useOriginalName);
		}

		/// <summary>
		/// Display item that only adds a fixed manufacturer name on top of MaterialDisplayHandle.
		/// </summary>
		public class MaterialDisplayItem : MaterialDisplayHandle
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public MaterialDisplayItem(WallBracingHandle materialHandle, String manufacturer, Boolean useOriginalName)
				: base(materialHandle, useOriginalName)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}
		}

		#endregion Material Display

		#region Inventory

		public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, Boolean inInventory, String color)
		{
			//color ignored
			return new InventoryItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), inInventory);
		}


		private class InventoryItem : InventoryHandle
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public InventoryItem(WallBracingHandle materialHandle, String manufacturer, Boolean inInventory)
				: base(materialHandle, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}
		}

		#endregion Inventory

		#region Cost

		public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, String tooltip)
		{
			return new CostItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), costInfo, tooltip);
		}

		/// <summary>
		/// Cost item that carries the manufacturer name. MakeAggregate produces a copy bound to an
		/// aggregate product.
		/// </summary>
		private class CostItem : MaterialCostItem
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public CostItem(WallBracingHandle materialHandle, String manufacturer, ICostInfo costInfo, String tooltip)
				: base(materialHandle, costInfo, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			/// <summary>
			/// Aggregate form that reuses the parent's material handle and manufacturer name and
			/// passes the parent's Material to the base with the aggregate, so no new manufacturer
			/// lookup happens.
			/// </summary>
			private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
				: base(aggregateHandle, parentItem.Material, costInfo, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
			}

			public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
			{
				// If aggregateHandle.MaterialId differs from this item's MaterialId,
				// ArgumentOutOfRangeException is thrown and no item is created.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new CostItem(this, aggregateHandle, costInfo, tooltip);
			}
		}

		#endregion Cost

		#region PartCodes

		public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, String tooltip)
		{
			return new PartCodeItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
		}

		private class PartCodeItem : MaterialPartCodeItem
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public PartCodeItem(WallBracingHandle materialHandle, String manufacturer, PartCodeValueHandle partCodeValue, String tooltip)
				: base(materialHandle, partCodeValue, tooltip)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}

			/// <summary>
			/// Unlike CostItem's aggregate constructor, this one gives the base only the aggregate
			/// handle, part code value and tooltip, without the parent's material.
			/// </summary>
			private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
				: base(aggregateHandle, partCodeValue, tooltip)
			{
				_materialHandle = parentItem._materialHandle;
				_manufacturer = parentItem._manufacturer;
			}

			public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
			{
				// Same material id guard as CostItem.MakeAggregate.
				if (aggregateHandle.MaterialId != this.MaterialId) { throw new ArgumentOutOfRangeException("Material id mismatch"); }
				return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
			}
		}

		#endregion PartCodes

		#region Application

		/// <summary>
		/// Builds an application item for the given category node, with the manufacturer name
		/// captured now.
		/// </summary>
		public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
		{
			return new ApplicationItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), appCat);
		}

		public class ApplicationItem : ApplicationHandle
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public ApplicationItem(WallBracingHandle materialHandle, String manufacturer, ApplicationCategoryNode appCat)
				: base(materialHandle, appCat)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}
		}

		#endregion Application

		#region Aggregate

		public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, Boolean inInventory)
		{
			// Builds the aggregate row straight from the material handle and aggregate product.
			// Unlike MakeAggregate, it checks no material id here.
			return new AggregateItem((WallBracingHandle)materialHandle, data.GetManufacturerName(((WallBracingHandle)materialHandle).ManufacturerId), aggregate, inInventory);
		}

		private class AggregateItem : AggregateItemHandle
		{
			private readonly WallBracingHandle _materialHandle;
			private readonly String _manufacturer;
			public override String Manufacturer
			{
				get { return _manufacturer; }
			}

			public AggregateItem(WallBracingHandle materialHandle, String manufacturer, AggregateProductHandle aggregate, Boolean inInventory)
				: base(materialHandle, aggregate, inInventory)
			{
				_materialHandle = materialHandle;
				_manufacturer = manufacturer;
			}
		}

		#endregion Aggregate

		#endregion Create Item

		#endregion Public Methods
	}
}
