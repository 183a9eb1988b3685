/*
 * Connects truss and rafter tiedown materials to a generic typed material-category framework. It
 * reports one material type and decides from region and licensing whether the symbol and alias
 * columns are shown. It builds list filters from the distinct values of the given materials, and
 * answers property lookups by finding a material in MaterialCollection by key. Each list row type
 * wraps a TrussAndRafterTiedownHandle: the manufacturer name is resolved through DataHandle when
 * the row is created, and the connector group is turned into display text once, in the row's
 * constructor. Series is read from the wrapped handle each time it is asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using MaterialRegionType = LormeNix.Infrastructure.Entity.RegionType;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Category handle typed to TrussAndRafterTiedown materials; the base class gets the provider
    /// and supplies MaterialCollection, RegionType and the region and licence checks used below.
    /// </summary>
    public sealed class TrussAndRafterTiedownCategoryHandle : TypedMaterialCategoryHandle<TrussAndRafterTiedown, TrussAndRafterTiedownHandle>
    {
        /// <summary>
        /// Iterator that yields exactly one value, so this category covers a single material type.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.TrussAndRafterTiedown;
            }
        }

        //optional - override if needed
        public override bool ShowSymbolColumn
        {
            // Whether the symbol column shows is left to the base class's region check for the
            // current RegionType.
            get { return IsSymbolColumnEnabled(RegionType); }
        }

        //optional - override if needed
        public override bool ShowAliasColumn
        {
            // Both conditions must hold: the alias feature must be licensed, and the region must
            // not be the United Kingdom. For example, a licensed install in the UK region still
            // hides the column.
            get { return IsAliasLicensed() && RegionType != MaterialRegionType.UnitedKingdom; }
        }

        /// <summary>
        /// Only forwards the category provider to the base; this class adds no state of its own.
        /// </summary>
        public TrussAndRafterTiedownCategoryHandle(ITypedMaterialCategoryProvider<TrussAndRafterTiedown> materialCategoryProvider)
            : base(materialCategoryProvider) { }

        //Simply return new Handle that was just created
        public override TrussAndRafterTiedownHandle CreateHandle(ITypedMaterialProvider<TrussAndRafterTiedown> materialProvider)
        {
            // Each call makes a fresh handle around the given provider, with no caching or reuse.
            return new TrussAndRafterTiedownHandle(materialProvider);
        }

        //Optional - Display-Properties for MaterialList in Part Dialog
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // The three properties listed here are the same three that GetPropertyFilters builds
            // filters for.
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.TrussAndRafterTiedownGroup,
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series
            };
        }

        //Optional - Property-Filters for MaterialList in Part Dialog
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Hash sets keep each value only once. For example, five materials from two
            // manufacturers add two manufacturer ids to the set, not five.
            HashSet<TrussAndRafterTiedownGroupType> connectorGroups = new HashSet<TrussAndRafterTiedownGroupType>();
            HashSet<Guid> hangerManufacturerIds = new HashSet<Guid>();
            HashSet<string> series = new HashSet<string>();

            // The foreach casts every element explicitly, so the sequence must hold only
            // TrussAndRafterTiedownHandle items; any other MaterialHandle makes the cast throw
            // InvalidCastException.
            foreach (TrussAndRafterTiedownHandle matHandle in materials)
            {
                connectorGroups.Add(matHandle.ConnectorGroup);
                hangerManufacturerIds.Add(matHandle.ManufacturerId);
                series.Add(matHandle.Series);
            }

            // Each filter pairs a value list with a predicate that casts the stored value back to
            // the type it was built from (group enum, Guid, string). The group values are sorted
            // by their converted display text, not by enum order. The series values are sorted by
            // the raw string. The manufacturer values come already built from the data handle. An
            // empty materials sequence still returns three filters, each with no values.
            return new []
            {
                new PropertyFilter(PredefinedPropertyType.TrussAndRafterTiedownGroup,
                    connectorGroups.Select(v => new FilterValue(PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(v), v)).OrderBy(v => v.DisplayValue),
                    (m, v) => (m as TrussAndRafterTiedownHandle).ConnectorGroup == (TrussAndRafterTiedownGroupType)v),
                new PropertyFilter(PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(hangerManufacturerIds),
                    (m, v) => (m as TrussAndRafterTiedownHandle).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.Series,
                    series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (m, v) => (m as TrussAndRafterTiedownHandle).Series == (string)v),
            };
        }

        //Uom for Materials of Category
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Materials in this category are measured and counted by the piece.
            return UnitBaseGroup.Piece;
        }

        //Enum-Properties for MaterialList Inventory/Cost
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search over MaterialCollection; if two entries share the key, the first one
            // found wins.
            var matHandle = MaterialCollection.OfType<TrussAndRafterTiedownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            // Only the connector-group property is answered; an unknown key or any other property
            // id falls through to null.
            if (matHandle != null && propertyId == PredefinedPropertyType.TrussAndRafterTiedownGroup.PropertyTypeID)
                return matHandle.ConnectorGroup;

            return null;
        }

        //Real-Properties for MaterialList Inventory/Cost
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Same key lookup as the enum variant; a missing material returns null, whatever
            // property is asked for.
            var matHandle = MaterialCollection.OfType<TrussAndRafterTiedownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null)
            {
                // Depth, width and length answer to their Tiny property ids, while height and
                // weight use the plain Height and Weight ids; any other id returns null.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                    return matHandle.Depth;

                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return matHandle.Width;

                if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                    return matHandle.Height;

                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                    return matHandle.Length;
                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
                    return matHandle.Weight;
            }
            return null;
        }

        // Text-Properties for MaterialList Inventory/Cost
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Text lookups resolve by key the same way as the enum and real lookups.
            var matHandle = MaterialCollection.OfType<TrussAndRafterTiedownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (matHandle != null)
            {
                // The handle stores only a manufacturer id, so the name is looked up through the
                // data handle on every call.
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(matHandle.ManufacturerId);

                if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                    return matHandle.Series;
            }

            return null;
        }

        // Material List
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The "as" cast gives null for a handle of another type, and reading ManufacturerId on
            // it then throws NullReferenceException, so callers must pass this category's handles.
            // The same holds for every factory method below.
            return new MaterialDisplayItem((materialHandle as TrussAndRafterTiedownHandle), data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId), useOriginalName);
        }

        //Deprecated: Never use old code.
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            throw new NotImplementedException("TODO: Remove this method");
        }

        //inventory
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // Inventory membership and both symbols are read from the block data by material id,
            // so the row reflects that block's state at creation time.
            return new InventoryItem(materialHandle as TrussAndRafterTiedownHandle,
                data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId),
                materialBlockData.InInventory(materialHandle.Id),
                materialBlockData.PrimarySymbol(materialHandle.Id),
                materialBlockData.SecondarySymbol(materialHandle.Id));
        }

        // Cost
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // The cost row gets the manufacturer name resolved up front, together with the cost
            // info and tooltip supplied by the caller.
            return new CostItem(materialHandle as TrussAndRafterTiedownHandle
                , data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId)
                , costInfo
                , tooltip);
        }

        /// <summary>
        /// Builds a part-code row the same way as a cost row, with the part-code value taking the
        /// place of the cost info.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem(materialHandle as TrussAndRafterTiedownHandle
                , data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId)
                , partCodeValue
                , tooltip);
        }

        //Applications
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Application rows carry the application category node along with the resolved
            // manufacturer name.
            return new TrussAndRafterTiedownCategoryHandle.ApplicationItem(materialHandle as TrussAndRafterTiedownHandle, data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId), appCat);
        }

        //Aggregates
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Aggregate rows take the inventory flag from the caller rather than from block data.
            return new TrussAndRafterTiedownCategoryHandle.AggregateItem(materialHandle as TrussAndRafterTiedownHandle, data.GetManufacturerName((materialHandle as TrussAndRafterTiedownHandle).ManufacturerId), aggregate, inInventory);
        }

        #region MaterialDisplayHandle

        /// <summary>
        /// Public row type for the material list. It caches the connector-group text and the
        /// manufacturer name, while Series stays live.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            /// <summary>
            /// Filled once in the constructor from the handle's enum, so the property getter does
            /// no conversion.
            /// </summary>
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }
            public override string Manufacturer { get { return _manufacturer; } }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public MaterialDisplayItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Converting through the predefined property type gives the same text that the
                // filter values show.
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }

        }

        #endregion

        #region MaterialSymbolInventoryHandle

        /// <summary>
        /// Inventory row. The base class receives the inventory flag and the primary and secondary
        /// symbols, and this class adds the tiedown-specific columns.
        /// </summary>
        private class InventoryItem : MaterialSymbolInventoryHandle
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }
            public override string Manufacturer { get { return _manufacturer; } }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public InventoryItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }

        }
        #endregion

        #region MaterialCostItem

        /// <summary>
        /// Cost row that can also produce aggregate variants of itself through MakeAggregate.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }
            public override string Manufacturer { get { return _manufacturer; } }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            public CostItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base((MaterialHandle)materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Aggregate variant. It reuses the parent's cached manufacturer and group strings
            /// instead of converting again, and passes the parent's Material together with the
            /// aggregate to the base.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate that belongs to a different material is rejected with
                // ArgumentOutOfRangeException, so a cost row is only ever split into aggregates of
                // its own material.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                // Each call returns a new row and leaves this one unchanged.
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }
        #endregion

        #region MaterialPartCodeItem
        /// <summary>
        /// Part-code row, built in the same way as the cost row, with a part-code value in place of
        /// cost info.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }

            public override string Manufacturer { get { return _manufacturer; } }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            public PartCodeItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base((MaterialHandle)materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Copies the parent's cached strings; the base receives only the aggregate, the
            /// part-code value and the tooltip.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material-id guard as the cost row: a mismatched aggregate throws before any
                // row is built.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        #endregion

        #region ApplicationHandle
        /// <summary>
        /// Public row type for the applications list, bound to an application category node.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }
            public override string Manufacturer { get { return _manufacturer; } }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public ApplicationItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }
        }
        #endregion

        #region AggregateItemHandle
        /// <summary>
        /// Row inside an aggregate product listing. Its base receives the aggregate and the
        /// inventory flag passed in by CreateAggregate.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly TrussAndRafterTiedownHandle _materialHandle;
            private readonly string _connectorGroup;
            private readonly string _manufacturer;

            public override string ConnectorGroup { get { return _connectorGroup; } }
            public override string Manufacturer { get { return _manufacturer; } }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public AggregateItem(TrussAndRafterTiedownHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Like every other row type here, it converts the connector group once at
                // construction, so a later change to the handle's group is not reflected in this
                // row.
                _connectorGroup = PredefinedPropertyType.TrussAndRafterTiedownGroup.Convert(_materialHandle.ConnectorGroup);
            }
        }
        #endregion
    }

}
