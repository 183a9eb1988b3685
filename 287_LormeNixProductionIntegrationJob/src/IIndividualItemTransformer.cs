using System.Collections.Generic;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProductionIntegration.JobConversionAPI.Interfaces;
using LormeNix.ProductionIntegration.JobConversionAPI.Utilities;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    /// <summary>
    /// Transforms and item and all its associated pieces into a single Item DTO.
    /// </summary>
    public interface IIndividualItemTransformer
    {
        /// <summary>
        /// Transforms the specified itemData and all items into an ItemDTO.
        /// </summary>
        /// <param name="itemData">The itemData for the item to extract from.</param>
        /// <param name="groupProductType">The type of product this item is for.</param>
        /// <param name="allItems">All items on the plan.</param>
        /// <param name="senderApplication">The sender of the data.</param>
        /// <param name="materialCostCategoryModel">Used to specify which category cost should be extracted for the item.</param>
        /// <returns>An item DTO that represents an individual unit of the item information.</returns>
        ItemDTO Transform(
            ItemData itemData,
            ProductType groupProductType,
            IEnumerable<IModelEntityItem> allItems,
            SenderApplication senderApplication,
            MaterialCostCategoryModel materialCostCategoryModel = null);
    }
}
