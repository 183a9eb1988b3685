using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Resources;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Represents a category of <see cref="BottomPlatePacker"/> materials
    /// </summary>
    public sealed class BottomPlatePackerCategoryHandle : TypedMaterialCategoryHandle<BottomPlatePacker, BottomPlatePackerHandle>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomPlatePackerCategoryHandle"/> class. Constructs a MaterialCategoryHandle.
        /// </summary>
        /// <param name="materialCategoryProvider">The material category provider.</param>
        public BottomPlatePackerCategoryHandle(ITypedMaterialCategoryProvider<BottomPlatePacker> materialCategoryProvider)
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
                yield return MaterialType.BottomPlatePacker;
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
                // only show alias for US pricing (alias is not part of our price export for CA)
                return IsAliasLicensed() && RegionType != RegionType.Canada;
            }
        }

        /// <summary>
        /// Creates a material handle for the material.
        /// </summary>
        /// <param name="materialProvider">The material provider for the material.</param>
        /// <returns>The new material handle.</returns>
        public override BottomPlatePackerHandle CreateHandle(ITypedMaterialProvider<BottomPlatePacker> materialProvider)
        {
            return new BottomPlatePackerHandle(materialProvider);
        }

        /// <summary>
        /// Gets the types of properties that are displayed for this category.
        /// </summary>
        /// <param name="propertyTypes">The property types.</param>
        /// <returns>The display properties.</returns>
        public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
        {
            // Only the manufacturer is displayed, even though width, length and thickness can
            // still be read through GetRealPropertyValue.
            return new MaterialPropertyType[] { PredefinedPropertyType.Manufacturer };
        }

        /// <summary>
        /// Gets the property filters for this category.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="materials">The materials.</param>
        /// <returns>The property filters.</returns>
        public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
        {
            var manufactureIds = new HashSet<Guid>();
            // Distinct manufacturer ids only; an empty sequence gives one manufacturer filter with
            // no choices.
            foreach (var material in materials)
            {
                // The direct cast throws if a material from another category is passed in.
                var typedMaterial = (BottomPlatePackerHandle)material;
                manufactureIds.Add(typedMaterial.ManufacturerId);
            }

            // Manufacturer is the only filter, so materials cannot be narrowed by their dimensions
            // from this list.
            return new[]
                       {
                           new PropertyFilter(
                               PredefinedPropertyType.Manufacturer,
                               data.GetManufacturerFilterValues(manufactureIds),
                               (m, v) => ((BottomPlatePackerHandle)m).ManufacturerId == (Guid)v)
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
            // A linear search on each call; an unknown key or a property id other than the three
            // dimension ids returns null.
            var material = MaterialCollection.OfType<BottomPlatePackerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

            if (material != null)
            {
                // The dimension properties use the Tiny variants of width, length and thickness,
                // so ids of other width or thickness variants do not match and give null.
                if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                {
                    return material.Width;
                }

                if (propertyId == PredefinedPropertyType.LengthTiny.PropertyTypeID)
                {
                    return material.Length;
                }

                if (propertyId == PredefinedPropertyType.ThicknessTiny.PropertyTypeID)
                {
                    return material.Thickness;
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
            // Manufacturer is the only text property; anything else or an unknown key gives null.
            var material = MaterialCollection.OfType<BottomPlatePackerHandle>().FirstOrDefault(m => m.Key.Equals(matKey));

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
            // The manufacturer name is resolved once when the item is built and kept as text, so
            // items already made do not follow later changes.
            return new MaterialDisplayItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), useOriginalName);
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
            // The color argument is not used for this category.
            return new InventoryItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), inInventory);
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
            return new CostItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), costInfo, tooltip);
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
            return new PartCodeItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), partCodeValue, tooltip);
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
            return new ApplicationItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), appCat);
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
            return new AggregateItem((BottomPlatePackerHandle)materialHandle, data.GetManufacturerName(((BottomPlatePackerHandle)materialHandle).ManufacturerId), aggregate, inInventory);
        }
        #endregion

        #region MaterialDisplayItem

        /// <summary>
        /// Represents a material display  item
        /// </summary>
        public class MaterialDisplayItem : MaterialDisplayHandle
        {
            /// <summary>
            /// Rows for this category carry only the manufacturer on top of what the base class
            /// provides; no dimension cells are built.
            /// </summary>
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Initializes a new instance of the MaterialDisplayItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="useOriginalName">if set to <c>true</c> [use original name].</param>
            public MaterialDisplayItem(BottomPlatePackerHandle materialHandle, string manufacturer, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;
        }
        #endregion

        #region InventoryItem

        /// <summary>
        /// Represents a inventory item.
        /// </summary>
        private class InventoryItem : InventoryHandle
        {
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Initializes a new instance of the InventoryItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="inInventory">if set to <c>true</c> [in inventory].</param>
            public InventoryItem(BottomPlatePackerHandle materialHandle, string manufacturer, bool inInventory)
                : base(materialHandle, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;
        }
        #endregion

        #region CostItem

        /// <summary>
        /// Represents a cost item.
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Initializes a new instance of the CostItem class, from a material handle.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="costInfo">The cost info.</param>
            /// <param name="tooltip">The tooltip.</param>
            public CostItem(BottomPlatePackerHandle materialHandle, string manufacturer, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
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
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
           public override string Manufacturer => _manufacturer;
           
            /// <summary>
            /// Creates a copy of this with the given aggregate handle
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle.</param>
            /// <param name="costInfo">The cost info.</param>
            /// <param name="tooltip">The tooltip.</param>
            /// <returns>A new representation of this with the new aggregate handle.</returns>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                // An aggregate may only wrap this item's own material; a mismatched id throws
                // rather than producing a mixed row.
                if (aggregateHandle.MaterialId != MaterialId)
                {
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
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Initializes a new instance of the PartCodeItem class, from a material handle.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="partCodeValue">The partCode value.</param>
            /// <param name="tooltip">The tooltip.</param>
            public PartCodeItem(BottomPlatePackerHandle materialHandle, string manufacturer, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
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
            }

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;
           
            /// <summary>
            /// Creates a copy of this with the given aggregate handle
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle.</param>
            /// <param name="partCodeValue">The partCode value.</param>
            /// <param name="tooltip">The tooltip.</param>
            /// <returns>A new representation of this with the new aggregate handle.</returns>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                // Same rule as the cost item: the aggregate must belong to the same material,
                // otherwise an exception is thrown.
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }
        #endregion

        #region ApplicationItem

        /// <summary>
        /// Represents an application item.
        /// </summary>
        public class ApplicationItem : ApplicationHandle
        {
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;
         
            /// <summary>
            /// Initializes a new instance of the ApplicationItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="appCat">The application category.</param>
            public ApplicationItem(BottomPlatePackerHandle materialHandle, string manufacturer, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }
        #endregion

        #region AggregateItem

        /// <summary>
        /// Represents an aggregate item.
        /// </summary>
        private class AggregateItem : AggregateItemHandle
        {
            private readonly BottomPlatePackerHandle _materialHandle;
            private readonly string _manufacturer;

            /// <summary>
            /// Gets the manufacturer.
            /// </summary>
            /// <value>
            /// The manufacturer.
            /// </value>
            public override string Manufacturer => _manufacturer;
            
            /// <summary>
            /// Initializes a new instance of the AggregateItem class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="manufacturer">The manufacturer.</param>
            /// <param name="aggregate">The aggregate.</param>
            /// <param name="inInventory">if set to <c>true</c> [in inventory].</param>
            public AggregateItem(BottomPlatePackerHandle materialHandle, string manufacturer, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
                _materialHandle = materialHandle;
                _manufacturer = manufacturer;
            }
        }
        #endregion
    }
}
