/*
 * Adapts one material category, whose handles are CapAndPostHandle, to the generic typed category
 * base. It reports a single MaterialType and supplies the property types, accessors and filters
 * for manufacturer, series, description and three real-valued properties. It also answers lookups
 * of those values by material key. The six factory methods at the end cast the incoming
 * MaterialHandle to CapAndPostHandle, resolve the manufacturer name through the DataHandle, and
 * wrap the handle in one of six nested item classes for display, inventory, cost, part code,
 * application and aggregate views. Each item class caches the manufacturer name and three
 * converted RealCell values at construction, while Series and Description are read from the handle
 * on each access.
 */
namespace LormeNix.Materials.ModelAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.EngineeringInterfaces;
    using LormeNix.Foundation.Units;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;

    /// <summary>
    /// Category handle bound to CapAndPost materials. The base class is given the material type and
    /// the handle type it produces, and the overrides below fill in the category-specific columns,
    /// properties and item wrappers.
    /// </summary>
    public sealed class CapAndPostCategoryHandle : TypedMaterialCategoryHandle<CapAndPost, CapAndPostHandle>
    {
        /// <summary>
        /// Yields exactly one value, so this category covers a single material type.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.CapAndPost;
            }
        }

        /// <summary>
        /// The result is not fixed. It is recomputed on each read from the base helper for the
        /// current RegionType, so the symbol column can appear in one region and not in another.
        /// </summary>
        public override bool ShowSymbolColumn
        {
            get
            {
                return IsSymbolColumnEnabled(RegionType);
            }
        }

        /// <summary>
        /// The alias column is never shown for this category.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// All provider access is handled by the base. This class keeps no state of its own beyond
        /// what the base holds.
        /// </summary>
        public CapAndPostCategoryHandle(ITypedMaterialCategoryProvider<CapAndPost> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Builds a new handle around the given provider on every call. Nothing here caches
        /// handles, so two calls with the same provider give two distinct objects.
        /// </summary>
        public override CapAndPostHandle CreateHandle(ITypedMaterialProvider<CapAndPost> materialProvider)
        {
            return new CapAndPostHandle(materialProvider);
        }

        /// <summary>
        /// Display wrapper for one material. The manufacturer name comes in already resolved
        /// because the handle only carries a manufacturer id.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly CapAndPostHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Holds the factored resistance after conversion in the constructor. The getter
            /// returns this stored cell rather than reading the handle again.
            /// </summary>
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Read through the handle on each access, unlike the cached fields.
            /// </summary>
            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// useOriginalName is passed to the base only. This class does not read it.
            /// </summary>
            public MaterialDisplayItem(CapAndPostHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The factored resistance goes through the Weight property type's Convert, and the
                // two heights go through their own property types. The same three conversions
                // recur in every item class below, so the views show matching values.
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }
        }

        /// <summary>
        /// Inventory row for one material. The base receives the in-inventory flag and the primary
        /// and secondary symbols looked up by CreateItem.
        /// </summary>
        private class InventoryItem : MaterialSymbolInventoryHandle
        {
            private readonly string _manufacturer;
            private readonly CapAndPostHandle _materialHandle;
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override string Description
            {
                get
                {
                    // Description is forwarded live from the handle, the same as Series.
                    return _materialHandle.Description;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// Symbols may be whatever MaterialBlockData returned for this material id. They are
            /// passed through unchecked.
            /// </summary>
            public InventoryItem(CapAndPostHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }
        }

        /// <summary>
        /// Cost row for one material. It can spawn aggregate rows through MakeAggregate that share
        /// this row's material handle and manufacturer.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly CapAndPostHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override string Description
            {
                get
                {
                    return _materialHandle.Description;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// Public entry used by CreateCost. The base receives the material handle directly,
            /// which differs from the aggregate constructor below.
            /// </summary>
            public CostItem(CapAndPostHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }

            /// <summary>
            /// Aggregate copy of a parent cost row. The base gets the aggregate handle plus the
            /// parent's Material, while handle and manufacturer come from the parent. The cells are
            /// converted again from that same handle, so they equal the parent's values.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }

            /// <summary>
            /// Reached only through an existing row, so every aggregate is tied to a parent
            /// CostItem.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // Guards that the aggregate belongs to this row's material. For example, a row
                // with MaterialId A given an aggregate whose MaterialId is B throws before any
                // object is built.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part-code row for one material. Like CostItem, it can produce aggregate rows from
        /// itself.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly CapAndPostHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override string Description
            {
                get
                {
                    return _materialHandle.Description;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// Public entry used by CreatePartCode. The part-code value and tooltip go to the base.
            /// </summary>
            public PartCodeItem(CapAndPostHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }

            /// <summary>
            /// Aggregate copy that reuses the parent's already converted cells instead of
            /// converting again. The base gets only the aggregate handle and part-code value, with
            /// no parent material passed.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _lsdColumnFactoredResistance = parentItem._lsdColumnFactoredResistance;
                _assemblyMinHeight = parentItem._assemblyMinHeight;
                _assemblyMaxHeight = parentItem._assemblyMaxHeight;
            }

            /// <summary>
            /// The same material-id check as CostItem.MakeAggregate applies. A mismatch throws
            /// ArgumentOutOfRangeException, and on a match a new row is built from this one.
            /// </summary>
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
        /// Application-category row for one material. It is public, like MaterialDisplayItem, while
        /// the other wrappers are private.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly string _manufacturer;
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;
            private readonly CapAndPostHandle _materialHandle;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override string Description
            {
                get
                {
                    return _materialHandle.Description;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// appCat is handed to the base, and the rest follows the shared pattern of caching the
            /// manufacturer and converting the three cells.
            /// </summary>
            public ApplicationItem(CapAndPostHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }
        }

        /// <summary>
        /// Row describing a material inside an aggregate product. The base receives the aggregate
        /// and the inventory flag.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly string _manufacturer;
            private readonly CapAndPostHandle _materialHandle;
            private readonly RealCell _lsdColumnFactoredResistance;
            private readonly RealCell _assemblyMinHeight;
            private readonly RealCell _assemblyMaxHeight;

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }

            public override string Description
            {
                get
                {
                    return _materialHandle.Description;
                }
            }

            public override RealCell LSDColumnFactoredResistance
            {
                get
                {
                    return _lsdColumnFactoredResistance;
                }
            }

            public override RealCell AssemblyMinHeight
            {
                get
                {
                    return _assemblyMinHeight;
                }
            }

            public override RealCell AssemblyMaxHeight
            {
                get
                {
                    return _assemblyMaxHeight;
                }
            }

            /// <summary>
            /// Unlike the MakeAggregate paths, this constructor does not compare the aggregate's
            /// MaterialId with the material handle.
            /// </summary>
            public AggregateItem(CapAndPostHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _lsdColumnFactoredResistance = PredefinedPropertyType.Weight.Convert(_materialHandle.LSDColumnFactoredResistance);
                _assemblyMinHeight = PredefinedPropertyType.AssemblyMinHeight.Convert(_materialHandle.AssemblyMinHeight);
                _assemblyMaxHeight = PredefinedPropertyType.AssemblyMaxHeight.Convert(_materialHandle.AssemblyMaxHeight);
            }
        }

        /// <summary>
        /// Returns a fixed list of six property types in column order. It is the same for every
        /// call, whatever propertyTypes holds.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Description,
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series,
                PredefinedPropertyType.LSDColumnFactoredResistance,
                PredefinedPropertyType.AssemblyMinHeight,
                PredefinedPropertyType.AssemblyMaxHeight,
            };
        }

        /// <summary>
        /// Yields one RealAccessor per real-valued property. Each lambda casts its MaterialHandle
        /// to CapAndPostHandle, so it throws InvalidCastException for a non-null handle of another
        /// type.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            yield return new RealAccessor(
                PredefinedPropertyType.LSDColumnFactoredResistance,
                (MaterialHandle m) => ((CapAndPostHandle)m).LSDColumnFactoredResistance);
            yield return new RealAccessor(
                PredefinedPropertyType.AssemblyMinHeight,
                (MaterialHandle m) => ((CapAndPostHandle)m).AssemblyMinHeight);
            yield return new RealAccessor(
                PredefinedPropertyType.AssemblyMaxHeight,
                (MaterialHandle m) => ((CapAndPostHandle)m).AssemblyMaxHeight);
        }

        /// <summary>
        /// Collects the distinct manufacturer ids, series and descriptions over the given materials
        /// and builds one filter for each. The HashSets drop duplicates, so three materials with
        /// series "B", "A" and "B" give the filter values "A" and "B".
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            var manufacturerIds = new HashSet<Guid>();
            var series = new HashSet<string>();
            var descriptions = new HashSet<string>();

            // The typed foreach variable casts each element, so the sequence must contain only
            // CapAndPostHandle instances. An empty sequence yields filters with no values.
            foreach (CapAndPostHandle material in materials)
            {
                manufacturerIds.Add(material.ManufacturerId);
                series.Add(material.Series);
                descriptions.Add(material.Description);
            }

            // The manufacturer values come from the DataHandle keyed by Guid, and its predicate
            // compares Guids. Series and description values are sorted with the default string
            // ordering and use the raw string both as the shown text and as the value.
            return new PropertyFilter[]
            {
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufacturerIds),
                    (MaterialHandle m, object v) => ((CapAndPostHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(
                    PredefinedPropertyType.Series,
                    series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (MaterialHandle m, object v) => ((CapAndPostHandle)m).Series == (string)v),
                new PropertyFilter(
                    PredefinedPropertyType.Description,
                    descriptions.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (MaterialHandle m, object v) => ((CapAndPostHandle)m).Description == (string)v),
            };
        }

        /// <summary>
        /// Quantities for this category are counted in pieces.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// Looks up a real property by material key. It returns null when no material matches the
        /// key or when propertyId is not one of the three real properties handled here.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear scan of MaterialCollection that skips non-CapAndPost entries. If several
            // entries share the key, only the first is used.
            CapAndPostHandle capAndPostHandle = MaterialCollection.OfType<CapAndPostHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (capAndPostHandle != null)
            {
                // The ids are compared in sequence, and the first match wins. Any other id falls
                // through to the final return null.
                if (propertyId == PredefinedPropertyType.LSDColumnFactoredResistance.PropertyTypeID)
                {
                    return capAndPostHandle.LSDColumnFactoredResistance;
                }
                else if (propertyId == PredefinedPropertyType.AssemblyMinHeight.PropertyTypeID)
                {
                    return capAndPostHandle.AssemblyMinHeight;
                }
                else if (propertyId == PredefinedPropertyType.AssemblyMaxHeight.PropertyTypeID)
                {
                    return capAndPostHandle.AssemblyMaxHeight;
                }
            }
            return null;
        }

        /// <summary>
        /// Text counterpart of GetRealPropertyValue, with the same key lookup and the same null
        /// results for an unknown key or property id.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            CapAndPostHandle capAndPostHandle = MaterialCollection.OfType<CapAndPostHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (capAndPostHandle != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    // The manufacturer is stored as an id, so its name is resolved through the
                    // supplied DataHandle at call time.
                    return dataHandle.GetManufacturerName(capAndPostHandle.ManufacturerId);
                }
                else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return capAndPostHandle.Series;
                }
                else if (propertyId == PredefinedPropertyType.Description.PropertyTypeID)
                {
                    return capAndPostHandle.Description;
                }
            }
            return null;
        }

        /// <summary>
        /// Each factory below casts the handle twice, once for the wrapper and once to read
        /// ManufacturerId for the name lookup. The name is fixed into the item when it is created.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // The inventory flag and both symbols are queried from MaterialBlockData by the
            // material's Id before the item is built.
            return new InventoryItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id));
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Builds the top-level cost row. Aggregate rows come later from its MakeAggregate.
            return new CostItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Builds the top-level part-code row. Aggregate rows come later from its
            // MakeAggregate.
            return new PartCodeItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Wraps the material for the given application category node.
            return new ApplicationItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // The aggregate and inventory flag pass straight through. No material-id check happens
            // on this path.
            return new AggregateItem((CapAndPostHandle)materialHandle, data.GetManufacturerName(((CapAndPostHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
    }
}
