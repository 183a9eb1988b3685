namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// Works out the taxes of a transaction's pricing from the tax rate groups of its facility.
    /// </summary>
    public interface ITransactionTaxCalculator
    {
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
    }
}
