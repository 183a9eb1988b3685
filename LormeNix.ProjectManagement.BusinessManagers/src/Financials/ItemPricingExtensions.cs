using System;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// An item priced at a unit price the user gave (the management production API, part 153,
    /// adds a manual item with its unit price).
    /// </summary>
    public static class ItemPricingExtensions
    {
        /// <summary>
        /// Gives the item a pricing from the engine where it has none, then sets its unit selling
        /// price to the unit price, the item alone (the transaction's sums are the engine's call).
        /// </summary>
        public static void PriceItems(this Item item, IPricingEngine pricingEngine, OrderTransaction orderTransaction, decimal unitPrice)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (pricingEngine == null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }

            if (item.GetPricings().Count == 0)
            {
                item.GetPricings().Add(pricingEngine.CreatePricing(item.Id, PricingOwnerType.Item));
            }

            pricingEngine.SetPriceForItemOnly(item, orderTransaction, PricingFields.UnitPrice, unitPrice);
        }
    }
}
