/*
 * Supplies the sheet-material category. It names the one material type it manages, picks the grid
 * columns and filters, and reads thickness, width, length, area, product type, grade and
 * manufacturer from SheetHandle instances for property lookups. Each Create method casts the
 * incoming MaterialHandle to SheetHandle, resolves the manufacturer name through DataHandle, and
 * wraps the sheet in a private item class. Each of these item classes reads its display values
 * from a DisplayProperties instance built once in its constructor. Cost and part-code items can
 * spawn aggregate copies that reuse their parent's DisplayProperties instead of converting again.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Sealed category for Sheet materials. MaterialCollection, RegionType and IsAliasLicensed are
    /// used below but not declared here, so they come from the inherited members.
    /// </summary>
    public sealed class SheetCategoryHandle : TypedMaterialCategoryHandle<Sheet, SheetHandle>
    {
        /// <summary>
        /// Converts a sheet's raw values into display cells once, so the wrappers below read stored
        /// results instead of converting on every property access. The manufacturer arrives as an
        /// already resolved name because this class has no DataHandle to look it up.
        /// </summary>
        private class DisplayProperties
        {
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _width;
            private readonly RealCell _length;
            private readonly string _productType;
            private readonly RealCell _area;

            public string Manufacturer => _manufacturer;
            public RealCell Thickness => _thickness;
            public RealCell Width => _width;
            public RealCell Length => _length;
            public string ProductType => _productType;
            public RealCell Area => _area;

            /// <summary>
            /// Each value is formatted by the Convert of the same predefined property type that
            /// GetDisplayPropertyTypes lists as its column, so a cell and its column share one
            /// property type.
            /// </summary>
            public DisplayProperties(SheetHandle handle, string manufacturer)
            {
                _manufacturer = manufacturer;
                _thickness = (PredefinedPropertyType.ThicknessSmall).Convert(handle.Thickness);
                _width = (PredefinedPropertyType.ActualWidthSmall).Convert(handle.Width);
                _length = (PredefinedPropertyType.LengthSmall).Convert(handle.Length);
                // Product type is an enum on the handle and is converted to a display string here,
                // unlike the numeric values, which become RealCell values.
                _productType = (PredefinedPropertyType.SystemSheetProductType).Convert(handle.ProductType);
                _area = (PredefinedPropertyType.AreaMedium).Convert(handle.Area);
            }
        }

        /// <summary>
        /// Each wrapper below overrides the same six display properties by forwarding to its
        /// DisplayProperties. The wrappers differ only in base class and in the extra constructor
        /// arguments they pass to that base.
        /// </summary>
        private class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public MaterialDisplayItem(SheetHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
        }

        /// <summary>
        /// Inventory row for a sheet. The inInventory flag and colour go unchanged to the
        /// ColorInventoryHandle base, matching ShowColorColumn being true for this category.
        /// </summary>
        private class InventoryItem : ColorInventoryHandle
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public InventoryItem(SheetHandle materialHandle, string manufacturer, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
        }

        private class CostItem : MaterialCostItem
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public CostItem(SheetHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
            /// <summary>
            /// Called only from MakeAggregate. The aggregate handle and the parent's Material go to
            /// the base, and the parent's DisplayProperties instance is shared, so the aggregate
            /// shows the same sheet values without reconverting them.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _displayProps = parentItem._displayProps;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate may only wrap the same material as this item. A mismatch throws
                // ArgumentOutOfRangeException naming the aggregateHandle parameter.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException(nameof(aggregateHandle), "Material id mismatch");
                }
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public PartCodeItem(SheetHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
            /// <summary>
            /// Unlike the CostItem copy, this base call receives only the aggregate handle, part
            /// code value and tooltip, not the parent's Material. Display values still come from
            /// the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _displayProps = parentItem._displayProps;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material-id check as CostItem.MakeAggregate, so a part-code aggregate
                // cannot mix sheets.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException(nameof(aggregateHandle), "Material id mismatch");
                }
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        private class ApplicationItem : ApplicationHandle
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public ApplicationItem(SheetHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
        }

        /// <summary>
        /// Aggregate row. The aggregate handle and inventory flag go to the base, and display
        /// values are converted from the sheet handle as in the other wrappers.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly DisplayProperties _displayProps;

            public override string Manufacturer => _displayProps.Manufacturer;
            public override RealCell Thickness => _displayProps.Thickness;
            public override RealCell Width => _displayProps.Width;
            public override RealCell Length => _displayProps.Length;
            public override string ProductType => _displayProps.ProductType;
            public override RealCell Area => _displayProps.Area;

            public AggregateItem(SheetHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _displayProps = new DisplayProperties(materialHandle, manufacturer);
            }
        }

        public SheetCategoryHandle(ITypedMaterialCategoryProvider<Sheet> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// The iterator yields the single SheetMaterial value, so enumerating this category's types
        /// always produces exactly one element.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.SheetMaterial;
            }
        }

        public override bool ShowColorColumn => true;

        public override ShapeItem ShapeItem => ShapeItem.Flat;

        /// <summary>
        /// Always false in the StockAndScrap region. In every other region it is true only when
        /// IsAliasLicensed returns true. The region test runs first, so the licence is not queried
        /// for StockAndScrap.
        /// </summary>
        public override bool ShowAliasColumn => RegionType != RegionType.StockAndScrap && IsAliasLicensed();

        /// <summary>
        /// Fixed column set in display order, from Manufacturer first to product type last. The
        /// propertyTypes argument is not consulted, so the columns are the same for every
        /// collection.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer, PredefinedPropertyType.ThicknessSmall,
                PredefinedPropertyType.ActualWidthSmall, PredefinedPropertyType.LengthSmall,
                PredefinedPropertyType.AreaMedium, PredefinedPropertyType.SystemSheetProductType
            };
        }

        /// <summary>
        /// Accessors read raw values from a handle cast to SheetHandle, so they work only for sheet
        /// handles. For product type, a resource key is built from the enum name. For example, a
        /// ProductType named X looks up SheetProductTypeEnum_X in the resource manager.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            return new PropertyAccessor[]
            {
                new RealAccessor(PredefinedPropertyType.ThicknessSmall, m => ((SheetHandle)m).Thickness),
                new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((SheetHandle)m).Width),
                new RealAccessor(PredefinedPropertyType.LengthSmall, m => ((SheetHandle)m).Length),
                new RealAccessor(PredefinedPropertyType.AreaMedium, m => ((SheetHandle)m).Area),
                new EnumAccessor(PredefinedPropertyType.SystemSheetProductType, m => Resource.ResourceManager.GetString(string.Format("SheetProductTypeEnum_{0}", ((SheetHandle)m).ProductType)))
            };
        }

        /// <summary>
        /// Gathers the distinct values of each property across the given materials. It then builds
        /// one filter per property, with those values as choices and a predicate that tests a
        /// handle against the chosen value.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // HashSets drop duplicates. Sheets with thicknesses 0.5, 0.5 and 0.75 yield only two
            // thickness choices, 0.5 and 0.75.
            var manufacturer = new HashSet<Guid>();
            var thickness = new HashSet<float>();
            var length = new HashSet<float>();
            var width = new HashSet<float>();
            var productType = new HashSet<SheetProductType>();
            var area = new HashSet<float>();
            
            // Cast throws InvalidCastException when it reaches a non-sheet handle. An empty
            // sequence leaves every set empty, and each filter ends up with no values.
            foreach (var m in materials.Cast<SheetHandle>())
            {
                manufacturer.Add(m.ManufacturerId);
                thickness.Add(m.Thickness);
                length.Add(m.Length);
                width.Add(m.Width);
                productType.Add(m.ProductType);
                area.Add(m.Area);
            }

            // Numeric choices are sorted by raw float and labelled through
            // DataHandle.RealConverter. Product type choices are sorted by their converted display
            // text, not by enum order. Manufacturer choices keep whatever order
            // GetManufacturerFilterValues gives. Each predicate compares with ==, so a float
            // filter matches only exactly equal stored values.
            return new[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturer), (m, v) => ((SheetHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(PredefinedPropertyType.ThicknessSmall, thickness.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ThicknessSmall), v)), (m, v) => ((SheetHandle)m).Thickness == (float)v),
                new PropertyFilter(PredefinedPropertyType.LengthSmall, length.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthSmall), v)), (m, v) => ((SheetHandle)m).Length == (float)v),
                new PropertyFilter(PredefinedPropertyType.ActualWidthSmall, width.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall), v)), (m, v) => ((SheetHandle)m).Width == (float)v),
                new PropertyFilter(PredefinedPropertyType.AreaMedium, area.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.AreaMedium), v)), (m, v) => ((SheetHandle)m).Area == (float)v),
                new PropertyFilter(PredefinedPropertyType.SystemSheetProductType, productType.Select(v => new FilterValue(PredefinedPropertyType.SystemSheetProductType.Convert(v), v)).OrderBy(v => v.DisplayValue), (m, v) => ((SheetHandle)m).ProductType == (SheetProductType)v)
            };
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Sheets report the Sheet unit group, while stabilizers report Piece.
            return UnitBaseGroup.Sheet;
        }

        /// <summary>
        /// The provider is handed straight to the new SheetHandle, and this category keeps no
        /// reference to it.
        /// </summary>
        public override SheetHandle CreateHandle(ITypedMaterialProvider<Sheet> materialProvider)
        {
            return new SheetHandle(materialProvider);
        }

        /// <summary>
        /// Scans MaterialCollection in order for the first sheet whose Key equals matKey. The
        /// result is null when no sheet matches or when propertyId is anything other than the sheet
        /// product type id. The dataHandle argument is not used.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            Enum retval = null;
            var m = MaterialCollection.OfType<SheetHandle>().FirstOrDefault(x => x.Key.Equals(matKey));
            if (m != null)
            {
                if (propertyId == SheetProductTypePropertyType.Id)
                {
                    retval = m.ProductType;
                }
            }
            return retval;
        }

        /// <summary>
        /// Uses the same key lookup and maps the width, length, thickness, weight and area ids to
        /// sheet fields. An unrecognised id or a missing key leaves the result null.
        /// </summary>
        public override Nullable<float> GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            Nullable<float> retval = null;
            var m = MaterialCollection.OfType<SheetHandle>().FirstOrDefault(x => x.Key.Equals(matKey));
            if (m != null)
            {
                if (propertyId == ActualWidthPropertyType.Id)
                {
                    retval = m.Width;
                }
                else if (propertyId == LengthPropertyType.Id)
                {
                    retval = m.Length;
                }
                else if (propertyId == ThicknessPropertyType.Id)
                {
                    retval = m.Thickness;
                }
                else if (propertyId == WeightPropertyType.Id)
                {
                    // For sheets, the weight id answers with MassPerArea, a mass per unit area,
                    // rather than a total weight.
                    retval = m.MassPerArea;
                }
                else if (propertyId == AreaPropertyType.Id)
                {
                    retval = m.Area;
                }
            }
            return retval;
        }

        /// <summary>
        /// Grade is read straight from the handle, while the manufacturer id is turned into a name
        /// through dataHandle. Other ids and missing keys yield null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            string retval = null;
            var m = MaterialCollection.OfType<SheetHandle>().FirstOrDefault(x => x.Key.Equals(matKey));
            if (m != null)
            {
                if (propertyId == GradePropertyType.Id)
                {
                    retval = m.Grade;
                }
                else if (propertyId == ManufacturerPropertyType.Id)
                {
                    retval = dataHandle.GetManufacturerName(m.ManufacturerId);
                }
            }
            return retval;
        }

        /// <summary>
        /// The cast throws for non-sheet handles. The sheet dimension receives thickness, width,
        /// length and mass per area, in that order.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            var handle = (SheetHandle)materialHandle;
            return MaterialDimension.CreateSheet(materialHandle, handle.Thickness, handle.Width, handle.Length, handle.MassPerArea);
        }

        /// <summary>
        /// This and the following factories resolve the manufacturer name from ManufacturerId
        /// through DataHandle before constructing the wrapper, because DisplayProperties cannot
        /// look it up later.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), inInventory, color);
        }

        /// <summary>
        /// Creates the first-level cost item. Aggregate versions come later from its MakeAggregate,
        /// which reuses the display values built here.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((SheetHandle)materialHandle, data.GetManufacturerName(((SheetHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
    }
}
