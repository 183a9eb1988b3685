/*
 * Supplies the end cap material category. It builds EndCapHandle objects and lists manufacturer,
 * series, height, length and width as display properties. It builds filters from the values
 * actually present on a set of materials, answers property queries by material key, and wraps
 * handles into display, inventory, cost, part code, application and aggregate items. Every
 * wrapping factory casts to EndCapHandle and resolves the manufacturer name once. Each nested item
 * converts height, length and width to RealCell values in its constructor and reads series from
 * the handle on each access. Aggregate cost and part code items reuse the parent's name and
 * converted cells, so no conversion is repeated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Defines the <see cref="EndCapCategoryHandle" />
    /// </summary>
    public sealed class EndCapCategoryHandle : TypedMaterialCategoryHandle<EndCap, EndCapHandle>
    {
        /// <summary>
        /// Yields only the end cap type, so this category covers a single material type.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get { yield return MaterialType.EndCap; }
        }

        /// <summary>
        /// The category adds no state of its own; the provider is handed to the base class
        /// unchanged.
        /// </summary>
        public EndCapCategoryHandle(ITypedMaterialCategoryProvider<EndCap> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Creates a fresh EndCapHandle for the given provider on every call.
        /// </summary>
        public override EndCapHandle CreateHandle(ITypedMaterialProvider<EndCap> materialProvider)
        {
            return new EndCapHandle(materialProvider);
        }

        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // Fixed column order: manufacturer, series, then the three dimensions. The same five
            // properties get filters below, and the nested items override the matching members.
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series,
                PredefinedPropertyType.Height,
                PredefinedPropertyType.LengthTiny,
                PredefinedPropertyType.ActualWidthTiny
            };
        }

        /// <summary>
        /// Can be overridden to provide property filter values that are more targetted than the default
        /// which is to include all values for the property type, regardless of whether a value is on a material in the category.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // One set per filtered property gathers distinct values across the materials, so each
            // filter lists only values that occur. For example, lengths 12, 12 and 18 leave two
            // entries.
            HashSet<Guid> manufacturerIds = new HashSet<Guid>();
            HashSet<string> series = new HashSet<string>();
            // Float sets compare exactly: two values of 2.5 merge, but values differing only in
            // the last bit stay as separate entries.
            HashSet<float> heights = new HashSet<float>();
            HashSet<float> lengths = new HashSet<float>();
            HashSet<float> widths = new HashSet<float>();
            // Every element must be an EndCapHandle or the cast in the foreach throws
            // InvalidCastException; an empty sequence yields filters with no values.
            foreach (EndCapHandle handle in materials)
            {
                manufacturerIds.Add(handle.ManufacturerId);
                series.Add(handle.Series);
                heights.Add(handle.Height);
                lengths.Add(handle.Length);
                widths.Add(handle.Width);
            }
            // Filters other than manufacturer are sorted ascending. Each dimension shows text from
            // DataHandle.RealConverter but keeps the raw float as its value. Because that float
            // was taken from the handles themselves, the predicates' exact float comparison
            // matches them again.
            return new PropertyFilter[]
            {
                new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturerIds),
                    delegate(MaterialHandle m, object v) { return ((EndCapHandle)m).ManufacturerId == (Guid)v; }),
                new PropertyFilter(PredefinedPropertyType.Series, from v in series orderby v select new FilterValue(v, v),
                    delegate(MaterialHandle m, object v) { return ((EndCapHandle)m).Series == (string)v;	}),
                new PropertyFilter(PredefinedPropertyType.Height, from v in heights orderby v select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Height), v),
                    delegate(MaterialHandle m, object v) { return ((EndCapHandle)m).Height == (float)v; }),
                new PropertyFilter(PredefinedPropertyType.LengthTiny, from v in lengths orderby v select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthTiny), v),
                    delegate(MaterialHandle m, object v) { return ((EndCapHandle)m).Length == (float)v; }),
                new PropertyFilter(PredefinedPropertyType.ActualWidthTiny, from v in widths orderby v select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthTiny), v),
                    delegate(MaterialHandle m, object v) { return ((EndCapHandle)m).Width == (float)v; }),
            };
        }

        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// End caps expose no enum properties, so every property id yields null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search for the first handle whose key equals matKey; when none is found,
            // every property id returns null.
            EndCapHandle handle = this.MaterialCollection.OfType<EndCapHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                // Width, height and length are answered as floats. Manufacturer and series are
                // text and return null here, as does any other id.
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return handle.Width;
                if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                    return handle.Height;
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                    return handle.Length;
            }
            return null;
        }

        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Same lookup as for real values. The manufacturer id resolves to a name through the
            // DataHandle, series returns the handle's raw text, and any other id returns null.
            EndCapHandle handle = this.MaterialCollection.OfType<EndCapHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (handle != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(handle.ManufacturerId);
                if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                    return handle.Series;
            }
            return null;
        }

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The manufacturer name is resolved once and stored in the item. A handle of another
            // material type throws InvalidCastException at the cast.
            return new MaterialDisplayItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // The inventory row receives the resolved name and the in-inventory flag; its
            // dimension cells are computed in the item's constructor.
            return new InventoryItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Cost items resolve the name here so that aggregates made from them can copy it,
            // along with the converted cells.
            return new CostItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Part code items carry the part code value and tooltip in addition to the resolved
            // name.
            return new PartCodeItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Application items are tied to the given application category node through the base
            // constructor.
            return new ApplicationItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Aggregate items take the aggregate product and inventory flag together with the
            // resolved name.
            return new AggregateItem((EndCapHandle)materialHandle, data.GetManufacturerName(((EndCapHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        /// <summary>
        /// Class MaterialDisplayItem
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Dimension cells are converted once in the constructor from the handle's raw floats,
            /// so the getters return fixed cells. A later change to the handle's dimensions would
            /// not reach them.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                // Series is read from the handle on every access, unlike the dimensions, which are
                // fixed at construction.
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="MaterialDisplayItem" /> class.
            /// </summary>
            public MaterialDisplayItem(EndCapHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Each dimension is converted with the same property type used for its display
                // column and filter: height with Height, length with LengthTiny, width with
                // ActualWidthTiny.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Class InventoryItem
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Same cached-cell scheme as the display item: converted once, then returned unchanged
            /// by the getters.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                // Series again comes live from the handle rather than from a stored copy.
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="InventoryItem" /> class.
            /// </summary>
            public InventoryItem(EndCapHandle materialHandle, string manufacturer, bool inInventory)
                    : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Conversion happens after the base constructor has run, using the handle just
                // stored in _materialHandle.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Defines the <see cref="CostItem" />
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Cells are either converted here from the handle or, for an aggregate, shared with
            /// the parent item.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public CostItem(EndCapHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                    : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The first cost item for a material does the conversion; aggregates derived from
                // it reuse these cells.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }

            /// <summary>
            /// Aggregate variant: the base receives the aggregate and the parent's material. Name,
            /// handle and all three cells are copied from the parent, so the aggregate shows the
            /// same values without converting again.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _height = parentItem._height;
                _length = parentItem._length;
                _width = parentItem._width;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // A mismatched MaterialId throws ArgumentOutOfRangeException, so an aggregate can
                // never carry cells from a different end cap.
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
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Shared with an aggregate child when one is made through MakeAggregate.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public PartCodeItem(EndCapHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                    : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Converted once per top-level part code item; aggregate children copy these
                // references.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }

            /// <summary>
            /// Unlike the cost variant, the base receives only the aggregate, part code value and
            /// tooltip. Handle, name and cells come from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _height = parentItem._height;
                _length = parentItem._length;
                _width = parentItem._width;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // The same material id guard as for cost items applies before the aggregate part
                // code item is created.
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Class ApplicationItem
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Converted per application item; no application item shares cells with another.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ApplicationItem" /> class.
            /// </summary>
            public ApplicationItem(EndCapHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                    : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Dimensions are converted at construction, so building many application items
                // repeats the conversion for each one.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Class AggregateItem
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly EndCapHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Filled in the constructor from the handle's raw dimensions and never reassigned.
            /// </summary>
            private readonly RealCell _height;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override string Series
            {
                get { return _materialHandle.Series; }
            }

            public override RealCell Height
            {
                get { return _height; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="AggregateItem" /> class.
            /// </summary>
            public AggregateItem(EndCapHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                    : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Converts the three dimensions after storing the handle, matching the other item
                // types so every view shows the same formatted values.
                _height = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }
    }
}
