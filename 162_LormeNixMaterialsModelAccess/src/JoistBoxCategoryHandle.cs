/*
 * Acts as the category handle for joist boxes. It reports a single material type, builds typed
 * handles from a provider, and supplies display columns and value filters for manufacturer,
 * series, height, length and width. It also answers property lookups by material key and wraps a
 * material handle in one of six nested view classes. Each Create method looks up the manufacturer
 * name through DataHandle once, then hands it with the cast handle to a nested class, which
 * converts the three dimensions into RealCells in its constructor. Every handle passed in must be
 * a JoistBoxHandle, because each method casts it explicitly and a different type throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Binds the generic typed category machinery to JoistBox data and JoistBoxHandle wrappers; the
    /// provider passed to the constructor is handed to the base class unchanged.
    /// </summary>
    public sealed class JoistBoxCategoryHandle : TypedMaterialCategoryHandle<JoistBox, JoistBoxHandle>
    {
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                // The category covers exactly one material type, so the iterator yields once and
                // then ends.
                yield return MaterialType.JoistBox;
            }
        }

        public JoistBoxCategoryHandle(ITypedMaterialCategoryProvider<JoistBox> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Factory used to wrap each material provider in a typed handle.
        /// </summary>
        public override JoistBoxHandle CreateHandle(ITypedMaterialProvider<JoistBox> materialProvider) => new JoistBoxHandle(materialProvider);

        /// <summary>
        /// Column order follows the array order: manufacturer, series, height, length, then width.
        /// Each entry here has a matching PropertyFilter and a matching cell on every nested item
        /// class.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            return new MaterialPropertyType[]
            {
                PredefinedPropertyType.Manufacturer,
                PredefinedPropertyType.Series,
                PredefinedPropertyType.Height,
                PredefinedPropertyType.LengthTiny,
                PredefinedPropertyType.ActualWidthTiny,
            };
        }

        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Hash sets collapse duplicates so each distinct value appears once in a filter. For
            // example, three boxes with heights 9.5, 9.5 and 11.875 give two height filter values.
            HashSet<Guid> manufacturerIds = new HashSet<Guid>();
            HashSet<string> series = new HashSet<string>();
            HashSet<float> heights = new HashSet<float>();
            HashSet<float> lengths = new HashSet<float>();
            HashSet<float> widths = new HashSet<float>();

            // The foreach with an explicit element type casts every material, so a
            // non-JoistBoxHandle in the sequence throws. An empty sequence leaves all five sets
            // empty, and the filters are then returned with no values.
            foreach (JoistBoxHandle m in materials)
            {
                manufacturerIds.Add(m.ManufacturerId);
                series.Add(m.Series);
                heights.Add(m.Height);
                lengths.Add(m.Length);
                widths.Add(m.Width);
            }

            // Five filters, in the same order as the display columns. Manufacturer values come
            // from DataHandle keyed by id, while the other four lists are sorted ascending. Each
            // predicate casts the material and compares its field with the raw value stored in the
            // FilterValue. The float comparisons use ==, which matches exactly because each filter
            // value was taken from the same float fields.
            return new[]
            {
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufacturerIds),
                    (m, v) => ((JoistBoxHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(
                    PredefinedPropertyType.Series,
                    series.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                    (m, v) => ((JoistBoxHandle)m).Series == (string)v),
                new PropertyFilter(
                    PredefinedPropertyType.Height,
                    heights.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Height), v)),
                    (m, v) => ((JoistBoxHandle)m).Height == (float)v),
                new PropertyFilter(
                    PredefinedPropertyType.LengthTiny,
                    lengths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v,PredefinedPropertyType.LengthTiny), v)),
                    (m, v) => ((JoistBoxHandle)m).Length == (float)v),
                new PropertyFilter(
                    PredefinedPropertyType.ActualWidthTiny,
                    widths.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthTiny), v)),
                    (m, v) => ((JoistBoxHandle)m).Width == (float)v),
            };
        }


        /// <summary>
        /// Materials in this category are counted per piece.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup() => UnitBaseGroup.Piece;

        /// <summary>
        /// Joist boxes expose no enum properties, so every enum lookup returns null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) => null;

        /// <summary>
        /// Finds the first handle in MaterialCollection whose key equals matKey by linear scan. The
        /// property id then selects a dimension: ActualWidthTiny maps to Width, Height to Height,
        /// and LengthTiny to Length. An unknown key or any other property id returns null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            JoistBoxHandle mat = this.MaterialCollection.OfType<JoistBoxHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return mat.Width;
                }
                else if (propertyId == PredefinedPropertyType.Height.PropertyTypeID)
                {
                    return mat.Height;
                }
                else if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                {
                    return mat.Length;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same key lookup as GetRealPropertyValue. Manufacturer resolves the stored id to
        /// a name through dataHandle, and Series returns the stored string. Every other property
        /// id, or a missing key, yields null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            JoistBoxHandle mat = this.MaterialCollection.OfType<JoistBoxHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (mat != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(mat.ManufacturerId);
                }
                else if (propertyId == PredefinedPropertyType.Series.PropertyTypeID)
                {
                    return mat.Series;
                }
            }

            return null;
        }

        /// <summary>
        /// All six Create methods follow one pattern: resolve the manufacturer name from the id,
        /// then construct the matching nested item with the cast handle. The name is resolved once
        /// here rather than on each property read.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);
            // useOriginalName goes only to the base MaterialDisplayHandle, which handles it.
            return new MaterialDisplayItem((JoistBoxHandle)materialHandle, manufacturer, useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);
            // inInventory is forwarded to the base InventoryHandle.
            return new InventoryItem((JoistBoxHandle)materialHandle, manufacturer, inInventory);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);
            // costInfo and tooltip go to the base MaterialCostItem, and the joist-box fields are
            // filled in by the CostItem constructor.
            return new CostItem((JoistBoxHandle)materialHandle, manufacturer, costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);
            return new PartCodeItem((JoistBoxHandle)materialHandle, manufacturer, partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);
            // The application category node is passed through to the base ApplicationHandle.
            return new ApplicationItem((JoistBoxHandle)materialHandle, manufacturer, appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            string manufacturer = data.GetManufacturerName(((JoistBoxHandle)materialHandle).ManufacturerId);

            // The aggregate product and inventory flag go to the base AggregateItemHandle
            // constructor.
            return new AggregateItem((JoistBoxHandle)materialHandle, manufacturer, aggregate, inInventory);
        }

        /// <summary>
        /// Display row for one joist box. Height, length and width are converted to RealCells once
        /// at construction, while Series is read from the handle on every access.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            /// <summary>
            /// Cached converted height, shared by the Height getter; the same pattern is repeated
            /// in every nested item class.
            /// </summary>
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;

            public MaterialDisplayItem(JoistBoxHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Each dimension is converted with its own property type, matching the column and
                // filter used for it, so display units agree with the filter labels.
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Inventory row for one joist box, carrying the resolved manufacturer name and the three
        /// converted dimension cells.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;

            public InventoryItem(JoistBoxHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Cost row for one joist box. It can also produce a copy tied to an aggregate product
        /// through MakeAggregate.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;


            /// <summary>
            /// Public constructor for a standalone cost row; it converts the dimensions from the
            /// handle.
            /// </summary>
            public CostItem(JoistBoxHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
            /// <summary>
            /// Used only by MakeAggregate. It copies the parent's cached manufacturer and dimension
            /// cells instead of converting again, and passes the aggregate handle plus the parent's
            /// Material to the base.
            /// </summary>
            CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _heigth = parentItem._heigth;
                _length = parentItem._length;
                _width = parentItem._width;
            }

            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // The aggregate must refer to the same material as this row; otherwise the copied
                // dimensions would describe a different product, so the call throws instead.
                if (aggregateHandle.MaterialId != this.MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                // The new row keeps this row's cached values but takes the new costInfo and
                // tooltip.
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }

        }

        /// <summary>
        /// Part-code row for one joist box, with the same aggregate-copy mechanism as CostItem.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;

            public PartCodeItem(JoistBoxHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
            /// <summary>
            /// Reached only through MakeAggregate. The base receives the aggregate handle, part
            /// code value and tooltip, while the joist-box fields are copied from the parent row.
            /// </summary>
            PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _heigth = parentItem._heigth;
                _length = parentItem._length;
                _width = parentItem._width;
            }

            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same material id guard as CostItem.MakeAggregate: a mismatched aggregate throws
                // ArgumentOutOfRangeException before any copy is built.
                if (aggregateHandle.MaterialId != this.MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application row for one joist box under an application category node, exposing the same
        /// manufacturer, series and dimension cells as the other items.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;

            public ApplicationItem(JoistBoxHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

        /// <summary>
        /// Row for one joist box inside an aggregate product. Unlike the MakeAggregate copies, it
        /// converts the dimensions from the handle rather than reusing another row's cells.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly JoistBoxHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _heigth;
            private readonly RealCell _length;
            private readonly RealCell _width;

            public override string Manufacturer => _manufacturer;

            public override string Series => _materialHandle.Series;

            public override RealCell Height => _heigth;

            public override RealCell Length => _length;

            public override RealCell Width => _width;

            public AggregateItem(JoistBoxHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _heigth = PredefinedPropertyType.Height.Convert(_materialHandle.Height);
                _length = PredefinedPropertyType.LengthTiny.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthTiny.Convert(_materialHandle.Width);
            }
        }

    }
}
