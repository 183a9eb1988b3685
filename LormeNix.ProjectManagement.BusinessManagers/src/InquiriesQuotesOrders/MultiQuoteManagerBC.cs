using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the MultiQuote entities.
    /// </summary>
    public partial class MultiQuoteManagerBC : RootEntityManagerBC<MultiQuote, MultiQuoteManagerBC>, IMultiQuoteManagerBC
    {
        protected override bool Realize(MultiQuote entity)
        {
            return true;
        }

        /// <summary>
        /// The stored multi quote of the transaction (part 117's DAC); null where it has none.
        /// </summary>
        public MultiQuote GetMultiQuoteByTransactionId(long transactionId)
        {
            return ((MultiQuoteDAC)DAC).GetMultiQuoteByTransactionId(transactionId);
        }
    }
}
