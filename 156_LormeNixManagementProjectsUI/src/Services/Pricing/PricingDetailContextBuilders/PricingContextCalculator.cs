/*
 * Turns per-unit amounts in an item's pricing detail contexts into totals, and shares markup,
 * discount and contract price among them by each context's cost ratio. Values are rounded to four
 * decimals, then the last context absorbs the rounding remainder so the sections sum to the item
 * totals. Contexts are changed in place, so the caller passes the final list in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.UI.Shell.PricingDetails;

namespace LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders
{
    /// <summary>
    /// This class distributes an item's pricing amounts across the sections of its pricing context.
    /// </summary>
    class PricingContextCalculator : IPricingContextCalculator
    {
        public void CalculatePricingForContext(IPricingEngine pricingEngine, StructureModel structure, IPriceableItem item, IEnumerable<PricingDetailContext> contextModels)
        {
            // Markup based on work units wins when positive; otherwise the plain markup is used.
            // The same choice feeds the rounding correction below.
            var itemPricingMarkup = item.Pricing.MarkupAmountBasedOnWorkUnits > decimal.Zero
                ? item.Pricing.MarkupAmountBasedOnWorkUnits
                : item.Pricing.Markup;
            foreach (var of in contextModels)
            {
                // Share of the item carried by this context: a cost amount of 4 against a unit
                // cost of 10 gives 0.4. When the unit cost is zero every context gets an equal
                // share, such as 1/3 with three contexts.
                var ratio = item.Pricing.GetUnitCost() > decimal.Zero ? of.CostAmount / item.Pricing.GetUnitCost() : (decimal)1 / contextModels.Count();
                of.LaborCost = RoundValue(of.LaborCost * (decimal)item.TotalQuantity);
                of.Overhead = RoundValue(of.Overhead * (decimal)item.TotalQuantity);
                of.MaterialCost = RoundValue(of.MaterialCost * (decimal)item.TotalQuantity);
                of.DeliveryCost = RoundValue(of.DeliveryCost * (decimal)item.TotalQuantity);
                // Markup is spread by the ratio after adding the undistributed part: markup 2,
                // quantity 3, undistributed 1 and ratio 0.4 give 0.4 × 7 = 2.8.
                of.MarkupAmount = RoundValue(ratio * ((((itemPricingMarkup) * (decimal)item.TotalQuantity) + item.Pricing.MarkupAmountNotDistributed)));
                of.DiscountAmount = RoundValue(ratio * (((item.Pricing.Discount * (decimal)item.TotalQuantity) + item.Pricing.DiscountAmountNotDistributed)));
                of.ContractPriceAmount = RoundValue(ratio * (item.Pricing.GetContractPrice((decimal)item.TotalQuantity)));
            }
            // The quantity is truncated to an integer for these engine calls, so 2.7 units is
            // passed as 2.
            var itemDeliveryCost = pricingEngine.CalculateItemDeliveryCost(item, structure.OrderTransaction, (int)item.TotalQuantity);
            var itemTaxAmount = pricingEngine.CalculateItemTaxAmount(item, structure.OrderTransaction, itemDeliveryCost);
            var contractPriceWithDelivery = pricingEngine.CalculateContractPriceWithDelivery(item.Pricing, (int)item.TotalQuantity);
            HandleRoundingErrors(contextModels, item.Pricing, (decimal)item.TotalQuantity, itemPricingMarkup, itemDeliveryCost, itemTaxAmount, contractPriceWithDelivery);
        }

        private decimal RoundValue(decimal value)
        {
            // Four decimals with midpoint away from zero, so 1.00005 becomes 1.0001 and -1.00005
            // becomes -1.0001.
            return Math.Round(value, 4, MidpointRounding.AwayFromZero);
        }

        private void HandleRoundingErrors(IEnumerable<PricingDetailContext> contextModels, IPricingRecord pricing, decimal quantity, decimal itemPricingMarkup, decimal itemDeliveryCost, decimal itemTaxAmount, decimal contractPriceWithDelivery)
        {
            //We need to compensate for the loss of precision, therefore, we need to set those values back to the original value.
            var lastContextModel = contextModels.LastOrDefault();
            if (lastContextModel != null)
            {
                // Labor, material and delivery are corrected only when the last context already
                // carries that cost, so a section without it stays at zero.
                lastContextModel.LaborCost += lastContextModel.LaborCost > decimal.Zero ? pricing.LaborCost * quantity - contextModels.Sum(p => p.LaborCost) : decimal.Zero;
                lastContextModel.MaterialCost += lastContextModel.MaterialCost > decimal.Zero ? pricing.MaterialCost * quantity - contextModels.Sum(p => p.MaterialCost) : decimal.Zero;
                lastContextModel.DeliveryCost += lastContextModel.DeliveryCost > decimal.Zero ? (pricing.DeliveryCost * quantity + pricing.DeliveryCostNotDistributed) - contextModels.Sum(p => p.DeliveryCost) : decimal.Zero;
                // Markup, discount and contract price are always corrected, which makes their sums
                // across the contexts equal the item-level totals exactly.
                lastContextModel.MarkupAmount += ((itemPricingMarkup) * quantity + pricing.MarkupAmountNotDistributed) - contextModels.Sum(p => p.MarkupAmount);
                lastContextModel.DiscountAmount += ((pricing.Discount) * quantity + pricing.DiscountAmountNotDistributed) - contextModels.Sum(p => p.DiscountAmount);
                lastContextModel.ContractPriceAmount += (pricing.GetContractPrice(quantity)) - contextModels.Sum(p => p.ContractPriceAmount);
                // Only the last context receives the total price, made of tax, contract price with
                // delivery and delivery cost.
                lastContextModel.TotalPriceAmount += itemTaxAmount + contractPriceWithDelivery + itemDeliveryCost;
            }
        }
    }
}
