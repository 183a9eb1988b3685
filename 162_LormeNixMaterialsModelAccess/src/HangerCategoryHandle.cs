/*
 * Adapts hanger materials to the generic typed category-handle framework. The category declares a
 * single material type and a fixed set of three display columns: group, manufacturer and series.
 * It builds property filters from a set of materials and answers per-key property lookups by
 * scanning MaterialCollection. Each factory method casts the incoming MaterialHandle to
 * HangerHandle, resolves the manufacturer name through DataHandle, and wraps the handle in one of
 * the nested item classes. The wrappers cover display, inventory, cost, part code, application and
 * aggregate views. Every nested item caches the manufacturer name and the converted group text
 * when built, but reads Series from the handle on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.Cost;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Binds the Hanger model type to HangerHandle wrappers, and is also declared as
    /// ILormeNixCompositeMemberCategory, which the holdown category is not.
    /// </summary>
    public sealed class HangerCategoryHandle : TypedMaterialCategoryHandle<Hanger, HangerHandle>, ILormeNixCompositeMemberCategory
    {
        #region Constructor

        /// <summary>
        /// Passes the provider straight to the base class and keeps no state of its own.
        /// </summary>
        public HangerCategoryHandle(ITypedMaterialCategoryProvider<Hanger> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The iterator yields exactly one value, so enumerating MaterialTypes always gives a
        /// one-element sequence holding MaterialType.Hanger.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Hanger;
            }
        }

        /// <summary>
        /// Symbol column visibility is decided by the base-class check against the current
        /// RegionType, so it follows any change to RegionType.
        /// </summary>
        public override bool ShowSymbolColumn
        {
            get
            {
                return IsSymbolColumnEnabled(RegionType);
            }
        }

        /// <summary>
        /// The alias column is never shown for hangers, whatever the region or licensing.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region TypedMaterialCategoryHandle
        /// <summary>
        /// Factory called with a material provider to wrap it in a hanger-specific handle.
        /// </summary>
        public override HangerHandle CreateHandle(ITypedMaterialProvider<Hanger> materialProvider)
        {
            return new HangerHandle(materialProvider);
        }

        /// <summary>
        /// Display row for one hanger; the manufacturer name arrives already resolved, because
        /// CreateMaterialDisplay looks it up in DataHandle before constructing the row.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            #region Constructor

            public MaterialDisplayItem(HangerHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The group enum is converted to its display text once here, so HangerGroup
                // returns the cached string, while Series is read from the handle on every call.
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }
            #endregion

            #region Properties

            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields

            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        /// <summary>
        /// Inventory row carrying the in-inventory flag and the primary and secondary symbols that
        /// CreateItem looks up by material id.
        /// </summary>
        private sealed class InventoryItem : MaterialSymbolInventoryHandle
        {
            #region Constructor

            public InventoryItem(HangerHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields

            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        /// <summary>
        /// Cost row; the public constructor serves a single hanger, and the private one derives a
        /// row for an aggregate product from an existing row.
        /// </summary>
        private sealed class CostItem : MaterialCostItem
        {
            #region Constructor

            public CostItem(HangerHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }

            /// <summary>
            /// The aggregate copy reuses the parent's handle and cached strings instead of
            /// converting the group again, and passes the parent's Material together with the
            /// aggregate handle to the base.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _hangerGroup = parentItem._hangerGroup;
            }

            /// <summary>
            /// Only an aggregate whose MaterialId equals this row's MaterialId is accepted; an
            /// aggregate built for a different hanger throws ArgumentOutOfRangeException instead of
            /// producing a row that mixes two materials.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
            #endregion

            #region Properties
            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields
            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        /// <summary>
        /// Part-code row; like CostItem it can spawn an aggregate copy that shares the parent's
        /// cached manufacturer and group text.
        /// </summary>
        private sealed class PartCodeItem : MaterialPartCodeItem
        {
            #region Constructor

            public PartCodeItem(HangerHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }

            /// <summary>
            /// The base is built from the aggregate handle and the new part-code value; only the
            /// hanger handle and the cached strings are taken from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _hangerGroup = parentItem._hangerGroup;
            }

            /// <summary>
            /// Same material-id guard as CostItem.MakeAggregate, so a part-code aggregate can only
            /// wrap the same hanger.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
            #endregion

            #region Properties
            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields

            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        /// <summary>
        /// Application row tying a hanger to an application category node; it is public, so code
        /// outside this category can name the type.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            #region Constructor

            public ApplicationItem(HangerHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields

            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        /// <summary>
        /// Aggregate row pairing the hanger with an aggregate product and that product's inventory
        /// flag.
        /// </summary>
        private sealed class AggregateItem : AggregateItemHandle
        {
            #region Constructor

            public AggregateItem(HangerHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _hangerGroup = PredefinedPropertyType.HangerGroup.Convert(_materialHandle.HangerGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer { get { return _manufacturer; } }
            public override string HangerGroup { get { return _hangerGroup; } }
            public override string Series { get { return _materialHandle.Series; } }

            #endregion

            #region Private Fields

            private readonly HangerHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _hangerGroup;
            #endregion
        }

        #endregion

        #region TypedMaterialCategoryHandle<Hanger>

        /// <summary>
        /// The display columns are a fixed three, in this order: hanger group, manufacturer,
        /// series.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.HangerGroup,
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series
            };
        }

        /// <summary>
        /// Collects the distinct group values, manufacturer ids and series strings present in the
        /// given materials. Each set becomes a filter whose predicate tests one material against a
        /// chosen value.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            var hangerGroups = new HashSet<HangerGroupType>();
            var manufacturerIds = new HashSet<Guid>();
            var series = new HashSet<string>();

            // The typed foreach casts every element to HangerHandle, so a list holding any other
            // handle type throws InvalidCastException. The sets collapse duplicates: three hangers
            // spread over two series yield two series values.
            foreach (HangerHandle material in materials)
            {
                hangerGroups.Add(material.HangerGroup);
                manufacturerIds.Add(material.ManufacturerId);
                series.Add(material.Series);
            }

            // Group values are sorted by their converted display text and series by the raw
            // string, while manufacturer values and their order come from DataHandle. Each
            // predicate casts the stored value back to the element type of its set, so it only
            // works with values produced by that same filter.
            return new[]
            {
                new PropertyFilter(PredefinedPropertyType.HangerGroup,
                                   hangerGroups.Select(v => new FilterValue(PredefinedPropertyType.HangerGroup.Convert(v), v)).OrderBy(v => v.DisplayValue),
                                   (m, v) => ((HangerHandle)m).HangerGroup == (HangerGroupType)v),
                new PropertyFilter(PredefinedPropertyType.Manufacturer,
                                   data.GetManufacturerFilterValues(manufacturerIds),
                                   (m, v) => ((HangerHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.Series,
                                   series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                                   (m, v) => ((HangerHandle)m).Series == (string)v)
            };
        }

        /// <summary>
        /// Hangers are counted by piece.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// Finds the first HangerHandle in MaterialCollection whose Key equals matKey, a linear
        /// scan on each call. It returns the boxed group only for the HangerGroup property id, and
        /// null for an unknown key or any other id.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HangerHandle hanger = MaterialCollection.OfType<HangerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (hanger != null)
            {
                if (propertyId == PredefinedPropertyType.HangerGroup.PropertyTypeID)
                {
                    return hanger.HangerGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same key lookup, then tests each property id in turn; the first match returns
        /// that dimension or the weight, and unmatched ids or unknown keys give null. Flange width
        /// is answered here but not by the holdown category.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HangerHandle hanger = MaterialCollection.OfType<HangerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (hanger != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    return hanger.Depth;
                }
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return hanger.Width;
                }
                if (propertyId == PredefinedPropertyType.FlangeWidthTiny.PropertyTypeID)
                {
                    return hanger.FlangeWidth;
                }
                if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                {
                    return hanger.Height;
                }
                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
                {
                    return hanger.Weight;
                }
            }
            return null;
        }

        /// <summary>
        /// The manufacturer name is resolved through the supplied DataHandle at call time rather
        /// than taken from a cache, and Series is returned directly; any other id gives null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HangerHandle hanger = MaterialCollection.OfType<HangerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (hanger != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(hanger.ManufacturerId);
                }
                if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return hanger.Series;
                }
            }
            return null;
        }

        /// <summary>
        /// Each factory from here on casts the handle to HangerHandle and resolves the manufacturer
        /// name from DataHandle before building its nested item; any other handle type throws
        /// InvalidCastException.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            throw new NotImplementedException("TODO: Remove this methods");
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // The inventory flag and both symbols are looked up in the block data using the
            // material's id.
            return new InventoryItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id));
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // The cost row is built for the single hanger; aggregate cost rows come later from
            // MakeAggregate on the row returned here.
            return new CostItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // The part-code row starts from the single hanger and its part-code value;
            // MakeAggregate on it produces the aggregate variant.
            return new PartCodeItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // The application node is passed through unchanged, alongside the resolved
            // manufacturer name.
            return new ApplicationItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // The aggregate and its inventory flag go straight to the base handle, while the group
            // text is converted inside the AggregateItem constructor.
            return new AggregateItem((HangerHandle)materialHandle, data.GetManufacturerName(((HangerHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
        #endregion
    }
}
