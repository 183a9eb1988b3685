using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Represents a category of Bearing Plate Washer materials.
    /// </summary>
    public sealed class BearingPlateWasherCategoryHandle : TypedMaterialCategoryHandle<BearingPlateWasher, BearingPlateWasherHandle>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BearingPlateWasherCategoryHandle"/> class. Constructs a MaterialCategoryHandle.
        /// </summary>
        /// <param name="materialCategoryProvider">The material category provider.</param>
        public BearingPlateWasherCategoryHandle(ITypedMaterialCategoryProvider<BearingPlateWasher> materialCategoryProvider)
            : base(materialCategoryProvider)
        {
        }
        #endregion

        #region IMaterialCategory implementation

        /// <summary>
        /// Gets the material types associated with this category.
        /// </summary>
        public override IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                yield return MaterialType.BearingPlateWasher;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the alias column should be displayed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the alias column should be displayed; otherwise, <c>false</c>.
        /// </value>
        public override bool ShowAliasColumn
        {
            get
            {
                // The alias column is never shown for this category, unlike categories that check
                // licensing and region.
                return false;
            }
        }

        /// <summary>
        /// Creates a material handle for the material.
        /// </summary>
        /// <param name="materialProvider">The material provider for the material.</param>
        /// <returns>The new material handle.</returns>
        public override BearingPlateWasherHandle CreateHandle(ITypedMaterialProvider<BearingPlateWasher> materialProvider)
        {
            return new BearingPlateWasherHandle(materialProvider);
        }

        /// <summary>
        /// Gets the types of properties that are displayed for this category.
        /// </summary>
        /// <param name="propertyTypes">The property types.</param>
        /// <returns>The display properties.</returns>
        /// <remarks>
        /// This returns the static display properties of a material.
        /// Nothing to do with user selections.
        /// Order set by the category properties dialog.
        /// </remarks>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // Yielding lazily means a fresh sequence is produced on every enumeration; the four
            // entries match the three real accessors plus the manufacturer text value.
            yield return PredefinedPropertyType.Manufacturer;
            yield return PredefinedPropertyType.ThicknessSmall;
            yield return PredefinedPropertyType.HoleDiameter;
            yield return PredefinedPropertyType.Capacity;
        }

        /// <summary>
        /// Gets the property accessors of properties that are to be returned.
        /// </summary>
        /// <param name="propertyTypes">The property types.</param>
        /// <returns>The property accessors for the display properties.</returns>
        public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
        {
            // Manufacturer has no accessor here because it is a Guid resolved to a name through
            // the data handle, not a real value on the handle; only the three real properties are
            // exposed as accessors.
            yield return new RealAccessor(
                PredefinedPropertyType.ThicknessSmall,
                m => ((BearingPlateWasherHandle)m).Thickness);
            yield return new RealAccessor(
                PredefinedPropertyType.HoleDiameter,
                m => ((BearingPlateWasherHandle)m).HoleDiameter);
            yield return new RealAccessor(
                PredefinedPropertyType.Capacity,
                m => ((BearingPlateWasherHandle)m).Capacity);
        }

        /// <summary>
        /// Gets the property filters for this category.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="materials">The materials.</param>
        /// <returns>The property filters.</returns>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            // Collect the distinct raw values first so the filter choices below are built from the
            // materials actually passed in, not from every material in the category.
            var manufactureIds = new HashSet<Guid>();
            var thicknesss = new HashSet<float>();
            var holeDiameters = new HashSet<float>();
            var capacities = new HashSet<float>();
            // Each set keeps one entry per distinct value, so a filter offers each manufacturer,
            // thickness, hole diameter and capacity once however many materials share it. An empty
            // materials sequence leaves all four sets empty and yields four filters with no
            // choices.
            foreach (var material in materials)
            {
                // The direct cast throws InvalidCastException if the sequence holds a handle of
                // another category, so callers must pass only this category's materials.
                var typedMaterial = (BearingPlateWasherHandle)material;
                manufactureIds.Add(typedMaterial.ManufacturerId);
                thicknesss.Add(typedMaterial.Thickness);
                holeDiameters.Add(typedMaterial.HoleDiameter);
                capacities.Add(typedMaterial.Capacity);
            }

            // The filters are returned as an array in the same order as the display properties,
            // Manufacturer first; the set values are sorted ascending, so thicknesses of 3, 1.5
            // and 3 give choices 1.5 then 3.
            return new[]
            {
                new PropertyFilter(
                    PredefinedPropertyType.Manufacturer,
                    data.GetManufacturerFilterValues(manufactureIds),
                    (m, v) => ((BearingPlateWasherHandle)m).ManufacturerId == (Guid)v),
                new PropertyFilter(
                    PredefinedPropertyType.ThicknessSmall,
                    thicknesss.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.ThicknessSmall), v)),
                    (m, v) => ((BearingPlateWasherHandle)m).Thickness == (float)v),
                new PropertyFilter(
                    PredefinedPropertyType.HoleDiameter,
                    holeDiameters.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.HoleDiameter), v)),
                    (m, v) => ((BearingPlateWasherHandle)m).HoleDiameter == (float)v),
                new PropertyFilter(
                    PredefinedPropertyType.Capacity,
                    capacities.OrderBy(v => v).Select(v => new FilterValue(DataHandle.RealConverter(v, PredefinedPropertyType.Capacity), v)),
                    (m, v) => ((BearingPlateWasherHandle)m).Capacity == (float)v)
            };
        }

        /// <summary>
        /// Gets the unit base group.
        /// </summary>
        /// <returns>The unit base.</returns>
        public override UnitBaseGroup GetUnitBaseGroup()
        {
            // Quantities for this category are counted per piece.
            return UnitBaseGroup.Piece;
        }

        /// <summary>
        /// Gets the enum property value of a property, by material and property id.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        /// <param name="matKey">The material key.</param>
        /// <param name="dataHandle">The data handle.</param>
        /// <returns>
        /// The enum value.
        /// </returns>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // This category has no enum properties, so every request returns null.
            return null;
        }

        /// <summary>
        /// Gets the real (float) property value of a property, by material and property id.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        /// <param name="matKey">The material key.</param>
        /// <param name="dataHandle">The data handle.</param>
        /// <returns>
        /// The real value.
        /// </returns>
        public override Nullable<float> GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // A linear search over the collection on every call; when no material has the key, or
            // a property id is not one of the three real ones, the method falls through and
            // returns null.
            var material = MaterialCollection.OfType<BearingPlateWasherHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.ThicknessSmall.PropertyTypeID)
                {
                    return material.Thickness;
                }

                if (propertyId == PredefinedPropertyType.HoleDiameter.PropertyTypeID)
                {
                    return material.HoleDiameter;
                }

                if (propertyId == PredefinedPropertyType.Capacity.PropertyTypeID)
                {
                    return material.Capacity;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the text property value of a property, by material and property id.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        /// <param name="matKey">The material key.</param>
        /// <param name="dataHandle">The data handle.</param>
        /// <returns>
        /// The text value.
        /// </returns>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            // Only the manufacturer is a text property for this category, so any other property
            // id, or an unknown key, yields null.
            var material = MaterialCollection.OfType<BearingPlateWasherHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (material != null)
            {
                if (propertyId == PredefinedPropertyType.Manufacturer.PropertyTypeID)
                {
                    return dataHandle.GetManufacturerName(material.ManufacturerId);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a material display item for the display of material information.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="useOriginalName">Whether to use the original name or the eplan name.</param>
        /// <returns>A new material display item.</returns>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            // The manufacturer name is looked up once here and stored in the item, so a later
            // rename in the data handle is not reflected in items already created.
            return new MaterialDisplayItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), useOriginalName);
        }

        /// <summary>
        /// Creates an inventory item.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="inInventory">Whether the material is in inventory or not.</param>
        /// <param name="color">The color.</param>
        /// <returns>A new inventory item.</returns>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            // The color argument is not passed on; inventory rows for this category carry no
            // color.
            return new InventoryItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), inInventory);
        }

        /// <summary>
        /// Creates a cost mode item.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="costInfo">The cost info.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>A new cost item.</returns>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), costInfo, tooltip);
        }

        /// <summary>
        /// Creates a part code mode item.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="partCodeValue">The partCode value.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>
        /// A new part code item.
        /// </returns>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
        }

        /// <summary>
        /// Creates an aggregate item.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="aggregate">The aggregate product handle.</param>
        /// <param name="inInventory">Whether the material is in inventory.</param>
        /// <returns>A new aggregate iem.</returns>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }

        /// <summary>
        /// Creates an application item.
        /// </summary>
        /// <param name="materialHandle">The material handle.</param>
        /// <param name="data">The data handle.</param>
        /// <param name="appCat">The ApplicationCategoryNode assigned to the material.</param>
        /// <returns>A new application item.</returns>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            return new ApplicationItem((BearingPlateWasherHandle)materialHandle, data.GetManufacturerName(((BearingPlateWasherHandle)materialHandle).ManufacturerId), appCat);
        }

        #endregion

        #region MaterialDisplayItem

        /// <summary>
        /// Represents a material display  item
        /// </summary>
        private class MaterialDisplayItem : MaterialDisplayHandle
        {
            /// <summary>
            /// Each item converts the raw values to display cells once in its constructor, so the
            /// cells stay fixed for the life of the item even if the handle's values later change.
            /// </summary>
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the MaterialDisplayItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="useOriginalName">if set to <c>true</c> [use original name].</param>
            public MaterialDisplayItem(BearingPlateWasherHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;
        }
        #endregion

        #region InventoryItem

        /// <summary>
        /// Represents a inventory item.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the InventoryItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="inInventory">if set to <c>true</c> [in inventory].</param>
            public InventoryItem(BearingPlateWasherHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;
        }
        #endregion

        #region CostItem

        /// <summary>
        /// Represents a cost item.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the CostItem class, from a material handle.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="costInfo">The cost info.</param>
            /// <param name="tooltip">The tooltip.</param>
            public CostItem(BearingPlateWasherHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Initializes a new instance of the CostItem class, from an existing aggregate cost item.
            /// </summary>
            /// <param name="parentItem">The existing CostItem.</param>
            /// <param name="aggregateHandle">The aggregate product handle.</param>
            /// <param name="costInfo">The cost info.</param>
            /// <param name="tooltip">The tooltip.</param>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;

            /// <summary>
            /// Creates a copy of this with the given aggregate handle
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle.</param>
            /// <param name="costInfo">The cost info.</param>
            /// <param name="tooltip">The tooltip.</param>
            /// <returns>A new representation of this with the new aggregate handle.</returns>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate may only wrap the material this item already represents; a
                // different material id throws instead of producing a row that mixes one
                // material's values with another's aggregate.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    // The text passes as the parameter name of the exception, not as its message.
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }
        #endregion

        #region PartCodeItem

        /// <summary>
        /// Represents a part code item.
        /// </summary>
        private class PartCodeItem : MaterialPartCodeItem
        {
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the PartCodeItem class, from a material handle.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="partCodeValue">The partCode value.</param>
            /// <param name="tooltip">The tooltip.</param>
            public PartCodeItem(BearingPlateWasherHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Initializes a new instance of the PartCodeItem class, from an existing aggregate part code item.
            /// </summary>
            /// <param name="parentItem">The existing PartCodeItem.</param>
            /// <param name="aggregateHandle">The aggregate product handle.</param>
            /// <param name="partCodeValue">The partCode value.</param>
            /// <param name="tooltip">The tooltip.</param>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _materialHandle = parentItem._materialHandle;
                _manufacturer = parentItem._manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;

            /// <summary>
            /// Creates a copy of this with the given aggregate handle
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle.</param>
            /// <param name="partCodeValue">The partCode value.</param>
            /// <param name="tooltip">The tooltip.</param>
            /// <returns>A new representation of this with the new aggregate handle.</returns>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same rule as the cost item: the aggregate must belong to this item's material,
                // otherwise an exception is thrown.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        #endregion

        #region AggregateItem

        /// <summary>
        /// Represents an aggregate item.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the AggregateItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="aggregate">The aggregate.</param>
            /// <param name="inInventory">if set to <c>true</c> [in inventory].</param>
            public AggregateItem(BearingPlateWasherHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;
        }
        #endregion

        #region ApplicationItem

        /// <summary>
        /// Represents an application item.
        /// </summary>
        private class ApplicationItem : ApplicationHandle
        {
            private readonly BearingPlateWasherHandle _materialHandle;
            private readonly string _manufacturer;
            private readonly RealCell _thickness;
            private readonly RealCell _holeDiameter;
            private readonly RealCell _capacity;

            /// <summary>
            /// Initializes a new instance of the ApplicationItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="appCat">The application category.</param>
            public ApplicationItem(BearingPlateWasherHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
                _thickness = PredefinedPropertyType.ThicknessSmall.Convert(_materialHandle.Thickness);
                _holeDiameter = PredefinedPropertyType.HoleDiameter.Convert(_materialHandle.HoleDiameter);
                _capacity = PredefinedPropertyType.Capacity.Convert(_materialHandle.Capacity);
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;

            /// <summary>
            /// Gets the thickness.
            /// </summary>
            /// <value>
            /// The thickness.
            /// </value>
            public override RealCell Thickness => _thickness;

            /// <summary>
            /// Gets the hole diameter.
            /// </summary>
            /// <value>
            /// The hole diameter.
            /// </value>
            public override RealCell HoleDiameter => _holeDiameter;

            /// <summary>
            /// Gets the capacity.
            /// </summary>
            /// <value>
            /// The capacity.
            /// </value>
            public override RealCell Capacity => _capacity;
        }
        #endregion
    }
}
