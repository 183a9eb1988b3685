using System.Collections.Generic;
using System.Linq;
using Collections = System.Collections.Generic;

using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.Units;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Represent a handle for the <see cref="MaterialCategory"/> of material type <see cref="MaterialType.CompositeUDM"/>.
    /// </summary>
    public sealed class CompositeMaterialCategoryHandle : UserDefinedMaterialCategoryHandle
    {
        /// <summary>
        /// Indicates whether this material category is user-defined or not.
        /// </summary>
        public override bool IsPredefined
        {
            // Composite categories are never predefined.
            get { return false; }
        }

        /// <summary>
        /// Returns <see cref="MaterialType.CompositeUDM"/>
        /// </summary>
        public override Collections.IEnumerable<MaterialType> MaterialTypes
        {
            get
            {
                // The only material type this category yields.
                yield return MaterialType.CompositeUDM;
            }
        }

        /// <summary>
        /// Returns <see cref="ShapeItem.Composite"/>
        /// </summary>
        public override ShapeItem ShapeItem
        {
            get { return ShapeItem.Composite; }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeMaterialCategoryHandle"/> class with the specified
        /// <see cref="ICompositeMaterialCategoryProvider"/>.
        /// </summary>
        /// <param name="materialCategoryProvider">The <see cref="ICompositeMaterialCategoryProvider"/> used to load or save the material category.</param>
        internal CompositeMaterialCategoryHandle(ICompositeMaterialCategoryProvider materialCategoryProvider) : base(materialCategoryProvider) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeMaterialCategoryHandle"/> class with the specified unique id.
        /// </summary>
        /// <param name="id">The id of the material category.</param>
        public CompositeMaterialCategoryHandle(Guid id) : base(id, new Guid[] { }) { }

        /// <summary>
        /// Initialize a new instance of the <see cref="CompositeMaterialCategoryHandle"/> class with the specified <see cref="MaterialCategory"/>
        /// </summary>
        /// <param name="matCat"><see cref="MaterialCategory"/></param>
        public CompositeMaterialCategoryHandle(MaterialCategory matCat) : base(matCat) { }
        #endregion

        /// <summary>
        /// Create a new instance of a <see cref="CompositeMaterialHandle"/> that wraps the <see cref="IUserDefinedMaterialProvider"/>.
        /// </summary>
        /// <param name="materialProvider">The <see cref="IUserDefinedMaterialProvider"/> being wrapped by the <see cref="CompositeMaterialHandle"/>.</param>
        /// <returns>A <see cref="CompositeMaterialHandle"/> wrapping the <see cref="IUserDefinedMaterialProvider"/>.</returns>
        public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
        {
            // The cast throws InvalidCastException unless the provider is an
            // ICompositeMaterialProvider.
            return new CompositeMaterialHandle((ICompositeMaterialProvider)materialProvider);
        }

        /// <summary>
        /// Creates a new <see cref="MaterialHandle"/> for a material in this category.
        /// </summary>
        /// <param name="materialType">The type of material to create.</param>
        /// <returns>A <see cref="UserDefinedMaterialHandle"/> representing the new material.</returns>
        public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
        {
            // The requested type is ignored; the key combines this category's id with a fresh
            // material id.
            return new CompositeMaterialHandle(new MaterialKey(Id, Guid.NewGuid()));
        }

        /// <summary>
        /// Creates a new <see cref="CompositeMaterialHandle"/> for a material in this category.
        /// </summary>
        /// <param name="materialType">The type of material to create.</param>
        /// <returns>returns a <see cref="CompositeMaterialHandle"/> representing the new material.</returns>
        public CompositeMaterialHandle CreateCompositeMaterial(MaterialType materialType)
        {
            // Same as CreateMaterial, but returns the composite handle type directly.
            return new CompositeMaterialHandle(new MaterialKey(Id, Guid.NewGuid()));
        }

        /// <summary>
        /// Creates a new <see cref="MaterialHandle"/> for a material with the same type as <see paramref="materialToClone"/>.
        /// </summary>
        /// <param name="name">The name of the new material.</param>
        /// <param name="materialToClone">The <see cref="MaterialDisplayHandle"/> representing the material to clone.</param>
        /// <returns>A <see cref="MaterialHandle"/> representing the new material.</returns>
        public override UserDefinedMaterialHandle CreateFromClone(string name, MaterialDisplayHandle materialToClone)
        {
            // The name and the source material are not used; the result is a new empty composite
            // with a fresh id.
            return new CompositeMaterialHandle(new MaterialKey(Id, Guid.NewGuid()));
        }


        /// <summary>
        /// Composite materials have no real properties, so there is no cache to clear.
        /// </summary>
        protected override void ClearRealPropertyCache()
        {
        }

        /// <summary>
        /// Adds no property types to the lookup.
        /// </summary>
        protected override void BuildRealPropertyTypes(Collections.Dictionary<Guid, PropertyDefinitionHandle> lookup)
        {
        }

        /// <summary>
        /// No properties are shown for display.
        /// </summary>
        protected override Collections.IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
        {
            return Enumerable.Empty<MaterialPropertyType>();
        }

        /// <summary>
        /// No property accessors are offered.
        /// </summary>
        protected override Collections.IEnumerable<PropertyAccessor> GetPropertyAccessors()
        {
            return Enumerable.Empty<PropertyAccessor>();
        }

        /// <summary>
        /// No properties can be edited.
        /// </summary>
        protected override Collections.IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
        {
            return Enumerable.Empty<MaterialPropertyType>();
        }

        #region MaterialItems (Display,Inventory,Application,Cost,PartCode)

        /// <summary>
        /// The data argument is ignored; the cast requires a UserDefinedMaterialHandle.
        /// </summary>
        public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
        {
            return new MaterialDisplayItem((UserDefinedMaterialHandle)materialHandle, useOriginalName);
        }
        /// <summary>
        /// The data and color arguments are ignored.
        /// </summary>
        public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem((UserDefinedMaterialHandle)materialHandle, inInventory);
        }

        /// <summary>
        /// The data argument is ignored; cost comes only from costInfo.
        /// </summary>
        public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
        {
            return new CostItem((UserDefinedMaterialHandle)materialHandle, costInfo, tooltip);
        }

        /// <summary>
        /// The data argument is ignored.
        /// </summary>
        public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
        {
            return new PartCodeItem((UserDefinedMaterialHandle)materialHandle, partCodeValue, tooltip);
        }

        #endregion MaterialItems

        #region ApplicationItem


        /// <summary>
        /// Creates a new <see cref="ApplicationItem"/>
        /// </summary>
        /// <param name="materialHandle">The <see cref="MaterialHandle"/> or Id</param>
        /// <param name="appCat">The <see cref="ApplicationCategoryNode"/></param>
        /// <returns><see cref="ApplicationItem"/></returns>
        public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
        {
            // The data argument is ignored; the cast throws for handles that are not user-defined.
            return new ApplicationItem((UserDefinedMaterialHandle)materialHandle, appCat);
        }
        #endregion

        #region MaterialItems

        /// <summary>
        /// The data argument is ignored.
        /// </summary>
        public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
        {
            return new AggregateItem((UserDefinedMaterialHandle)materialHandle, aggregate, inInventory);
        }

        #endregion

        #region UserMaterialItem
        /// <summary>
        /// The data argument is ignored; the cast requires a UserDefinedMaterialHandle.
        /// </summary>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            return new MaterialItem((UserDefinedMaterialHandle)userMaterialHandle);
        }
        #endregion UserMaterialItem

        #region MaterialItems
        /// <summary>
        /// Represents the display item for a material.
        /// </summary>
        public class MaterialDisplayItem : UserDefinedDisplayItem
        {
            /// <summary>
            /// Intializes a new instance of the <see cref="MaterialDisplayItem"/> class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="useOriginalName">Specifies whether to use the original name of the material, if defined.</param>
            public MaterialDisplayItem
                (
                    UserDefinedMaterialHandle materialHandle,
                    bool useOriginalName
                )
                : base(materialHandle, useOriginalName)
            { }
        }

        /// <summary>
        /// Represents the inventory item for a material.
        /// </summary>
        private class InventoryItem : UserDefinedInventoryItem
        {
            /// <summary>
            /// Intializes a new instance of the <see cref="InventoryItem"/> class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            public InventoryItem(UserDefinedMaterialHandle materialHandle, bool inInventory) : base(materialHandle, inInventory) { }
        }

        /// <summary>
        /// Represents the cost item for a <see cref="UserDefinedMaterialHandle"/>
        /// </summary>
        private class CostItem : MaterialCostItem
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CostItem"/> class.
            /// </summary>
            /// <param name="materialHandle">The handle to use for the cost item.</param>
            /// <param name="costInfo">The cost.</param>
            /// <param name="tooltip">The tooltip.</param>
            public CostItem(UserDefinedMaterialHandle materialHandle, ICostInfo costInfo, string tooltip)
                : base(materialHandle, costInfo, tooltip)
            { }

            /// <summary>
            /// Initializes a new instance of the <see cref="CostItem"/> class
            /// </summary>
            /// <param name="parentItem">The parent item of the aggregate <see cref="MaterialCostItem"/></param>
            /// <param name="aggregateHandle">The aggregate handle used to create the <see cref="CostItem"/></param>
            /// <param name="costInfo">The cost.</param>
            /// <param name="tooltip">The tooltip.</param>                                            
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            { }

            /// <summary>
            /// Creates a new aggregate <see cref="CostItem"/> from this <see cref="CostItem"/>
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle used to create the <see cref="CostItem"/></param>
            /// <param name="costInfo">The cost.</param>
            /// <param name="tooltip">The tooltip.</param>
            /// <returns><see cref="MaterialCostItem"/></returns>
            public override MaterialCostItem MakeAggregate
                (
                    AggregateProductHandle aggregateHandle,
                    ICostInfo costInfo,
                    string tooltip
                )
            {
                // An aggregate must belong to the same material as this item, or an exception is
                // thrown.
                if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");

                // The aggregate copy keeps this item's material and takes its cost and tooltip
                // from the arguments.
                return new CostItem
                (
                    this,
                    aggregateHandle,
                    costInfo,
                    tooltip
                );
            }
        }

        /// <summary>
        /// Represents the <see cref="MaterialPartCodeItem"/> that is used to display the <see cref="UserDefinedMaterialHandle"/> <c>SPC</c> component.
        /// </summary>
        private class PartCodeItem : UserDefinedPartCodeItem
        {
            /// <summary>
            /// Initalizes a new instance of the <see cref="PartCodeItem"/> class.
            /// </summary>
            /// <param name="materialHandle">The material handle for this part code item.</param>
            /// <param name="partCodeValue">The parameter code value.</param>
            /// <param name="tooltip">The tool tip definition for this part code Item.</param>
            public PartCodeItem(UserDefinedMaterialHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(materialHandle, partCodeValue, tooltip)
            { }

            /// <summary>
            /// Initializes a new instance of the <see cref="PartCodeItem"/> using the aggregate constructor.
            /// </summary>
            /// <param name="parentItem">The parent item of the aggregate <see cref="MaterialPartCodeItem"/></param>
            /// <param name="aggregateHandle">The aggregate handle used to create the <see cref="PartCodeItem"/></param>
            /// <param name="partCodeValue">The part code value</param>
            /// <param name="tooltip">The tolltip</param>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
            { }

            /// <summary>
            /// Creates a new aggregate <see cref="PartCodeItem"/> from this <see cref="PartCodeItem"/>
            /// </summary>
            /// <param name="aggregateHandle">The aggregate handle used to create the <see cref="PartCodeItem"/></param>
            /// <param name="partCodeValue">The part code value</param>
            /// <param name="tooltip">The tooltip</param>
            /// <returns><see cref="MaterialPartCodeItem"/></returns>
            public override MaterialPartCodeItem MakeAggregate
                (
                    AggregateProductHandle aggregateHandle,
                    PartCodeValueHandle partCodeValue,
                    string tooltip
                )
            {
                // An aggregate must belong to the same material as this item, or an exception is
                // thrown.
                if (aggregateHandle.MaterialId != MaterialId) throw new ArgumentOutOfRangeException("Material id mismatch");

                // The aggregate copy keeps this item's material and takes its part code and
                // tooltip from the arguments.
                return new PartCodeItem
                (
                    this,
                    aggregateHandle,
                    partCodeValue,
                    tooltip
                );
            }
        }

        /// <summary>
        /// Application entry for a composite material under the given application category.
        /// </summary>
        public class ApplicationItem : UserDefinedApplicationItem
        {
            /// <summary>
            /// All the work is done by the base class.
            /// </summary>
            public ApplicationItem(UserDefinedMaterialHandle materialHandle, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {

            }
        }

        /// <summary>
        /// Represents an <see cref="AggregateItem"/> for the material.
        /// </summary>
        private class AggregateItem : UserDefinedAggregateItem
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AggregateItem"/> class.
            /// </summary>
            /// <param name="materialHandle">The material handle.</param>
            /// <param name="aggregate">The aggregate product handle.</param>
            /// <param name="inInventory">Whether the item is in inventory.</param>
            public AggregateItem(UserDefinedMaterialHandle materialHandle, AggregateProductHandle aggregate, bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            { }
        }

        /// <summary>
        /// Represents a user defined original aggregate item. 
        /// </summary>
        public class MaterialItem : UserDefinedMaterialItem
        {
            /// <summary>
            /// Wraps the material handle and adds no behaviour of its own.
            /// </summary>
            public MaterialItem(UserDefinedMaterialHandle materialHandle)
                : base(materialHandle)
            { }
        }
        #endregion MaterialItems
    }

}
