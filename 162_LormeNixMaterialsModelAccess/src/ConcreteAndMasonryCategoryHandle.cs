/*
 * Serves the concrete and masonry material category. It wraps material providers in
 * ConcreteAndMasonryHandle objects, answers property lookups by material key, builds filter lists
 * over group, manufacturer and series, and creates the row objects used for display, inventory,
 * cost, part code, application and aggregate views. Each factory casts the incoming MaterialHandle
 * to ConcreteAndMasonryHandle and resolves the manufacturer name through DataHandle once, when the
 * row is built. The nested row classes keep that name and the converted group text for their
 * lifetime, but read Series from the handle on every call. The Get*PropertyValue methods scan
 * MaterialCollection for the first handle whose Key equals matKey, and return null when no handle
 * matches or the property id is not one they map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ConcreteAndMasonryCategoryHandle : TypedMaterialCategoryHandle<ConcreteAndMasonry, ConcreteAndMasonryHandle>
    {
        #region Properties

        /// <summary>
        /// Yields exactly one value, so this category covers a single material type.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.ConcreteAndMasonry; }
        }

        public override bool ShowSymbolColumn
        {
            // Whether the symbol column shows depends only on the current RegionType, checked
            // through the base helper on each read.
            get { return IsSymbolColumnEnabled(RegionType); }
        }

        public override bool ShowAliasColumn
        {
            // Both conditions must hold: an alias licence and a region other than RegionType.None.
            // Either one failing hides the column.
            get { return IsAliasLicensed() && RegionType != RegionType.None; }
        }

        #endregion

        #region Constructors

        public ConcreteAndMasonryCategoryHandle(ITypedMaterialCategoryProvider<ConcreteAndMasonry> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        #endregion

        #region ITypedMaterialCategoryHandle<ConcreteAndMasonry,ConcreteAndMasonryHandle> Members

        //Creates ConcreteAndMasonryHandle created from ConcreteAndMasonry
        public override ConcreteAndMasonryHandle CreateHandle(ITypedMaterialProvider<ConcreteAndMasonry> materialProvider)
        {
            return new ConcreteAndMasonryHandle(materialProvider);
        }

        /// <summary>
        /// Returns the same three columns in a fixed order (group, manufacturer, series), whatever
        /// the propertyTypes argument holds.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.ConcreteAndMasonryGroup,
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series,
            };
        }

        /// <summary>
        /// The materials sequence is enumerated twice, so it must be safe to iterate more than
        /// once. Cast throws InvalidCastException if any element is not a ConcreteAndMasonryHandle.
        /// An empty sequence yields three filters with no values.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // The HashSet keeps one entry per distinct group. For example, three materials in
            // groups A, A and B give the set {A, B}, and so two filter values.
            var connectorGroupValues = new HashSet<ConcreteAndMasonryGroupType>();
            foreach (var material in materials.Cast<ConcreteAndMasonryHandle>())
            {
                connectorGroupValues.Add(material.ConnectorGroup);
            }

            var manufacturerValues = new HashSet<Guid>();
            var seriesValues = new HashSet<string>();

            // The second pass gathers distinct manufacturer ids and series strings. Manufacturers
            // are kept as Guids here and only turned into display values by DataHandle below.
            foreach (var material in materials.Cast<ConcreteAndMasonryHandle>())
            {
                manufacturerValues.Add(material.ManufacturerId);
                seriesValues.Add(material.Series);
            }

            // Each filter pairs a property type with its values and a predicate. The predicate
            // casts the stored filter value back to the type it was built from, so values and
            // predicates must stay in step. Group values are sorted by their converted display
            // text, not by enum order. Series values are sorted as plain strings. The order of
            // manufacturer values is whatever GetManufacturerFilterValues returns.
            return new PropertyFilter[]
            {
                new PropertyFilter(
                    PredefinedPropertyType.ConcreteAndMasonryGroup,
                    from v in connectorGroupValues select new FilterValue(PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(v), v) into fv
                    orderby fv.DisplayValue
                    select fv,
                    (m, v) => ((ConcreteAndMasonryHandle)m).ConnectorGroup == (ConcreteAndMasonryGroupType)v),

                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufacturerValues),
                    (m, v) => ((ConcreteAndMasonryHandle)m).ManufacturerId == (Guid)v),

                new PropertyFilter(
                    PredefinedPropertyType.Series,
                    from v in seriesValues
                    orderby v
                    select new FilterValue(v, v),
                    (m, v) => ((ConcreteAndMasonryHandle)m).Series == (string)v),
            };
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Quantities for this category are counted by the piece.
            return UnitBaseGroup.Piece;
        }

        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // OfType skips handles of any other type in the collection. FirstOrDefault returns the
            // first key match, or null when there is none.
            var material = MaterialCollection.OfType<ConcreteAndMasonryHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                // The group is the only enum property this category answers. Any other id falls
                // through to null.
                if (propertyId == PredefinedPropertyType.ConcreteAndMasonryGroup.PropertyTypeID)
                {
                    return material.ConnectorGroup;
                }
            }

            return null;
        }


        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var material = MaterialCollection.OfType<ConcreteAndMasonryHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                // The ids are checked in sequence and the first match returns. The Tiny variants
                // of depth, width, length and thickness map to the handle's plain Depth, Width,
                // Length and Thickness. An id not listed here, or a missing material, gives null.
                if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                {
                    return material.Depth;
                }

                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return material.Width;
                }

                if (propertyId == PredefinedPropertyType.Diameter.PropertyTypeID)
                {
                    return material.Diameter;
                }

                if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                {
                    return material.Height;
                }

                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                {
                    return material.Length;
                }

                if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                {
                    return material.Thickness;
                }

                if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
                {
                    return material.Weight;
                }
            }

            return null;
        }

        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var material = MaterialCollection.OfType<ConcreteAndMasonryHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (material != null)
            {
                // The material stores only a manufacturer id, so the name is looked up through
                // dataHandle on every call.
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(material.ManufacturerId);
                }

                // Series is returned as stored on the handle, with no lookup.
                if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return material.Series;
                }
            }

            return null;
        }

        #endregion

        #region Item Factories

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // All the factories below cast materialHandle directly. Passing a handle of another
            // type throws InvalidCastException before any row is built.
            return new MaterialDisplayItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // The inventory flag and both symbols are looked up in materialBlockData by the
            // material's Id and handed to the base row.
            return new InventoryItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId),
                materialBlockData.InInventory(materialHandle.Id), materialBlockData.PrimarySymbol(materialHandle.Id), materialBlockData.SecondarySymbol(materialHandle.Id));
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, String tooltip)
        {
            return new CostItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((ConcreteAndMasonryHandle)materialHandle, data.GetManufacturerName(((ConcreteAndMasonryHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// The row caches the manufacturer name and group text given at construction. Later changes
        /// to the handle's manufacturer or group are not reflected, but Series is read live.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            #region Fields
            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _connectorGroup;
            #endregion

            #region Properties
            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            #endregion

            #region Constructors
            public MaterialDisplayItem(ConcreteAndMasonryHandle materialHandle, String manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Converts the group enum to its display string once, so the ConnectorGroup getter
                // does no conversion.
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }
            #endregion
        }

        /// <summary>
        /// Adds manufacturer, group and series to an inventory row that also carries the inventory
        /// flag and the primary and secondary symbols.
        /// </summary>
        private class InventoryItem : MaterialSymbolInventoryHandle
        {
            #region Fields

            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _connectorGroup;

            #endregion

            #region Properties

            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }

            #endregion

            #region Constructors

            public InventoryItem(ConcreteAndMasonryHandle materialHandle, String manufacturer, bool inInventory, MaterialSymbolHandle primarySymbol, MaterialSymbolHandle secondarySymbol)
                : base(materialHandle, inInventory, primarySymbol, secondarySymbol)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }

            #endregion
        }

        /// <summary>
        /// A cost row for one material. MakeAggregate derives rows for that material's aggregate
        /// products from it.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            #region Fields

            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _connectorGroup;

            #endregion

            #region Properties

            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            #endregion

            #region Constructors

            public CostItem(ConcreteAndMasonryHandle materialHandle, String manufacturer, ICostInfo costInfo, String tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Builds an aggregate row from an existing one. The parent's cached manufacturer and
            /// group are reused instead of being looked up again, and the base receives the
            /// aggregate together with the parent's Material.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            #endregion

            #region MaterialCostItem Members

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, String tooltip)
            {
                // The aggregate must belong to the same material as this row, compared through the
                // base MaterialId. A mismatch throws ArgumentOutOfRangeException and no row is
                // created.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }

            #endregion
        }

        /// <summary>
        /// A part-code row for one material, shaped like CostItem, with its own aggregate
        /// derivation.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            #region Fields

            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly String _connectorGroup;

            #endregion

            #region Properties

            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }

            #endregion

            #region Constructors

            public PartCodeItem(ConcreteAndMasonryHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }

            /// <summary>
            /// Copies the parent's cached fields. Unlike the cost version, the base is given only
            /// the aggregate handle, the part code value and the tooltip.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _connectorGroup = parentItem._connectorGroup;
            }

            #endregion

            #region MaterialPartCodeItem Members

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material-id guard as the cost row: an aggregate from a different material
                // throws.
                if (aggregateHandle.MaterialId != MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }

            #endregion
        }

        /// <summary>
        /// Places a material under an application category node. The node comes from the
        /// CreateApplication caller.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            #region Fields

            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _connectorGroup;

            #endregion

            #region Properties

            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            #endregion

            #region Constructors

            public ApplicationItem(ConcreteAndMasonryHandle materialHandle, String manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The group text is fixed at construction, like the other rows.
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }

            #endregion
        }

        /// <summary>
        /// A row for an aggregate product of the material, carrying the caller's inventory flag to
        /// the base.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            #region Fields

            private readonly ConcreteAndMasonryHandle _materialHandle;
            private readonly String _manufacturer;
            private readonly String _connectorGroup;

            #endregion

            #region Properties

            public override String Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string ConnectorGroup
            {
                get { return _connectorGroup; }
            }

            public override String Series
            {
                get { return _materialHandle.Series; }
            }
            #endregion

            #region Constructors

            public AggregateItem(ConcreteAndMasonryHandle materialHandle, String manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The manufacturer name here was resolved by CreateAggregate from the handle's
                // ManufacturerId before this constructor ran.
                _connectorGroup = PredefinedPropertyType.ConcreteAndMasonryGroup.Convert(_materialHandle.ConnectorGroup);
            }

            #endregion
        }

        #endregion
    }
}
