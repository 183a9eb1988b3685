/*
 * Exposes fastener materials to a generic material-category framework: it declares the category's
 * type, unit group and visible columns, and reads fastener fields for display, filtering and
 * property lookup. The three Get...PropertyValue methods find a handle in the inherited
 * MaterialCollection by key and answer only the property ids they recognise, returning null
 * otherwise. The Create... factory methods wrap a handle in one of five nested item classes. Each
 * item resolves the manufacturer name through DataHandle and converts the fastener type to a
 * string once, when it is constructed. The cost and part-code items can also spawn aggregate
 * copies that reuse those cached strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess {
    public sealed class FastenerCategoryHandle : TypedMaterialCategoryHandle<Fastener, FastenerHandle>,
         ILormeNixCompositeMemberCategory
    {
        /// <summary>
        /// Yields a single type, so this category covers only MaterialType.Fastener.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        { get { yield return MaterialType.Fastener; } }
        /// <summary>
        /// Recomputed on every read from the current RegionType, so the answer follows region
        /// changes rather than being fixed at construction.
        /// </summary>
        public override bool ShowSymbolColumn
        { get { return IsSymbolColumnEnabled(RegionType); } }
        public override bool ShowAliasColumn
        { get { return false; } }

        public FastenerCategoryHandle(ITypedMaterialCategoryProvider<Fastener> materialCategoryProvider)
                                     :base(materialCategoryProvider) { }

        /// <summary>
        /// Lets the typed base class build FastenerHandle instances from providers without knowing
        /// the concrete handle type.
        /// </summary>
        public override FastenerHandle CreateHandle(ITypedMaterialProvider<Fastener> materialProvider) 
        { return FastenerHandle.Create(materialProvider); }

        /// <summary>
        /// The propertyTypes argument is ignored; the same two columns, fastener type then
        /// manufacturer, are returned for every collection.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[] {
                PredefinedPropertyType.FastenerType,
                PredefinedPropertyType.Manufacturer,
            };
        }

        /// <summary>
        /// Only fastener type, diameter and length get accessors; manufacturer text is served
        /// separately by GetTextPropertyValue. Each lambda casts its argument to FastenerHandle, so
        /// it throws InvalidCastException if given any other handle.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // The display text is read from resources under a key built from the enum value's
            // name, for example FastenerTypesEnum_ followed by that name. A key missing from the
            // resources makes GetString return null.
            yield return new EnumAccessor(
                    PredefinedPropertyType.FastenerType, m => (Resource.ResourceManager.GetString(
                            string.Format("FastenerTypesEnum_{0}",((FastenerHandle)m).FastenerType))));
            yield return new RealAccessor(
                    PredefinedPropertyType.Diameter, m => ((FastenerHandle)m).Diameter);
            yield return new RealAccessor(
                    PredefinedPropertyType.LengthTiny, m => ((FastenerHandle)m).Length);
        }

        /// <summary>
        /// Builds two filters, fastener type and manufacturer, offering only the values that
        /// actually occur in the given materials.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials) {
            // HashSets drop duplicates: materials whose types are A, A and B give exactly two
            // fastener-type choices.
            var fastenerTypes = new HashSet<FastenerType>();
            var manufIds = new HashSet<Guid>();
            // The foreach variable is typed FastenerHandle, so every element must be a fastener
            // handle; any other handle stops the loop with InvalidCastException. An empty sequence
            // yields two filters that have no values.
            foreach (FastenerHandle mat in materials) {
                fastenerTypes.Add(mat.FastenerType);
                manufIds.Add(mat.ManufacturerId);
            }
            // Each filter pairs its choices with a predicate that casts the stored value back to
            // FastenerType or Guid. The choices must therefore keep the raw value that was put in
            // here.
            return new[] {
                new PropertyFilter(
                    PredefinedPropertyType.FastenerType,
                    fastenerTypes
                        .Select(v=>new FilterValue(PredefinedPropertyType.FastenerType.Convert(v), v))
                        .OrderBy(v=>v.DisplayValue),
                    (m,v)=>(((FastenerHandle)m).FastenerType == (FastenerType)v)),
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufIds),
                    (m,v)=>(((FastenerHandle)m).ManufacturerId==(Guid)v)),
            };
        }

        /// <summary>
        /// Fasteners are counted as pieces rather than measured in a length or weight unit.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        { return UnitBaseGroup.Piece; }

        /// <summary>
        /// Recognises only the FastenerType property id. Any other id, or a key not found in
        /// MaterialCollection, yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId,
                           MaterialKey matKey, DataHandle dataHandle)
        {
            // A linear scan that takes the first handle whose key matches. Handles in the
            // collection that are not FastenerHandle are skipped by OfType.
            var matHandle = MaterialCollection.OfType<FastenerHandle>()
                                              .FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null) {
                if (propertyId == PredefinedPropertyType.FastenerType.PropertyTypeID) {
                    return matHandle.FastenerType;
                }
            }
            return null;
        }

        /// <summary>
        /// Serves diameter, inside diameter, length and weight as nullable floats. Unknown ids and
        /// unknown keys give null.
        /// </summary>
        public override Single? GetRealPropertyValue(Guid propertyId,
                                    MaterialKey matKey, DataHandle dataHandle)
        {
            var matHandle = MaterialCollection.OfType<FastenerHandle>()
                                              .FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null) {
                if (propertyId == PredefinedPropertyType.Diameter.PropertyTypeID) {
                    return matHandle.Diameter;
                }
                // Only nuts and washers carry an inside diameter; for any other fastener this
                // branch finds nothing and the method ends up returning null.
                if (propertyId == PredefinedPropertyType.InsideDiameter.PropertyTypeID) {
                    var nut = matHandle as NutHandle;
                    if (nut != null) { return nut.InsideDiameter; }
                    var washer = matHandle as WasherHandle;
                    if (washer != null) { return washer.InsideDiameter; }
                }
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID) {
                    return matHandle.Length;
                }
                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID) {
                    return matHandle.Weight;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the manufacturer id is recognised, and the name is resolved through the passed
        /// DataHandle at the moment of the call.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId,
                           MaterialKey matKey, DataHandle dataHandle)
        {
            var matHandle = MaterialCollection.OfType<FastenerHandle>()
                                              .FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null) {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID) {
                    return dataHandle.GetManufacturerName(matHandle.ManufacturerId);
                }
            }
            return null;
        }

        #region CreateSpecializedHandle

        /// <summary>
        /// Looks up the manufacturer name before the item exists, so each display item holds a
        /// ready-made string.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        { return new MaterialDisplayItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), useOriginalName); }

        /// <summary>
        /// The display row for the generic material list. Manufacturer and FastenerType return
        /// strings fixed in the constructor.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public MaterialDisplayItem(FastenerHandle materialHandle, String manufacturer, Boolean useOriginalName)
                : base(materialHandle, useOriginalName) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Converted once here, so repeated reads of FastenerType do no further conversion
                // work.
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }
        }

        /// <summary>
        /// Queries the block data for inventory status and both symbols by material id, and hands
        /// them to the inventory row.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        { return new InventoryItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id)); }

        /// <summary>
        /// An inventory row that adds manufacturer and fastener-type text to the symbol and stock
        /// state kept by its base.
        /// </summary>
        private class InventoryItem : MaterialSymbolInventoryHandle {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public InventoryItem(FastenerHandle materialHandle, String manufacturer, Boolean inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }
        }

        /// <summary>
        /// The cost row receives the manufacturer name resolved here, together with the caller's
        /// cost info and tooltip.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, String tooltip)
        { return new CostItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), costInfo, tooltip); }

        /// <summary>
        /// A cost row that can be turned into per-aggregate copies through MakeAggregate.
        /// </summary>
        private class CostItem : MaterialCostItem {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public CostItem(FastenerHandle materialHandle, String manufacturer, ICostInfo costInfo, String tooltip)
                : base(materialHandle, costInfo, tooltip) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }

            /// <summary>
            /// Used only by MakeAggregate. It copies the parent's cached strings instead of looking
            /// them up again, and passes the parent's Material to the base along with the
            /// aggregate.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip) {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _fastenerType = parentItem._fastenerType;
            }

            /// <summary>
            /// The aggregate must belong to this row's material; otherwise
            /// ArgumentOutOfRangeException is thrown and no copy is made.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip) {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// The manufacturer name is resolved here, and the part-code value and tooltip are passed
        /// on unchanged.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        { return new PartCodeItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), partCodeValue, tooltip); }

        /// <summary>
        /// A part-code row. Like the cost row, it can produce aggregate copies that share its
        /// cached text.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public PartCodeItem(FastenerHandle materialHandle, String manufacturer, PartCodeValueHandle partCodeValue, String tooltip)
                : base(materialHandle, partCodeValue, tooltip) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }

            /// <summary>
            /// Unlike the cost row's copy constructor, this one passes only the aggregate, part
            /// code and tooltip to the base, not the parent's material.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip)
                : base(aggregateHandle, partCodeValue, tooltip) {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _fastenerType = parentItem._fastenerType;
            }

            /// <summary>
            /// Refuses an aggregate whose MaterialId differs from this row's, throwing
            /// ArgumentOutOfRangeException before anything is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, String tooltip) {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Combines the fastener handle, its manufacturer name and the application category node
        /// into a single row.
        /// </summary>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        { return new ApplicationItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), appCat); }

        /// <summary>
        /// An application row that places the fastener under the given category node with its text
        /// fields cached.
        /// </summary>
        public class ApplicationItem : ApplicationHandle {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public ApplicationItem(FastenerHandle materialHandle, String manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }
        }

        /// <summary>
        /// The caller supplies the inventory flag. Only the manufacturer name is looked up here.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, Boolean inInventory)
        { return new AggregateItem((FastenerHandle)materialHandle, data.GetManufacturerName(((FastenerHandle)materialHandle).ManufacturerId), aggregate, inInventory); }

        /// <summary>
        /// A row for the fastener inside an aggregate product, carrying the same cached
        /// manufacturer and fastener-type text as the other items.
        /// </summary>
        private class AggregateItem : AggregateItemHandle {
            private readonly FastenerHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _fastenerType;
            public override String Manufacturer { get { return _manufacturer; } }
            public override String FastenerType { get { return _fastenerType; } }

            public AggregateItem(FastenerHandle materialHandle, String manufacturer, AggregateProductHandle aggregate, Boolean inInventory)
                : base(materialHandle, aggregate, inInventory) {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _fastenerType = PredefinedPropertyType.FastenerType.Convert(_materialHandle.FastenerType);
            }
        }

        #endregion CreateSpecializedHandle
    }
}
