using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial interface IOrderTransactionManagerBC
    {
        /// <summary>
        /// The total price of a structure of the transaction (its contract price with delivery and
        /// tax) once the engine has summed the transaction's pricing; the structure is named by a
        /// priceable model of it (the pricing details of part 156 save it on their structure).
        /// </summary>
        decimal GetTotalPriceForStructure(IPricingEngine pricingEngine, OrderTransaction orderTransaction, IPriceableStructure structure);
    }

    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// The transaction's structure with the model's id (else database id) is summed by the
        /// engine with the rest of the transaction; its total is its contract price with delivery
        /// plus the tax at the single rate percent of the transaction's tax rate group (on the
        /// delivery too where the transaction taxes delivery), rounded to cents. 0 where the
        /// transaction holds no such structure or it has no pricing.
        /// </summary>
        public decimal GetTotalPriceForStructure(IPricingEngine pricingEngine, OrderTransaction orderTransaction, IPriceableStructure structure)
        {
            if (pricingEngine == null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }

            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            Structure transactionStructure = orderTransaction.Structures.FirstOrDefault(s => s.Id == structure.Id)
                ?? orderTransaction.Structures.FirstOrDefault(s => structure.DatabaseId.HasValue && s.DatabaseId == structure.DatabaseId);
            if (transactionStructure == null)
            {
                return 0m;
            }

            pricingEngine.SumPricingToOT(orderTransaction);
            Pricing pricing = transactionStructure.Pricing;
            if (pricing == null)
            {
                return 0m;
            }

            decimal contractPrice = pricing.GetContractPrice(1m);
            decimal delivery = pricing.DeliveryCost + pricing.DeliveryCostNotDistributed;
            decimal ratePercent = 0m;
            if (orderTransaction.TaxRateGroupId != null)
            {
                TaxRateGroup taxRateGroup = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>().Get(orderTransaction.TaxRateGroupId.Value);
                ratePercent = new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
            }

            bool isTaxOnDelivery = (transactionStructure.DeliveryCostCalculation ?? orderTransaction.DeliveryCostCalculation)?.IsTaxOnDelivery ?? false;
            decimal tax = (contractPrice + (isTaxOnDelivery ? delivery : 0m)) * ratePercent / 100m;
            return Math.Round(contractPrice + delivery + tax, 2, MidpointRounding.AwayFromZero);
        }
    }
}
