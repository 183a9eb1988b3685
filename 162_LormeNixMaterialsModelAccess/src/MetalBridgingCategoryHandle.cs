/*
 * Supplies the metal bridging material category: it creates typed handles, names the columns to
 * show (manufacturer, width, length), builds value accessors and filters, and answers property
 * lookups by material key. The Create* factories look up the manufacturer name once through the
 * DataHandle and pass it to a nested item type. Each nested item converts width and length into
 * RealCell values in its constructor and then only returns the stored cells. Every override casts
 * the incoming MaterialHandle to MetalBridgingHandle, so handles of any other category throw
 * InvalidCastException.
 */
namespace LormeNix.Materials.ModelAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using LormeNix.Materials;
    using LormeNix.Materials.Model;

    /// <summary>
    /// Binds the generic category base to the MetalBridging model and its MetalBridgingHandle
    /// wrapper.
    /// </summary>
    public sealed class MetalBridgingCategoryHandle : TypedMaterialCategoryHandle<MetalBridging, MetalBridgingHandle>
    {
        public MetalBridgingCategoryHandle(ITypedMaterialCategoryProvider<MetalBridging> materialCategoryProvider) : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Yields exactly one material type, so this category covers only MetalBridging.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.MetalBridging;
            }
        }

        /// <summary>
        /// The alias column appears only when the alias licence check passes and the region type's
        /// underlying integer value is non-zero; a region whose value is zero hides it even when
        /// licensed.
        /// </summary>
        public override bool ShowAliasColumn => MaterialCategoryHandle.IsAliasLicensed() && (int)MaterialCategoryHandle.RegionType != 0;

        public override MetalBridgingHandle CreateHandle(ITypedMaterialProvider<MetalBridging> materialProvider)
        {
            return new MetalBridgingHandle(materialProvider);
        }

        /// <summary>
        /// The propertyTypes argument is not read; the same three columns are returned in a fixed
        /// order: manufacturer, width, length.
        /// </summary>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            yield return PredefinedPropertyType.Manufacturer;
            yield return PredefinedPropertyType.ActualWidthSmall;
            yield return PredefinedPropertyType.LengthSmall;
        }

        /// <summary>
        /// Only width and length get accessors; each delegate casts the generic handle back to
        /// MetalBridgingHandle to read the raw float.
        /// </summary>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            yield return new RealAccessor(PredefinedPropertyType.ActualWidthSmall, delegate(MaterialHandle m) { return ((MetalBridgingHandle)m).Width; });
            yield return new RealAccessor(PredefinedPropertyType.LengthSmall, delegate(MaterialHandle m) { return ((MetalBridgingHandle)m).Length; });
        }

        /// <summary>
        /// Builds one filter per displayed property from the distinct values found in the given
        /// materials. For example, widths 40, 40 and 60 collapse in the HashSet to {40, 60}, which
        /// become two ordered filter values. The foreach casts each element to MetalBridgingHandle,
        /// so a mixed list throws; an empty list leaves all three sets empty.
        /// </summary>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            HashSet<Guid> manufacturerIds = new HashSet<Guid>();
            HashSet<float> widths = new HashSet<float>();
            HashSet<float> lengths = new HashSet<float>();
            foreach (MetalBridgingHandle material in materials)
            {
                manufacturerIds.Add(material.ManufacturerId);
                widths.Add(material.Width);
                lengths.Add(material.Length);
            }

            // The manufacturer filter takes its values from the DataHandle using the collected
            // ids, while width and length values are sorted ascending and carry a converted
            // display form next to the raw float.
            return new[] { new PropertyFilter(PredefinedPropertyType.Manufacturer,
                                              data.GetManufacturerFilterValues(manufacturerIds),
                                              delegate(MaterialHandle m, object v)
                                              {
                                                  // The unboxing cast needs the filter value to be a
                                                  // boxed Guid, which matches the ids passed to
                                                  // GetManufacturerFilterValues.
                                                  return (((MetalBridgingHandle)m).ManufacturerId == (Guid)v);
                                              }),
                           new PropertyFilter(PredefinedPropertyType.ActualWidthSmall,
                                              (from v in widths
                                               orderby v
                                               select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall), v)),
                                              delegate(MaterialHandle m, object v)
                                              {
                                                  // Exact float equality works here because each
                                                  // filter value is one of the Width values collected
                                                  // from these same handles.
                                                  return (((MetalBridgingHandle)m).Width == (float)v);
                                              }),
                           new PropertyFilter(PredefinedPropertyType.LengthSmall,
                                              (from v in lengths
                                               orderby v
                                               select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthSmall), v)),
                                              delegate(MaterialHandle m, object v)
                                              {
                                                  // Same exact match as for width, against the Length
                                                  // values gathered above.
                                                  return (((MetalBridgingHandle)m).Length == (float)v);
                                              })
            };
        }

        /// <summary>
        /// Bridging is counted in pieces.
        /// </summary>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// This category has no enum-valued properties, so every id returns null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            return null;
        }

        /// <summary>
        /// Scans MaterialCollection in order for the first handle whose key equals matKey; an
        /// unknown key gives null. Only the ActualWidthTiny and LengthTiny ids are answered, with
        /// the raw unconverted floats, and any other id gives null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var confMat = this.MaterialCollection.OfType<MetalBridgingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
            if (confMat != null)
            {
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                    return confMat.Width;
                
                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                    return confMat.Length;
            }

            return null;
        }

        /// <summary>
        /// Only the Manufacturer id is answered; the name is resolved through the DataHandle from
        /// the stored manufacturer id, and any other id or an unknown key gives null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            var confMat = this.MaterialCollection.OfType<MetalBridgingHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (confMat != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                    return dataHandle.GetManufacturerName(confMat.ManufacturerId);
            }

            return null;
        }

        /// <summary>
        /// This and the factories below follow one pattern: cast the handle, resolve the
        /// manufacturer name once, and hand both to the matching nested item.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            // The in-inventory flag is read from the block data by material id at creation time,
            // not later.
            return new InventoryItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), materialBlockData.InInventory(materialHandle.Id));
        }

        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }
        
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), appCat);
        }

        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((MetalBridgingHandle)materialHandle, data.GetManufacturerName(((MetalBridgingHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        /// <summary>
        /// Display row for the material list; the manufacturer and the converted width and length
        /// are fixed when the row is built, so later changes to the handle do not show.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public MaterialDisplayItem(MetalBridgingHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                // Conversion through the Small property types, the same ones used for the display
                // columns and filters.
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }
        }

        /// <summary>
        /// Inventory row; it captures the same three values as the display row, and the base class
        /// receives the in-inventory flag.
        /// </summary>
        public class InventoryItem : InventoryHandle
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public InventoryItem(MetalBridgingHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }
        }

        /// <summary>
        /// Cost row; it is private, so callers reach it only through CreateCost and MakeAggregate.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public CostItem(MetalBridgingHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }

            /// <summary>
            /// Aggregate copy: it reuses the parent's handle, manufacturer and already converted
            /// cells instead of converting again, and passes the parent's Material together with
            /// the aggregate to the base.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle,
                             ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _width = parentItem._width;
                _length = parentItem._length;
            }

            /// <summary>
            /// The aggregate must refer to the same material id as this row, otherwise
            /// ArgumentOutOfRangeException is thrown before any copy is made.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Part-code row carrying the same captured manufacturer, width and length.
        /// </summary>
        public class PartCodeItem : MaterialPartCodeItem
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public PartCodeItem(MetalBridgingHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }

            /// <summary>
            /// Shares the parent's captured values; unlike the cost copy, the base receives only
            /// the aggregate handle, part code and tooltip.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle,
                                 PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _width = parentItem._width;
                _length = parentItem._length;
            }

            /// <summary>
            /// Same material id guard as the cost row before the aggregate copy is built.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != this.MaterialId)
                    throw new ArgumentOutOfRangeException("Material id mismatch");

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Application row tied to an application category node, with the same captured values.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public ApplicationItem(MetalBridgingHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }
        }

        /// <summary>
        /// Aggregate row; the base receives the aggregate product and the in-inventory flag
        /// supplied by the caller.
        /// </summary>
        public class AggregateItem : AggregateItemHandle
        {
            private readonly MetalBridgingHandle _materialHandle;
            private readonly string _manufacturer;
            private RealCell _width;
            private RealCell _length;

            public override string Manufacturer
            {
                get { return _manufacturer; }
            }

            public override RealCell Width
            {
                get { return _width; }
            }

            public override RealCell Length
            {
                get { return _length; }
            }

            public AggregateItem(MetalBridgingHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
            }
        }
    }
}
