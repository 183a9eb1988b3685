/*
 * Supplies the stabilizer category: one material type, no display columns, no filters, piece-based
 * units, and property lookups read from StabilizerHandle instances. The Create methods cast the
 * incoming MaterialHandle to StabilizerHandle and wrap it in a nested item class. Only the cost
 * item receives a resolved manufacturer name and overrides a display property. Cost and part-code
 * items can also produce aggregate copies, but only for an aggregate with the same material id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Sealed category for Stabilizer materials. Lookups below search the inherited
    /// MaterialCollection by key.
    /// </summary>
    public sealed class StabilizerCategoryHandle : TypedMaterialCategoryHandle<Stabilizer, StabilizerHandle>
    {
        public StabilizerCategoryHandle(ITypedMaterialCategoryProvider<Stabilizer> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> for the <see cref="MaterialType"/>s that are managed by this <see cref="MaterialCategoryHandle"/>.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Stabilizer;
            }
        }

        /// <summary>
        /// Implements <see cref="MaterialCategoryHandle.ShowAliasColumn"/>.
        /// Stabilizers are included in the StockAndScrap region, but not the StockOnly region.
        /// </summary>
        public override bool ShowAliasColumn
        {
            // RegionType is read once into a local, so both comparisons test the same value. The
            // alias column is possible only in the StockAndScrap and UsageHistory regions, and
            // every other region returns false without querying the licence.
            get
            {
                var regionType = RegionType;
                if (regionType != RegionType.StockAndScrap && regionType != RegionType.UsageHistory)
                {
                    return false;
                }
                return IsAliasLicensed();
            }
        }

        /// <summary>
        /// Overrides no display properties, so every value shown comes from the
        /// MaterialDisplayHandle base.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly StabilizerHandle _materialHandle;

            public MaterialDisplayItem(StabilizerHandle materialHandle, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
            }
        }

        /// <summary>
        /// Takes no colour. CreateItem does not forward its colour argument, so stabilizer
        /// inventory rows use the two-argument InventoryHandle base.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly StabilizerHandle _materialHandle;


            public InventoryItem(StabilizerHandle materialHandle, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
            }
        }

        /// <summary>
        /// The only stabilizer wrapper that exposes a manufacturer. CreateCost resolves the name
        /// before constructing it.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly StabilizerHandle _materialHandle;
            private readonly string _manufacturer;

            public override string Manufacturer { get { return _manufacturer; } }

            public CostItem(StabilizerHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// The aggregate copy keeps the parent's handle and manufacturer name, and passes the
            /// parent's Material to the base together with the aggregate handle.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
            }

            /// <summary>
            /// Rejects an aggregate that belongs to a different material id by throwing
            /// ArgumentOutOfRangeException. A matching aggregate yields a new item, and this item
            /// is left unchanged.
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

        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly StabilizerHandle _materialHandle;

            public PartCodeItem(StabilizerHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
            }

            /// <summary>
            /// The part-code aggregate base receives only the aggregate handle, part code value and
            /// tooltip. The stabilizer handle is copied from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application row that adds no overrides, so its displayed values come from
        /// ApplicationHandle.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly StabilizerHandle _materialHandle;

            public ApplicationItem(StabilizerHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
            }
        }

        private class AggregateItem : AggregateItemHandle
        {
            private readonly StabilizerHandle _materialHandle;

            public AggregateItem(StabilizerHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
            }
        }

        /// <summary>
        /// Empty column list, so stabilizers add no category-specific columns whatever
        /// propertyTypes holds.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        { 
            return new MaterialPropertyType[]
            {
            };
        }

        /// <summary>
        /// Returns an empty array rather than null, so callers can enumerate the result without a
        /// null check. The materials are not examined.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            return new PropertyFilter[0];
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        public override StabilizerHandle CreateHandle(ITypedMaterialProvider<Stabilizer> materialProvider)
        {
            return new StabilizerHandle(materialProvider);
        }

        /// <summary>
        /// Stabilizers expose no enum properties, so every id and key yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Finds the first stabilizer whose Key equals matKey, then compares propertyId against the
        /// Tiny-sized predefined ids in turn and returns on the first match. For example, the
        /// LengthTiny id returns Length. A missing key or an unrecognised id falls through to null.
        /// </summary>
        public override Nullable<float> GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var stabilizerHandle = MaterialCollection.OfType<StabilizerHandle>().FirstOrDefault(x => x.Key.Equals(matKey));

            if(stabilizerHandle != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    return stabilizerHandle.Depth;
                }
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return stabilizerHandle.Width;
                }
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                {
                    return stabilizerHandle.Length;
                }
                if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                {
                    return stabilizerHandle.Thickness;
                }
                // Unlike sheets, which report MassPerArea, the weight id here returns the handle's
                // Weight field.
                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
                {
                    return stabilizerHandle.Weight;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Only the manufacturer id is answered, as a name resolved through dataHandle. Every other
        /// id yields null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {         
            var stabilizerHandle = MaterialCollection.OfType<StabilizerHandle>().FirstOrDefault(x => x.Key.Equals(matKey));

            if (stabilizerHandle != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(stabilizerHandle.ManufacturerId);
                }
            }

            return null;
        }

        /// <summary>
        /// Stabilizers are treated as length material, so the dimension gets only length and
        /// weight. Width, depth and thickness are not passed.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var stabilizerHandle = (StabilizerHandle)materialHandle;
            return MaterialDimension.CreateLength(materialHandle, stabilizerHandle.Length, stabilizerHandle.Weight);
        }

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((StabilizerHandle)materialHandle, useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((StabilizerHandle)materialHandle, inInventory);
        }

        /// <summary>
        /// The manufacturer name is resolved only here because CostItem is the one stabilizer
        /// wrapper that displays it. The cast throws for non-stabilizer handles, as in the other
        /// factories.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((StabilizerHandle)materialHandle, data.GetManufacturerName(((StabilizerHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((StabilizerHandle)materialHandle, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((StabilizerHandle)materialHandle, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((StabilizerHandle)materialHandle, aggregate, inInventory);
        }
    }
}
