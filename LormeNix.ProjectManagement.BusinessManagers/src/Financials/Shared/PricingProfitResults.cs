using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The profit figures of an order transaction's pricing, as its pricing tab shows them: the
    /// transaction's cost and contract price (one unit of its pricing), the profit between them
    /// and that profit as a percentage of the contract price.
    /// </summary>
    public class PricingProfitResults
    {
        /// <summary>
        /// The figures of the transaction's pricing as it stands; all zero where it has none.
        /// </summary>
        public PricingProfitResults(OrderTransaction orderTransaction)
        {
            Pricing pricing = orderTransaction?.Pricing;
            if (pricing == null)
            {
                return;
            }

            TotalCost = pricing.GetUnitCost();
            ContractPrice = pricing.GetContractPrice(1m);
            Profit = ContractPrice - TotalCost;
            ProfitPercent = ContractPrice == 0m ? 0m : Profit / ContractPrice * 100m;
        }

        public decimal TotalCost { get; }

        public decimal ContractPrice { get; }

        public decimal Profit { get; }

        public decimal ProfitPercent { get; }
    }
}
