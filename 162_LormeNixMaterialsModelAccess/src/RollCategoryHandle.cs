namespace LormeNix.Materials.ModelAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Foundation.Units;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.Resources.Properties;

    /// <summary>
    /// Cache object to reduce time spent on generating rows displayed to the user.
    /// </summary>
    public sealed class RollCategoryHandle : TypedMaterialCategoryHandle<Roll, RollHandle>
    {
        /// <summary>
        /// Gets an enumerable list of MaterialType.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.Roll;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Aliases are available to be displayed.
        /// </summary>
        public override bool ShowAliasColumn
        {
            get
            {
                // The alias column is shown only when aliases are licensed.
                return IsAliasLicensed();
            }
        }


        /// <summary>
        /// Initializes a new instance of the RollCategoryHandle class.
        /// </summary>
        /// <param name="materialCategoryProvider">Material typed category provider.</param>
        public RollCategoryHandle(ITypedMaterialCategoryProvider<Roll> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }

        /// <summary>
        /// Create a handle for the provided material.
        /// </summary>
        /// <param name="materialProvider">The material for which to create a handle.</param>
        /// <returns>The handle to the material.</returns>
        public override RollHandle CreateHandle(ITypedMaterialProvider<Roll> materialProvider)
        {
            return new RollHandle(materialProvider);
        }

        /// <summary>
        /// Gets the properties that will be displayed for all materials in this category.
        /// </summary>
        /// <param name="propertyTypes">Collection of property type data to reference for display.</param>
        /// <returns>An ordered list of property types.</returns>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // The columns are shown in the order they are returned here.
            yield return PredefinedPropertyType.Manufacturer;
            yield return PredefinedPropertyType.ThicknessSmall;
            yield return PredefinedPropertyType.ActualWidthSmall;
            yield return PredefinedPropertyType.LengthSmall;
            yield return PredefinedPropertyType.SystemRollProductType;
        }

        /// <summary>
        /// Gets accessors for all properties valid in this category.
        /// </summary>
        /// <param name="propertyTypes">Collection of property type data to reference for display.</param>
        /// <returns>An unordered list of all accessors.</returns>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // Each accessor casts to RollHandle, so it may only be used on materials of this
            // category.
            yield return new RealAccessor(PredefinedPropertyType.LengthSmall, delegate(MaterialHandle m) { return ((RollHandle)m).Length; });
            yield return new RealAccessor(PredefinedPropertyType.ActualWidthSmall, delegate(MaterialHandle m) { return ((RollHandle)m).Width; });
            yield return new RealAccessor(PredefinedPropertyType.ThicknessSmall, delegate(MaterialHandle m) { return ((RollHandle)m).Thickness; });
        }

        /// <summary>
        /// Gets filters for use in the user interface.
        /// </summary>
        /// <param name="data">Data access object needed to memoize filter items.</param>
        /// <param name="materials">Available materials in category that will be filtered.</param>
        /// <returns>A collection of filters.</returns>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            HashSet<Guid> manufacturerIds = new HashSet<Guid>();
            HashSet<float> thicknessValues = new HashSet<float>();
            HashSet<float> lengthValues = new HashSet<float>();
            HashSet<float> widthValues = new HashSet<float>();
            HashSet<RollProductType> productTypes = new HashSet<RollProductType>();

            // Each element is cast to RollHandle; a material of any other type throws
            // InvalidCastException. The hash sets drop duplicates so each value appears once, and
            // an empty input gives filters with no values.
            foreach (RollHandle m in materials)
            {
                manufacturerIds.Add(m.ManufacturerId);
                thicknessValues.Add(m.Thickness);
                lengthValues.Add(m.Length);
                widthValues.Add(m.Width);
                productTypes.Add(m.ProductType);
            }

            // The filter predicates test float equality exactly; this matches because each filter
            // value is one of the floats collected from the materials above.
            IList<PropertyFilter> result = new List<PropertyFilter>
            {
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufacturerIds),
                    delegate(MaterialHandle m, object v) { return ((RollHandle)m).ManufacturerId == (Guid)v; }),
                new PropertyFilter(
                    PredefinedPropertyType.ThicknessSmall,
                    from v in thicknessValues.OrderBy(delegate(float v)  { return v; })
                    select new FilterValue(GetThicknessString(v), v),
                    delegate(MaterialHandle m, object v) { return ((RollHandle)m).Thickness == (float)v; }),
                new PropertyFilter(
                    PredefinedPropertyType.LengthSmall,
                    from v in lengthValues.OrderBy(delegate(float v)  { return v; })
                    select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.LengthSmall), v),
                    delegate(MaterialHandle m, object v) { return ((RollHandle)m).Length == (float)v; }),
                new PropertyFilter(
                    PredefinedPropertyType.ActualWidthSmall,
                    from v in widthValues.OrderBy(delegate(float v)  { return v; })
                    select new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ActualWidthSmall), v),
                    delegate(MaterialHandle m, object v) { return ((RollHandle)m).Width == (float)v; }),
                new PropertyFilter(
                    PredefinedPropertyType.SystemRollProductType,
                    from v in productTypes
                    select new FilterValue(PredefinedPropertyType.SystemRollProductType.Convert(v), v) into f orderby f.DisplayValue select f,
                    delegate(MaterialHandle m, object v) { return ((RollHandle)m).ProductType == (RollProductType)v; }),
            };

            return result;
       }

        /// <summary>
        /// Gets the desired unit base.
        /// </summary>
        /// <returns>The desired unit base.</returns>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Rolls are measured against the stock length unit base.
            return UnitBaseGroup.StockLength;
        }

        /// <summary>
        /// Gets value for an enum type property of a component in this category.
        /// </summary>
        /// <param name="propertyId">ID of the property on which to match.</param>
        /// <param name="matKey">Key of the class to match.</param>
        /// <param name="dataHandle">Data handle for accessing other material information.</param>
        /// <returns>The enum property value, or null if no such value.</returns>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Rolls have no enum properties, so this is always null.
            return null;
        }

        /// <summary>
        /// Gets value for a real type property of a component in this category.
        /// </summary>
        /// <param name="propertyId">ID of the property on which to match.</param>
        /// <param name="matKey">Key of the class to match.</param>
        /// <param name="dataHandle">Data handle for accessing other material information.</param>
        /// <returns>The real property value, or null if no such value.</returns>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search for the first RollHandle whose Key equals matKey; a key that matches
            // nothing gives null.
            RollHandle t = MaterialCollection.OfType<RollHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (t != null)
            {
                // Only the Tiny width and thickness ids are answered here, not the Small ids used
                // for display; every other id gives null.
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return t.Width;
                }
                else if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                {
                    return t.Thickness;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets value for a text type property of a component in this category.
        /// </summary>
        /// <param name="propertyId">ID of the property on which to match.</param>
        /// <param name="matKey">Key of the class to match.</param>
        /// <param name="dataHandle">Data handle for accessing other material information.</param>
        /// <returns>The text property value, or null if no such value.</returns>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Linear search for the first RollHandle whose Key equals matKey; a key that matches
            // nothing gives null.
            RollHandle t = MaterialCollection.OfType<RollHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (t != null)
            {
                // Manufacturer is the only text property; any other id gives null.
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(t.ManufacturerId);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a thickness cell string appropraite for treating the thickness as a percentage.
        /// </summary>
        /// <param name="thickness">Thickness of a roll.</param>
        /// <returns>String for display to the user.</returns>
        private static string GetThicknessString(float thickness)
        {
            // The unit is read from the current scheme on every call, so a scheme change shows up
            // in cells built after it, not in cells already built.
            IExternalUnit unit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(MeasurementType.Length, "Small");
            IUnitFormatHint triceratops = new UnitFormatHint<LengthMeasurementUnit>();
            // A unit that is not a LengthMeasurementUnit, or one not listed below, is formatted
            // with the hint's default precision.
            if (unit.MeasurementUnit is LengthMeasurementUnit)
            {
                switch ((LengthMeasurementUnit)unit.MeasurementUnit)
                {
                    // Each unit gets its own number of decimals, from 6 for Percent down to 3 for
                    // Inch.
                    case LengthMeasurementUnit.Percent:
                        {
                            triceratops.Precision = 6;
                            break;
                        }

                    case LengthMeasurementUnit.Mil:
                        {
                            triceratops.Precision = 5;
                            break;
                        }

                    case LengthMeasurementUnit.TenThousandthsInch:
                        {
                            triceratops.Precision = 4;
                            break;
                        }

                    case LengthMeasurementUnit.Inch:
                        {
                            triceratops.Precision = 3;
                            break;
                        }

                    case LengthMeasurementUnit.Special:
                    case LengthMeasurementUnit.Numband:
                        {
                            // A Special or Numband unit keeps its own format only for
                            // StandardValue, at precision 4; any other format is swapped for a
                            // Special unit with the StandardAbbreviation format at precision 3, so
                            // thickness shows in that form.
                            if (unit.UnitFormat.Id == "StandardValue")
                            {
                                triceratops.Precision = 4;
                            }
                            else
                            {
                                unit = new ExternalUnit<LengthMeasurementUnit>("RollThicknessSpecial", LengthMeasurementUnit.Special, UnitsAPI.Instance.GetUnitFormat("StandardAbbreviation"));
                                triceratops.Precision = 3;
                            }

                            break;
                        }
                }
            }

            // Returns the thickness as text in the chosen unit; the value passed in stays in
            // internal units.
            return UnitsAPI.ConvertToExternal(thickness, unit, triceratops);
        }

        /// <summary>
        /// Gets a RealCell thickness, appropraite for treating the thickness as a percentage.
        /// </summary>
        /// <param name="thickness">Thickness of a roll.</param>
        /// <returns>Cell for display to the user.</returns>
        private static RealCell GetThicknessCell(float thickness)
        {
            // The cell holds the raw value and the thickness text from GetThicknessString.
            return new RealCell(thickness, GetThicknessString(thickness));
        }

        /// <summary>
        /// Create a dimension handle for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create a dimension handle.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <returns>A MaterialDimension handle for use in computing materials.</returns>
        public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
        {
            // The cast throws InvalidCastException unless the handle is a RollHandle.
            _ = (RollHandle)materialHandle;

            // A roll's dimension is a length with both values set to zero.
            return MaterialDimension.CreateLength(materialHandle, 0f, 0f);
        }

        /// <summary>
        /// Create a material display handle for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create a material display handle.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="useOriginalName">True if we want a dedicated name.</param>
        /// <returns>A MaterialDisplayHandle handle for use in computing materials.</returns>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The manufacturer name is looked up once when the item is created and stored with it.
            return new MaterialDisplayItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        /// <summary>
        /// Create an inventory item for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create an inventory item.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="inInventory">True if the item is in inventory.</param>
        /// <param name="color">Color to use for display of text.</param>
        /// <returns>An InventoryHandle for use in computing materials.</returns>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), inInventory);
        }

        /// <summary>
        /// Create a cost item for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create a cost item.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="costInfo">Information on the cost of the material.</param>
        /// <param name="tooltip">Tooltip if the cost is an estimate.</param>
        /// <returns>A MaterialCostItem for use in computing materials.</returns>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// Create a PartCode item for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create a PartCode item.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="partCodeValue">Value for the PartCode of the material.</param>
        /// <param name="tooltip">Tooltip if the PartCode is an estimate.</param>
        /// <returns>A MaterialPartCodeItem for use in computing materials.</returns>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        /// <summary>
        /// Create am application item for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create an application item.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="appCat">Application category to use for this handle.</param>
        /// <returns>An ApplicationHandle for use in computing materials.</returns>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), appCat);
        }

        /// <summary>
        /// Create an aggregate item for this handle.
        /// </summary>
        /// <param name="materialHandle">Material for which to create an aggregate item.</param>
        /// <param name="data">The data handle this handle is managing.</param>
        /// <param name="aggregate">Aggregate product that holds this aggregate item.</param>
        /// <param name="inInventory">True if the item is in inventory.</param>
        /// <returns>A new aggregate handle for use in computing materials.</returns>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((RollHandle)materialHandle, data.GetManufacturerName(((RollHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;

            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the MaterialDisplayItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="useOriginalName">True if we want a dedicated name.</param>
            public MaterialDisplayItem(RollHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;

            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the InventoryItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="inInventory">True if the item is in inventory.</param>
            public InventoryItem(RollHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;

            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the CostItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="costInfo">Information on the cost of the material.</param>
            /// <param name="tooltip">Tooltip if the cost is an estimate.</param>
            public CostItem(RollHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }

            /// <summary>
            /// Initializes a new instance of the CostItem class to represent an item in an aggregate.
            /// </summary>
            /// <param name="parentItem">Bit of information common to all aggregates.</param>
            /// <param name="aggregateHandle">Aggregate in which this item is found.</param>
            /// <param name="costInfo">Information on the cost of the material.</param>
            /// <param name="tooltip">Tooltip if the cost is an estimate.</param>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                // An aggregate copy reuses the parent's cells, which were formatted when the
                // parent was built, so the copy never reformats them.
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _thickness = parentItem._thickness;
                _width = parentItem._width;
                _length = parentItem._length;
                _productType = parentItem._productType;
            }

            /// <summary>
            /// Create an aggregate item for this handle.
            /// </summary>
            /// <param name="aggregateHandle">Aggregate in which this item is found.</param>
            /// <param name="costInfo">Information on the cost of the material.</param>
            /// <param name="tooltip">Tooltip if the cost is an estimate.</param>
            /// <returns>A new aggregate handle for use in computing materials.</returns>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate may only wrap the same material; a mismatched id throws
                // ArgumentOutOfRangeException.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                // The copy shares the parent's display data and takes the new cost and tooltip.
                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;
            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the PartCodeItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="partCodeValue">Value for the PartCode of the material.</param>
            /// <param name="tooltip">Tooltip if the PartCode is an estimate.</param>
            public PartCodeItem(RollHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }

            /// <summary>
            /// Initializes a new instance of the PartCodeItem class to represent an item in an aggregate.
            /// </summary>
            /// <param name="parentItem">Bit of information common to all aggregates.</param>
            /// <param name="aggregateHandle">Aggregate in which this item is found.</param>
            /// <param name="partCodeValue">Value for the PartCode of the material.</param>
            /// <param name="tooltip">Tooltip if the PartCode is an estimate.</param>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                // An aggregate copy reuses the parent's cells, which were formatted when the
                // parent was built.
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _thickness = parentItem._thickness;
                _width = parentItem._width;
                _length = parentItem._length;
                _productType = parentItem._productType;
            }

            /// <summary>
            /// Create an aggregate item for this handle.
            /// </summary>
            /// <param name="aggregateHandle">Aggregate in which this item is found.</param>
            /// <param name="partCodeValue">Value for the PartCode of the material.</param>
            /// <param name="tooltip">Tooltip if the PartCode is an estimate.</param>
            /// <returns>A new aggregate handle for use in computing materials.</returns>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // An aggregate may only wrap the same material; a mismatched id throws
                // ArgumentOutOfRangeException.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;

            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the ApplicationItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="appCat">Application category in which this item is found.</param>
            public ApplicationItem(RollHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }
        }

        /// <summary>
        /// Stores display properties.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            /// <summary>
            /// Material being displayed.
            /// </summary>
            private readonly RollHandle _materialHandle;

            /// <summary>
            /// Name of the manufacturer.
            /// </summary>
            private readonly string _manufacturer;

            /// <summary>
            /// Material thickness.
            /// </summary>
            private readonly RealCell _thickness;

            /// <summary>
            /// Material width.
            /// </summary>
            private readonly RealCell _width;

            /// <summary>
            /// Material length.
            /// </summary>
            private readonly RealCell _length;

            /// <summary>
            /// Material product type.
            /// </summary>
            private readonly string _productType;

            /// <summary>
            /// Gets the name of the manufacturer.
            /// </summary>
            public override string Manufacturer
            {
                get
                {
                    return _manufacturer;
                }
            }

            /// <summary>
            /// Gets the thickness cell information.
            /// </summary>
            public override RealCell Thickness
            {
                get
                {
                    return _thickness;
                }
            }

            /// <summary>
            /// Gets the width cell information.
            /// </summary>
            public override RealCell Width
            {
                get
                {
                    return _width;
                }
            }

            /// <summary>
            /// Gets the length cell information.
            /// </summary>
            public override RealCell Length
            {
                get
                {
                    return _length;
                }
            }

            /// <summary>
            /// Gets the product type of the roll.
            /// </summary>
            public override string ProductType
            {
                get
                {
                    return _productType;
                }
            }

            /// <summary>
            /// Initializes a new instance of the AggregateItem class.
            /// </summary>
            /// <param name="materialHandle">Material that is being displayed.</param>
            /// <param name="manufacturer">Name of the manufacturer.</param>
            /// <param name="aggregate">Aggregate in which this item is found.</param>
            /// <param name="inInventory">True if the item is in inventory.</param>
            public AggregateItem(RollHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                // All cells are formatted once here and cached, so a change of unit scheme needs
                // new items.
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = GetThicknessCell(_materialHandle.Thickness);
                _width = PredefinedPropertyType.ActualWidthSmall.Convert(_materialHandle.Width);
                _length = PredefinedPropertyType.LengthSmall.Convert(_materialHandle.Length);
                _productType = PredefinedPropertyType.SystemRollProductType.Convert(_materialHandle.ProductType);
            }
        }
    }
}
