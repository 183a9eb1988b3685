/*
 * Steel formed materials are exposed to the model access layer here. The category reports one
 * material type and wraps each typed provider in a SteelFormedHandle. It builds display,
 * inventory, cost, part code, application and aggregate items, each carrying the manufacturer name
 * looked up through DataHandle when the item is created. Manufacturer is the only property offered
 * for display, filtering and text lookup. Every factory method casts the incoming MaterialHandle
 * to SteelFormedHandle, so a handle of another category fails with InvalidCastException.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelProvider;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Typed category handle binding the SteelFormed model to SteelFormedHandle; the base class
	/// receives the category provider and supplies MaterialCollection.
	/// </summary>
	public sealed class SteelFormedCategoryHandle : TypedMaterialCategoryHandle<SteelFormed, SteelFormedHandle>
	{
		/// <summary>
		/// Iterator yielding exactly one value, so this category matches only
		/// MaterialType.SteelFormed.
		/// </summary>
		public override IEnumerable<MaterialType> MaterialTypes
		{
			get
			{
				yield return MaterialType.SteelFormed;
			}
		}

		public SteelFormedCategoryHandle(
			ITypedMaterialCategoryProvider<SteelFormed> materialCategoryProvider
			)
			: base(materialCategoryProvider)
		{ }

        /// <summary>
        /// Called with each typed provider to produce the per-material handle this category works
        /// with.
        /// </summary>
        public override SteelFormedHandle CreateHandle(ITypedMaterialProvider<SteelFormed> materialProvider)
        {
            return new SteelFormedHandle(materialProvider);
        }

        /// <summary>
        /// The propertyTypes argument is not consulted; the result is always the single
        /// Manufacturer property type.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new[]
            {
                PredefinedPropertyType.Manufacturer
			};
        }

        /// <summary>
        /// Builds one Manufacturer filter whose choices come from the distinct manufacturer ids of
        /// the given materials.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // The set removes duplicates, so three materials from two manufacturers yield two ids
            // passed to GetManufacturerFilterValues; an empty material list yields an empty set.
            var manufactureIdSet = new HashSet<Guid>();
            foreach (var mat in materials)
            {
                // Every element must be a SteelFormedHandle or the cast throws.
                var material = (SteelFormedHandle)mat;
                manufactureIdSet.Add(material.ManufacturerId);
            }

            // The predicate unboxes the filter value as a Guid, so filter values must be boxed
            // Guids, and it keeps materials whose ManufacturerId equals that value.
            return new[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufactureIdSet), (m, v) => ((SteelFormedHandle)m).ManufacturerId == (Guid)v),
            };
        }

        /// <summary>
        /// Quantities for this category are counted in length pieces.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.LengthPiece;
        }

        /// <summary>
        /// This category has no enum-valued properties, so every lookup yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// No real-valued properties exist here either, so the result is always null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Only the Manufacturer property is answered; any other property id, or a key matching no
        /// material, returns null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear scan of the category's materials, skipping entries that are not
            // SteelFormedHandle, taking the first whose Key equals matKey.
            var omh = MaterialCollection.OfType<SteelFormedHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (omh != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    // Resolves the stored manufacturer id to its display name through the data
                    // handle.
                    return dataHandle.GetManufacturerName(omh.ManufacturerId);
                }
            }

            return null;
        }

        /// <summary>
        /// Produces a length dimension whose two numeric arguments are both zero, whatever the
        /// material.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var ah = (SteelFormedHandle)materialHandle;

            return MaterialDimension.CreateLength(materialHandle, 0, 0);
        }

        /// <summary>
        /// This factory and the five after it resolve the manufacturer name once, at creation, so
        /// the item keeps that string even if the manufacturer data changes later.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), inInventory);
        }

        /// <summary>
        /// The cost item can later be turned into an aggregate variant through MakeAggregate.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((SteelFormedHandle)materialHandle, data.GetManufacturerName(((SteelFormedHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        #region ITEM_SUBCLASSES

        /// <summary>
        /// Display row exposing the manufacturer name fixed at construction; naming via
        /// useOriginalName is left to the base class.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly SteelFormedHandle _materialHandle;

            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public MaterialDisplayItem(
                SteelFormedHandle materialHandle,
                string manufacturer,
                bool useOriginalName
			)
                : base(materialHandle, useOriginalName)
            {
				_materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Inventory row whose manufacturer name is captured when the category creates it.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly SteelFormedHandle _materialHandle;

            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public InventoryItem(SteelFormedHandle materialHandle,  string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
				_materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Cost row holding the steel formed handle and manufacturer name so aggregate copies can
        /// reuse them.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly SteelFormedHandle _materialHandle;

            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public CostItem(SteelFormedHandle materialHandle,  string manufacturer, ICostInfo costInfo, string tooltip)
                : base((MaterialHandle)materialHandle, costInfo, tooltip)
            {
				_materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// Copy used only by MakeAggregate: the base gets the aggregate handle plus the
            /// parent's Material, and the handle and name are taken from the parent.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
				_materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }

            /// <summary>
            /// Derives an aggregate cost row for the same material with new cost info and tooltip.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // The aggregate must belong to this item's material; a different MaterialId throws
                // ArgumentOutOfRangeException before anything is built.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part code row mirroring CostItem, carrying a part code value instead of cost info.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly SteelFormedHandle _materialHandle;

            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public PartCodeItem(SteelFormedHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base((MaterialHandle)materialHandle, partCodeValue, tooltip)
            {
				_materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// The base receives only the aggregate handle, part code value and tooltip; the handle
            /// and manufacturer name come from the parent item.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
				_materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material check as in CostItem: a mismatched MaterialId throws before the
                // copy is made.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application row tying the material to an application category node, with the
        /// manufacturer name captured at creation.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly SteelFormedHandle _materialHandle;

            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public ApplicationItem(SteelFormedHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Row for a material inside an aggregate product, keeping the manufacturer name and the
        /// inventory flag passed in.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly SteelFormedHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public AggregateItem(SteelFormedHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
				_materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        #endregion ITEM_SUBCLASSES
    }
}
