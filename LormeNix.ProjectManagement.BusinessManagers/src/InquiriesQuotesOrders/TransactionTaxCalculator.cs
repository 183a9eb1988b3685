using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// Works out the taxes of a transaction's pricing from the tax rate groups of its facility.
    /// </summary>
    public interface ITransactionTaxCalculator
    {
        decimal CalculatePostTaxPrice(decimal postTaxPrice, OrderTransaction orderTransaction, decimal deliveryPayTransferAmount);
    }

    /// <summary>
    /// The transaction tax calculator over a tax rate provider.
    /// </summary>
    public class TransactionTaxCalculator : ITransactionTaxCalculator
    {
        private readonly TaxRateProvider _taxRateProvider;

        public TransactionTaxCalculator(TaxRateProvider taxRateProvider)
        {
            _taxRateProvider = taxRateProvider;
        }

        /// <summary>
        /// Where the tax rates come from.
        /// </summary>
        public TaxRateProvider TaxRateProvider => _taxRateProvider;

        /// <summary>
        /// The plain total price in a price a user entered with tax and delivery in it: the tax of
        /// the transaction's tax rate group taken off (at its single rate percent), then the
        /// delivery cost. A transaction with no tax rate group, or a group whose charge depends on
        /// the amount (no single percent), has no tax taken off.
        /// </summary>
        public decimal CalculatePostTaxPrice(decimal postTaxPrice, OrderTransaction orderTransaction, decimal deliveryPayTransferAmount)
        {
            decimal ratePercent = 0m;
            if (orderTransaction?.TaxRateGroupId != null)
            {
                TaxRateGroup taxRateGroup = _taxRateProvider.TaxRateGroupManagerBC.Get(orderTransaction.TaxRateGroupId.Value);
                ratePercent = new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
            }

            return postTaxPrice / (1m + ratePercent / 100m) - deliveryPayTransferAmount;
        }
    }
}
