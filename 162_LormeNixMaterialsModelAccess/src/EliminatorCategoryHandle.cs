/*
 * Supplies the eliminator material category. It builds typed EliminatorHandle objects from
 * providers, names the properties to show and filter on, and answers property queries by material
 * key. It also wraps a material handle into display, inventory, cost, part code, application and
 * aggregate items. Each wrapping factory casts the incoming MaterialHandle to EliminatorHandle,
 * looks up the manufacturer name once through the DataHandle, and passes both to a nested item
 * class that keeps the name for its Manufacturer property. Property queries search
 * MaterialCollection, so they only return values for materials that collection holds.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Defines the <see cref="EliminatorCategoryHandle" />
    /// </summary>
    public sealed class EliminatorCategoryHandle : TypedMaterialCategoryHandle<Eliminator, EliminatorHandle>
    {
        /// <summary>
        /// Yields exactly one material type, so this category covers eliminators alone; the
        /// iterator runs again on each enumeration.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.Eliminator; }
        }

        /// <summary>
        /// The alias column is hidden outright for two region types; for every other region type it
        /// depends on the alias licence check.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                RegionType regionType = RegionType;
                // Subtracting one and casting to unsigned folds a two-sided range test into one
                // comparison. Underlying values 1 and 2 give 0 and 1 and pass. Value 0 wraps to
                // uint.MaxValue and value 3 gives 2, so both fall through to the licence check.
                if ((uint)((int)regionType - 1) <= 1u)
                {
                    return false;
                }
                return IsAliasLicensed();
            }
        }

        /// <summary>
        /// The category declares no fields of its own; the provider goes straight to the base
        /// class.
        /// </summary>
        public EliminatorCategoryHandle(ITypedMaterialCategoryProvider<Eliminator> materialCategoryProvider)
                : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Wraps the typed eliminator provider in a new EliminatorHandle on every call; nothing is
        /// cached here.
        /// </summary>
        public override EliminatorHandle CreateHandle(ITypedMaterialProvider<Eliminator> materialProvider)
        {
            return new EliminatorHandle(materialProvider);
        }

        /// <summary>
        /// The list is fixed: manufacturer is the only display property for eliminators.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer
            };
        }

        /// <summary>
        /// Can be overridden to provide property filter values that are more targetted than the default
        /// which is to include all values for the property type, regardless of whether a value is on a material in the category.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Collects distinct manufacturer ids, so the filter offers only manufacturers present
            // on the given materials. With three materials from two manufacturers the set holds
            // two ids; an empty material sequence leaves it empty.
            HashSet<Guid> manufacturerIds = new HashSet<Guid>();
            // The foreach casts every element to EliminatorHandle, so the sequence must contain
            // only eliminator handles or an InvalidCastException is thrown.
            foreach (EliminatorHandle handle in materials)
            {
                manufacturerIds.Add(handle.ManufacturerId);
            }
            // The predicate unboxes the chosen filter value as a Guid, so the values from
            // GetManufacturerFilterValues must carry manufacturer ids. A material matches when its
            // id equals the chosen one.
            return new PropertyFilter[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds),
                    delegate(MaterialHandle m, object v) { return ((EliminatorHandle)m).ManufacturerId == (Guid)v; }),
            };
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// No eliminator property is reported as an enum, so every property id yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search of the category's collection for the first handle whose key equals
            // matKey; a key not in the collection gives null for every property id.
            EliminatorHandle handle = this.MaterialCollection.OfType<EliminatorHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                // Each of the four dimension property ids maps to the matching handle value. Any
                // other id, manufacturer included, falls through to null.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                    return handle.Depth;
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return handle.Width;
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                    return handle.Length;
                if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                    return handle.Thickness;
            }
            return null;
        }

        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Same key lookup as for real values. Only the manufacturer id is answered as text,
            // resolved to a name through the DataHandle; every other id returns null.
            EliminatorHandle handle = this.MaterialCollection.OfType<EliminatorHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(handle.ManufacturerId);
            }
            return null;
        }

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The manufacturer name is resolved here, once, and stored in the item, so later reads
            // of Manufacturer do no lookup. A handle of another material type throws
            // InvalidCastException at the cast.
            return new MaterialDisplayItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // Builds an inventory row from the cast handle, the resolved manufacturer name and the
            // in-inventory flag.
            return new InventoryItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Cost items get the name up front so that aggregates made from them can copy it
            // rather than resolve it again.
            return new CostItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Part code items follow the same pattern: name resolved once, then stored with the
            // part code value and tooltip.
            return new PartCodeItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Application items pair the handle and resolved name with the application category
            // node passed to the base.
            return new ApplicationItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Aggregate items receive the aggregate product and inventory flag along with the
            // resolved name.
            return new AggregateItem((EliminatorHandle)materialHandle, data.GetManufacturerName(((EliminatorHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        /// <summary>
        /// Defines the <see cref="MaterialDisplayItem" />
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly EliminatorHandle _materialHandle;
            /// <summary>
            /// Manufacturer name supplied by the category at creation; the Manufacturer override
            /// returns it directly.
            /// </summary>
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public MaterialDisplayItem(EliminatorHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Defines the <see cref="InventoryItem" />
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly EliminatorHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public InventoryItem(EliminatorHandle materialHandle, string manufacturer, bool inInventory)
                    : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Defines the <see cref="CostItem" />
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly EliminatorHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public CostItem(EliminatorHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// Aggregate variant: passes the aggregate and the parent's material to the base, and
            /// copies the parent's handle and manufacturer name instead of resolving the name
            /// again.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate may only be derived for the same material; a different MaterialId
                // throws ArgumentOutOfRangeException before any item is built.
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Describes an individual material that has been extended for part code display.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly EliminatorHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public PartCodeItem(EliminatorHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// Unlike the cost variant, this passes only the aggregate, part code value and tooltip
            /// to the base. The handle and manufacturer name are copied from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material id guard as for cost items: a mismatch throws before the aggregate
                // part code item exists.
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Defines the <see cref="ApplicationItem" />
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly EliminatorHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ApplicationItem" /> class.
            /// </summary>
            public ApplicationItem(EliminatorHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }

        /// <summary>
        /// Defines the <see cref="AggregateItem" />
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly EliminatorHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            /// <summary>
            /// Passes the handle, aggregate product and in-inventory flag to the base, and keeps
            /// the resolved manufacturer name for the Manufacturer override.
            /// </summary>
            public AggregateItem(EliminatorHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }
    }
}
