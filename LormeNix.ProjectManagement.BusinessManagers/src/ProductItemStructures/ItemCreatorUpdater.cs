using System;
using LormeNix.Common;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Creates items and pieces from materials, manual entries and other items, and updates them
    /// (the add materials dialogs, the consolidation and import services use it).
    /// </summary>
    public class ItemCreatorUpdater
    {
        /// <summary>
        /// A manual entry item of the transaction's structure: an individual item of the manual
        /// type, named as given, with one manual piece of the given material category, stock length
        /// and actual length (a quantity of one). With a pricing engine the item gets its pricing.
        /// </summary>
        public Item CreateManualEntryItem(string name, Guid? materialCategoryId, float stockLength, float actualLength,
            IPricingEngine pricingEngine, Guid orderTransactionId, Guid structureId)
        {
            var item = new IndividualItem(Guid.NewGuid())
            {
                Name = name,
                ItemType = ItemAndPieceType.Manual,
                OrderTransactionId = orderTransactionId,
                StructureId = structureId,
            };

            var piece = new Piece(item.Id, name, stockLength, actualLength, ItemAndPieceType.Manual, materialCategoryId, null)
            {
                Quantity = 1,
            };
            item.Pieces.Add(piece);
            item.TotalQuantity = 1;

            if (pricingEngine != null)
            {
                item.GetPricings().Add(pricingEngine.CreatePricing(item.Id, PricingOwnerType.Item));
            }

            return item;
        }

        /// <summary>
        /// A manual entry item as above, costed under the facility: the material cost category that
        /// the facility's default material cost scheme gives its material category (none where the
        /// facility has no scheme or the item no material category).
        /// </summary>
        public Item CreateManualEntryItem(string name, Guid? materialCategoryId, float stockLength, float actualLength,
            IOrganization facility, IPricingEngine pricingEngine, Guid orderTransactionId, Guid structureId)
        {
            var item = CreateManualEntryItem(name, materialCategoryId, stockLength, actualLength, pricingEngine, orderTransactionId, structureId);

            if (facility != null && pricingEngine != null && materialCategoryId.HasValue)
            {
                var scheme = pricingEngine.GetDefaultMaterialCostSchemeInFacility(facility);
                if (scheme != null)
                {
                    item.MaterialCostCategoryId = pricingEngine.GetMaterialCostCategoryForMaterialCategory(scheme.Id, materialCategoryId.Value)?.Id;
                }
            }

            return item;
        }
    }
}
