/*
 * Adapts rolled strip bracing materials to the generic typed material category framework by
 * supplying a handle factory, display columns, property accessors, filters, property lookups and
 * the wrapper items used in display, inventory, cost, part code, application and aggregate views.
 * Each Create method casts the incoming MaterialHandle to RolledStripBracingHandle, which throws
 * InvalidCastException for any other handle type. It then resolves the manufacturer name through
 * the DataHandle and hands both to a nested item. Each item keeps that name as a fixed string, and
 * every item except MaterialDisplayItem reads Description from the handle on each access. Property
 * lookups by MaterialKey scan MaterialCollection for the first matching handle and return null
 * when nothing matches.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RolledStripBracingCategoryHandle
    : TypedMaterialCategoryHandle<RolledStripBracing, RolledStripBracingHandle>
    {
        /// <summary>
        /// Wraps a handle for display together with a manufacturer name that is fixed when the item
        /// is built; the base class receives the handle and the useOriginalName flag.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public override string Manufacturer { get { return _manufacturer; } }
            public MaterialDisplayItem(RolledStripBracingHandle materialHandle, string manufacturer, bool useOriginalName) :
                base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }
        /// <summary>
        /// Inventory row whose Manufacturer is the name captured at construction, while Description
        /// is read from the handle each time, so it follows the handle rather than a snapshot.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public InventoryItem(RolledStripBracingHandle materialHandle, string manufacturer, bool inInventory) :
                base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Description
            {
                get { return _materialHandle.Description; }
            }
        }
        /// <summary>
        /// Cost row with two construction paths: the public constructor for a plain material, and
        /// the private one that MakeAggregate uses to derive a row for an aggregate product.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public CostItem(RolledStripBracingHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip) :
                base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
            /// <summary>
            /// Copies the handle and manufacturer name from the parent row instead of looking them
            /// up again, so the aggregate row shows the same manufacturer without needing a
            /// DataHandle.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }
            public override string Manufacturer
            {
                get { return _manufacturer; }
            }
            public override string Description
            {
                get { return _materialHandle.Description; }
            }
            /// <summary>
            /// Only accepts an aggregate of the same material: if aggregateHandle.MaterialId
            /// differs from this row's MaterialId, an ArgumentOutOfRangeException is thrown and no
            /// row is created.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }
        /// <summary>
        /// Part code row built the same way as CostItem: a public constructor for a material and a
        /// private one reached only through MakeAggregate.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public PartCodeItem(RolledStripBracingHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip) :
                base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
            /// <summary>
            /// Reuses the parent's handle and manufacturer name for the aggregate row.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) 
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }
            public override string Manufacturer
            {
                get { return _manufacturer; }
            }
            public override string Description
            {
                get { return _materialHandle.Description; }
            }
            /// <summary>
            /// Same material id guard as CostItem.MakeAggregate: a mismatched aggregate throws
            /// instead of producing a row.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        /// <summary>
        /// Application row pairing the handle with an application category node and a fixed
        /// manufacturer name.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public ApplicationItem(RolledStripBracingHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat) :
                base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Description
            {
                get { return _materialHandle.Description; }
            }
        }
        /// <summary>
        /// Aggregate row carrying the aggregate product and inventory flag to the base, with
        /// Manufacturer fixed and Description read from the handle.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly RolledStripBracingHandle _materialHandle;
            private readonly string _manufacturer;
            public AggregateItem(RolledStripBracingHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory) :
                base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Description
            {
                get { return _materialHandle.Description; }
            }
        }
        /// <summary>
        /// Iterator that yields exactly one material type, so this category covers only rolled
        /// strip bracing.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.RolledStripBracing; }
        }

        /// <summary>
        /// Both conditions must hold: with an alias licence but any region other than
        /// United_States, the column stays hidden.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                return IsAliasLicensed() && RegionType == RegionType.United_States;
            }
        }

        public RolledStripBracingCategoryHandle(ITypedMaterialCategoryProvider<RolledStripBracing> materialCategoryProvider) :
            base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Factory the base class uses to wrap each typed material provider in a
        /// RolledStripBracingHandle.
        /// </summary>
        public override RolledStripBracingHandle CreateHandle(ITypedMaterialProvider<RolledStripBracing> materialProvider)
        {
            return new RolledStripBracingHandle(materialProvider);
        }

        /// <summary>
        /// Get a list of MaterialPropertyType from the display list property.
        /// </summary>
        /// <returns>IEnumerable of MaterialPropertyType</returns>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // The display list is fixed at two columns, Description then Manufacturer, in that
            // order.
            return new MaterialPropertyType[] 
            { 
                PredefinedPropertyType.Description,
                PredefinedPropertyType.Manufacturer,
            };
        }
        /// <summary>
        /// Lazy sequence of accessors for width and thickness; each lambda casts its argument, so
        /// it must only be applied to RolledStripBracingHandle instances.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            yield return new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((RolledStripBracingHandle)m).Width);
            yield return new RealAccessor(PredefinedPropertyType.ThicknessSmall, m => ((RolledStripBracingHandle)m).Thickness);
        }
        /// <summary>
        /// Builds the manufacturer and description filters from a single pass over materials; the
        /// foreach casts every element, so a handle of another type throws InvalidCastException,
        /// and an empty input yields both filters with no values.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // The sets remove duplicates: three materials from one manufacturer contribute a
            // single id, and repeated descriptions appear once.
            HashSet<Guid> manufacturers = new HashSet<Guid>();
            HashSet<string> descriptions = new HashSet<string>();
            foreach (RolledStripBracingHandle rsbHandle in materials)
            {
                manufacturers.Add(rsbHandle.ManufacturerId);
                descriptions.Add(rsbHandle.Description);
            }
            // Manufacturer choices are turned into filter values by the DataHandle from the id
            // set, while description choices are sorted and use the same string as both label and
            // value; each predicate matches a material by equality with the chosen value.
            return new PropertyFilter[] 
            { 
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturers), (m,v)=> ((RolledStripBracingHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.Description, descriptions.OrderBy(v=>v).Select(v=>new FilterValue(v,v)), (m,v)=> ((RolledStripBracingHandle)m).Description == (string)v),
            };
        }

        /// <summary>
        /// Rolled strip bracing is measured in the LengthPiece unit group.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.LengthPiece;
        }

        /// <summary>
        /// No enum properties exist for this category, so every request yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Looks up the first handle in MaterialCollection whose Key equals matKey; an unknown key
        /// or a property id other than width, mass per length or thickness returns null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            RolledStripBracingHandle materialHandle = MaterialCollection.OfType<RolledStripBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (materialHandle != null)
            {
                // Each recognised property id maps to one numeric member of the handle.
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return materialHandle.Width;
                else if (propertyId == PredefinedPropertyType.MassPerLength.PropertyTypeID)
                    return materialHandle.MassPerLength;
                else if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                    return materialHandle.Thickness;
            }
            return null;
        }

        /// <summary>
        /// Same first-match lookup as GetRealPropertyValue; only Manufacturer and Description are
        /// answered, and anything else returns null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            RolledStripBracingHandle materialHandle = MaterialCollection.OfType<RolledStripBracingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (materialHandle != null)
            {
                // The manufacturer name is resolved through dataHandle on every call rather than
                // cached.
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(materialHandle.ManufacturerId);
                if (propertyId == PredefinedPropertyType.Description.PropertyTypeID)
                    return materialHandle.Description;
            }
            return null;
        }

        /// <summary>
        /// Produces a length dimension with zero for both numeric arguments; the cast throws if the
        /// handle is not a RolledStripBracingHandle.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            RolledStripBracingHandle milTimberMaterialHandle = (RolledStripBracingHandle)materialHandle;

            return MaterialDimension.CreateLength(materialHandle, 0f, 0f);
        }

        /// <summary>
        /// This and the following Create methods share one pattern: cast the handle, resolve the
        /// manufacturer name from its ManufacturerId through data, and pass both to the matching
        /// nested item.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        /// <summary>
        /// The inventory flag is passed through to the item unchanged.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), inInventory);
        }

        /// <summary>
        /// The cost info and tooltip are passed to CostItem; aggregate cost rows are later derived
        /// from it through MakeAggregate.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// The part code value and tooltip are passed to PartCodeItem, which can later derive
        /// aggregate rows through MakeAggregate.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        /// <summary>
        /// The application category node is handed to ApplicationItem along with the resolved
        /// manufacturer name.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), appCat);
        }

        /// <summary>
        /// The aggregate product and inventory flag go to AggregateItem along with the resolved
        /// manufacturer name.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((RolledStripBracingHandle)materialHandle, data.GetManufacturerName(((RolledStripBracingHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
    }
}
