using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi quote orders related to a transaction, as the multi quote overview (part 182)
    /// lists them, read by part 117's DAC.
    /// </summary>
    public partial class TransactionMultiQuoteManagerBC
    {
        /// <summary>
        /// The transaction multi quotes of the multi quote that the transaction (by database id)
        /// belongs to; none where it belongs to none.
        /// </summary>
        public List<TransactionMultiQuote> GetTransactionMultiQuoteRelatedByTransactionId(long transactionId)
        {
            return ((TransactionMultiQuoteDAC)DAC).GetTransactionMultiQuoteRelatedByTransactionId(transactionId) ?? new List<TransactionMultiQuote>();
        }
    }
}
