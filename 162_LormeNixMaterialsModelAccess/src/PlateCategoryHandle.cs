/*
 * Adapts plate materials to the generic category framework by supplying plate-specific property
 * accessors, filter lists, keyed property lookups and the row objects used by display, inventory,
 * cost, part-code, application and aggregate views. Each Create* method at the end casts the
 * incoming material to PlateHandle, resolves the manufacturer name through DataHandle and hands
 * both to one of six nested item classes. Those item classes compute their size, length, width and
 * kind cells once in the constructor, so a row keeps the values it was built with, while PlateType
 * is read from the handle on every access. The lookup methods scan MaterialCollection for the
 * first plate whose key equals the requested one, and return null when there is no match or the
 * property id is not handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Binds the typed category base to Plate data and PlateHandle wrappers; the abstract members
    /// it overrides are called by the base and the surrounding framework rather than in a fixed
    /// order here.
    /// </summary>
    public sealed class PlateCategoryHandle :
        TypedMaterialCategoryHandle<Plate, PlateHandle>
    {
        #region Inner types

        /// <summary>
        /// Row used to show a single plate; it is the only one of the six item classes whose extra
        /// fields feed a display handle built with the useOriginalName flag.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            /// <summary>
            /// The handle is kept so PlateType can be read lazily; all other plate columns are
            /// snapshotted below.
            /// </summary>
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            /// <summary>
            /// Unlike the other overrides, this goes back to the handle each time, so a changed
            /// Type on the handle shows up without rebuilding the item.
            /// </summary>
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public MaterialDisplayItem(PlateHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // The size cell combines the numeric width and length with the handle's size text,
                // so one cell carries both forms.
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                // Length and width are run through the Small property types, which are the same
                // types listed by GetDisplayPropertyTypes, so the cells match the declared
                // columns.
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                // Converts the PlateKinds enum value into the display string used by the kind
                // column and by the kind filter values.
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }
        }

        /// <summary>
        /// Inventory row; the inInventory flag and color go to the base, and the plate columns are
        /// filled the same way as the display row.
        /// </summary>
        class InventoryItem : ColorInventoryHandle
        {
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public InventoryItem(PlateHandle materialHandle, string manufacturer, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }
        }

        /// <summary>
        /// Cost row, which can also produce aggregate variants through MakeAggregate.
        /// </summary>
        class CostItem : MaterialCostItem
        {
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public CostItem(PlateHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }

            /// <summary>
            /// Aggregate copy: the base receives the aggregate handle together with the parent's
            /// Material, and every plate column is taken from the parent instead of being
            /// recomputed from the handle.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip) :
                base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _size = parentItem._size;
                _length = parentItem._length;
                _width = parentItem._width;
                _kind = parentItem._kind;
            }

            /// <summary>
            /// Builds a cost row for an aggregate product of the same material, reusing this row's
            /// cached columns.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // The aggregate must belong to this row's material; for example an aggregate whose
                // MaterialId differs from this item's MaterialId throws before any new item is
                // created.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part-code row; like the cost row it can produce aggregate variants that share its cached
        /// plate columns.
        /// </summary>
        class PartCodeItem : MaterialPartCodeItem
        {
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public PartCodeItem(PlateHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }

            /// <summary>
            /// Unlike the cost variant, the base here receives only the aggregate handle, part-code
            /// value and tooltip, with no material reference from the parent.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) :
                base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _size = parentItem._size;
                _length = parentItem._length;
                _width = parentItem._width;
                _kind = parentItem._kind;
            }

            /// <summary>
            /// Same material id guard as the cost row; a mismatch throws
            /// ArgumentOutOfRangeException with the mismatch message.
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
        /// Row that ties a plate to an application category node; the plate columns are filled as
        /// in the other rows.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public ApplicationItem(PlateHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }
        }

        /// <summary>
        /// Row for a plate inside an aggregate product, carrying the inInventory flag to the base
        /// along with the aggregate.
        /// </summary>
        class AggregateItem : AggregateItemHandle
        {
            readonly PlateHandle _materialHandle;
            readonly string _manufacturer;
            readonly SizeCell _size;
            readonly RealCell _length;
            readonly RealCell _width;
            readonly string _kind;

            public override string Manufacturer { get { return _manufacturer; } }
            public override string PlateType { get { return _materialHandle.Type; } }
            public override SizeCell Size { get { return _size; } }
            public override RealCell Length { get { return _length; } }
            public override RealCell Width { get { return _width; } }
            public override string Kind { get { return _kind; } }

            public AggregateItem(PlateHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _size = new SizeCell(_materialHandle.Width, _materialHandle.Length, _materialHandle.Size);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _kind = PredefinedPropertyType.SystemPlateKind.Convert(_materialHandle.Kind);
            }
        }
        #endregion

        #region Public Members

        /// <summary>
        /// This category reports exactly one material type, Plate.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Plate;
            }
        }

        /// <summary>
        /// The category asks for a color column and no alias column.
        /// </summary>
        public override bool ShowColorColumn { get { return true; } }

        public override bool ShowAliasColumn { get { return false; } }

        #endregion

        #region Constructors

        /// <summary>
        /// All state lives in the base; the provider is passed through unchanged.
        /// </summary>
        public PlateCategoryHandle(ITypedMaterialCategoryProvider<Plate> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        #endregion

        /// <summary>
        /// Wraps a raw plate provider in a PlateHandle, which every cast in this class relies on.
        /// </summary>
        public override PlateHandle CreateHandle(ITypedMaterialProvider<Plate> materialProvider)
        {
            return PlateHandle.Create(materialProvider);
        }

        /// <summary>
        /// Declares the visible columns in this fixed order; propertyTypes is not consulted, so the
        /// list is the same for every collection.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            yield return PredefinedPropertyType.PlateType;
            yield return PredefinedPropertyType.Manufacturer;
            yield return PredefinedPropertyType.Size;
            yield return PredefinedPropertyType.ActualWidthSmall;
            yield return PredefinedPropertyType.LengthSmall;
            yield return PredefinedPropertyType.SystemPlateKind;
        }

        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // Plates are accessed by weight instead of MassPerArea
            yield return new RealAccessor(PredefinedPropertyType.Weight,
                (m) => { PlateHandle handle = (PlateHandle)m; return handle.MassPerArea * handle.Area; });

            // Exposes the plate type text; the cast assumes the accessor is only applied to
            // PlateHandle instances.
            yield return new StringAccessor(PredefinedPropertyType.PlateType,
                (m) => { return ((PlateHandle)m).Type; });

            // Area is read straight from the handle, the same value the Weight accessor
            // multiplies.
            yield return new RealAccessor(PredefinedPropertyType.Area,
                (m) => { PlateHandle handle = (PlateHandle)m; return handle.Area; });
        }

        /// <summary>
        /// Builds one filter per plate column from the distinct values found in the given
        /// materials.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Hash sets remove duplicates, so ten plates sharing one type yield a single type
            // filter value.
            HashSet<string> platetypes = new HashSet<string>();
            HashSet<Guid> manufacturers = new HashSet<Guid>();
            HashSet<string> sizes = new HashSet<string>();
            HashSet<PlateKinds> kinds = new HashSet<PlateKinds>();

            // The explicit PlateHandle in foreach casts each element, so a non-plate material in
            // the sequence throws InvalidCastException.
            foreach ( PlateHandle handle in materials )
            {
                platetypes.Add(handle.Type);
                manufacturers.Add(handle.ManufacturerId);
                sizes.Add(handle.Size);
                kinds.Add(handle.Kind);
            }

            // Type and size values are sorted by their own text; kind values are sorted by their
            // converted display text, while the filter keeps the enum as the matched value;
            // manufacturer values come from DataHandle for the collected ids.
            return new PropertyFilter[]
                   {
                       new PropertyFilter(PredefinedPropertyType.PlateType, platetypes.OrderBy((v) =>v).Select(v => new FilterValue(v, v)), (m, v) => { return ((PlateHandle)m).Type == (string)v; }),
                       new PropertyFilter(PredefinedPropertyType.Manufacturer, data.GetManufacturerFilterValues(manufacturers), (m, v) => ((PlateHandle)m).ManufacturerId == (Guid)v),
                       new PropertyFilter(PredefinedPropertyType.Size, sizes.OrderBy((v) =>v).Select(v => new FilterValue(v, v)), (m, v) => { return ((PlateHandle)m).Size == (string)v; }),
                       new PropertyFilter(PredefinedPropertyType.SystemPlateKind, kinds.Select(v => new FilterValue(PredefinedPropertyType.SystemPlateKind.Convert(v), v)).OrderBy((v) => v.DisplayValue), (m, v) => ((PlateHandle)m).Kind == (PlateKinds)v),
                   };
        }

        /// <summary>
        /// Plates use the Plate unit base group.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Plate;
        }

        #region Property Utilities

        /// <summary>
        /// Only the PlateKind property id is answered here; any other id, or a key with no matching
        /// plate, returns null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear scan of MaterialCollection; the first plate whose key equals matKey wins if
            // keys repeat.
            PlateHandle plate = MaterialCollection.OfType<PlateHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (plate != null && (propertyId == PredefinedPropertyType.PlateKind.PropertyTypeID))
                return plate.Kind;

            return null;
        }

        /// <summary>
        /// Answers the Tiny width and length ids, Area, MassPerArea and Weight from the matched
        /// plate; any other id returns null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, LormeNix.Materials.Common.MaterialKey matKey, DataHandle dataHandle)
        {
            PlateHandle plate = this.MaterialCollection.OfType<PlateHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (plate != null)
            {
                if ((propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID))
                    return plate.Width;

                if ((propertyId == PredefinedPropertyType.Area.PropertyTypeID))
                    return plate.Area;

                if ((propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID))
                    return plate.Length;

                if ((propertyId == PredefinedPropertyType.MassPerArea.PropertyTypeID))
                    return plate.MassPerArea;

                // Returns the handle's Weight property, whereas the Weight accessor above computes
                // MassPerArea times Area.
                if ((propertyId == PredefinedPropertyType.Weight.PropertyTypeID))
                    return plate.Weight;
            }

            return null;
        }

        /// <summary>
        /// Manufacturer, PlateType and Size are the text properties handled; unknown ids or keys
        /// return null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, LormeNix.Materials.Common.MaterialKey matKey, DataHandle dataHandle)
        {
            PlateHandle plate = this.MaterialCollection.OfType<PlateHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (plate != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(plate.ManufacturerId);

                if ((propertyId == PredefinedPropertyType.PlateType.PropertyTypeID))
                    return plate.Type;

                if ((propertyId == PredefinedPropertyType.Size.PropertyTypeID))
                    return plate.Size;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Plates are measured by area, with their weight passed alongside it.
        /// </summary>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            // Casting throws InvalidCastException if a non-plate handle reaches this category.
            PlateHandle plateHandle = (PlateHandle)materialHandle;

            return MaterialDimension.CreateArea(materialHandle, plateHandle.Area, plateHandle.Weight);
        }

        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // Each factory below resolves the manufacturer name once and passes it in, so the item
            // does not need DataHandle later.
            return new MaterialDisplayItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // Inventory row built from the plate, its manufacturer name, the inventory flag and
            // the color.
            return new InventoryItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), inInventory, color);
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            // Cost rows made here are the parents that MakeAggregate later copies.
            return new CostItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            // Part-code rows made here likewise serve as parents for their aggregate variants.
            return new PartCodeItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // Application row linking the plate to the given category node.
            return new ApplicationItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            // Aggregate row built directly from a plate handle, unlike the MakeAggregate copies
            // that reuse a parent row.
            return new AggregateItem((PlateHandle)materialHandle, data.GetManufacturerName(((PlateHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
    }
}
