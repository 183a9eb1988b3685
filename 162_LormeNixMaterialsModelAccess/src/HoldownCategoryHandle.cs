/*
 * Adapts holdown connectors to the same typed category-handle framework as other material
 * categories. Display columns are fixed to holdown group, manufacturer and series. The handle's
 * ConnectorGroup value is always converted and looked up under the HoldownGroup property type.
 * Filters are derived from the distinct values found in a material set, and property lookups scan
 * MaterialCollection for a matching key. Factory methods cast each MaterialHandle to
 * HoldownHandle, resolve the manufacturer name via DataHandle, and wrap the result in nested row
 * types. Each row caches the manufacturer and converted connector group, reads Series live, and in
 * the cost and part-code cases can be re-derived for an aggregate of the same material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Model.Cost;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Binds the Holdown model type to HoldownHandle wrappers through the typed base category.
    /// </summary>
    public sealed class HoldownCategoryHandle : TypedMaterialCategoryHandle<Holdown, HoldownHandle>
    {
        #region Constructor

        /// <summary>
        /// Hands the category provider to the base class; this class adds no fields of its own.
        /// </summary>
        public HoldownCategoryHandle(ITypedMaterialCategoryProvider<Holdown> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// A single-value iterator, so MaterialTypes always yields just MaterialType.Holdown.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Holdown;
            }
        }

        /// <summary>
        /// Delegates symbol-column visibility to the base check for the current RegionType.
        /// </summary>
        public override bool ShowSymbolColumn
        {
            get
            {
                return IsSymbolColumnEnabled(RegionType);
            }
        }

        /// <summary>
        /// Both conditions must hold: alias licensing must be granted and the region type must be
        /// known. For example, a licensed install whose RegionType is Unknown still hides the
        /// column, as does an unlicensed one with a known region.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                return IsAliasLicensed() && (RegionType == RegionType.Unknown) == false;
            }
        }
        #endregion

        #region TypedMaterialCategoryHandle
        /// <summary>
        /// Factory that wraps a material provider in a holdown-specific handle.
        /// </summary>
        public override HoldownHandle CreateHandle(ITypedMaterialProvider<Holdown> materialProvider)
        {
            return new HoldownHandle(materialProvider);
        }

        /// <summary>
        /// Display row for one holdown, public like the application row; it receives the
        /// manufacturer name already looked up by CreateMaterialDisplay.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            #region Constructor

            public MaterialDisplayItem(HoldownHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The property read is ConnectorGroup, but its text comes from the HoldownGroup
                // property type's converter; it is computed once and kept for the row's lifetime.
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    // Series is not cached, so it always reflects the current value on the wrapped
                    // handle.
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        /// <summary>
        /// Inventory row holding the in-inventory flag plus primary and secondary symbols supplied
        /// by CreateItem from the block data.
        /// </summary>
        private sealed class InventoryItem : MaterialSymbolInventoryHandle
        {
            #region Constructor

            public InventoryItem(HoldownHandle materialHandle, string manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }
            #endregion

            #region Properties

            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        /// <summary>
        /// Cost row with two construction paths: one for a single holdown, and a private one used
        /// only by MakeAggregate.
        /// </summary>
        private sealed class CostItem : MaterialCostItem
        {
            #region Constructor

            public CostItem(HoldownHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Copies the parent's handle, manufacturer and connector-group text, so an aggregate
            /// row shows the same labels without another DataHandle lookup; the base receives the
            /// aggregate handle plus the parent's Material.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            /// <summary>
            /// Rejects an aggregate built for a different material by throwing
            /// ArgumentOutOfRangeException; a matching id produces a new row and leaves this one
            /// untouched.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
            #endregion

            #region Properties
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        /// <summary>
        /// Part-code row that, like the cost row, can produce an aggregate variant carrying the
        /// same cached strings.
        /// </summary>
        private sealed class PartCodeItem : MaterialPartCodeItem
        {
            #region Constructor

            public PartCodeItem(HoldownHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Only the aggregate handle and the new part-code value go to the base; the holdown
            /// handle and cached text are copied from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            /// <summary>
            /// The id check mirrors the cost row, so a part-code aggregate is only created for the
            /// same holdown.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
            #endregion

            #region Properties
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        /// <summary>
        /// Row linking a holdown to an application category node; the node is passed to the base
        /// unchanged.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            #region Constructor

            public ApplicationItem(HoldownHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        /// <summary>
        /// Row for a holdown inside an aggregate product, with the aggregate's inventory flag
        /// forwarded to the base.
        /// </summary>
        private sealed class AggregateItem : AggregateItemHandle
        {
            #region Constructor

            public AggregateItem(HoldownHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.HoldownGroup.Convert(_materialHandle.ConnectorGroup);
            }
            #endregion

            #region Properties
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            public override string ConnectorGroup
            {
                get
                {
                    return _connectorGroup;
                }
            }

            public override string Series
            {
                get
                {
                    return _materialHandle.Series;
                }
            }
            #endregion

            #region Private Fields

            private readonly HoldownHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly string _connectorGroup;
            #endregion
        }

        #endregion

        #region TypedMaterialCategoryHandle<Holdown>

        /// <summary>
        /// Three fixed display columns, in order: holdown group, manufacturer and series.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.HoldownGroup,
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series
            };
        }

        /// <summary>
        /// Gathers distinct connector groups, manufacturer ids and series from the materials, then
        /// builds one filter per property.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            var connectorGroups = new HashSet<HoldownGroupType>();
            var manufacturerIds = new HashSet<Guid>();
            var series = new HashSet<string>();

            // The typed loop variable makes the loop cast each element, so any material that is
            // not a HoldownHandle throws InvalidCastException. Holdowns sharing a manufacturer
            // contribute one id to the set.
            foreach (HoldownHandle material in materials)
            {
                connectorGroups.Add(material.ConnectorGroup);
                manufacturerIds.Add(material.ManufacturerId);
                series.Add(material.Series);
            }

            // Connector-group options are ordered by their display text and series options
            // alphabetically by value, while manufacturer options come as DataHandle returns them.
            // Each predicate unboxes the chosen value to HoldownGroupType, Guid or string, so a
            // value of another type throws InvalidCastException.
            return new[]
            {
                new PropertyFilter(PredefinedPropertyType.HoldownGroup,
                                   connectorGroups.Select(v => new FilterValue(PredefinedPropertyType.HoldownGroup.Convert(v), v)).OrderBy(v => v.DisplayValue),
                                   (m, v) => ((HoldownHandle)m).ConnectorGroup == (HoldownGroupType)v),
                new PropertyFilter(PredefinedPropertyType.Manufacturer,
                                   data.GetManufacturerFilterValues(manufacturerIds),
                                   (m, v) => ((HoldownHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.Series,
                                   series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                                   (m, v) => ((HoldownHandle)m).Series == (string)v)
            };
        }

        /// <summary>
        /// Holdowns are counted by piece.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// Linear search of MaterialCollection for the first HoldownHandle with a matching key. The
        /// connector group is returned boxed as an Enum only when the HoldownGroup property id is
        /// asked for; otherwise the result is null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HoldownHandle holdown = MaterialCollection.OfType<HoldownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (holdown != null)
            {
                if (propertyId == PredefinedPropertyType.HoldownGroup.PropertyTypeID)
                {
                    return holdown.ConnectorGroup;
                }
            }
            return null;
        }

        /// <summary>
        /// After the key lookup, ids are checked in order and the first match returns depth, width,
        /// height, length or weight; anything else, or a missing key, yields null. Length is
        /// answered here, whereas the hanger category answers flange width instead.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HoldownHandle holdown = MaterialCollection.OfType<HoldownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (holdown != null)
            {
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    return holdown.Depth;
                }
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return holdown.Width;
                }
                if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                {
                    return holdown.Height;
                }
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                {
                    return holdown.Length;
                }
                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
                {
                    return holdown.Weight;
                }
            }
            return null;
        }

        /// <summary>
        /// The manufacturer name is looked up through the passed DataHandle on each call, and
        /// Series comes straight from the handle; other ids or a missing key return null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HoldownHandle holdown = MaterialCollection.OfType<HoldownHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (holdown != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(holdown.ManufacturerId);
                }
                if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return holdown.Series;
                }
            }
            return null;
        }

        /// <summary>
        /// This and the factories below cast to HoldownHandle twice and fetch the manufacturer name
        /// from DataHandle before building their row; passing a non-holdown handle throws
        /// InvalidCastException.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            throw new NotImplementedException("TODO: Remove this method");
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // The inventory flag, primary symbol and secondary symbol are each fetched from the
            // block data by the same material id.
            return new InventoryItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id));
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Builds the single-holdown cost row; aggregate cost rows are derived later through
            // MakeAggregate on the returned item.
            return new CostItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Builds the single-holdown part-code row from the given part-code value and tooltip.
            return new PartCodeItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // The application node is forwarded as is, together with the resolved manufacturer
            // name.
            return new ApplicationItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // The aggregate product and its inventory flag go to the base handle unchanged, while
            // the connector-group text is converted in the AggregateItem constructor.
            return new AggregateItem((HoldownHandle)materialHandle, data.GetManufacturerName(((HoldownHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
        #endregion
    }

}
