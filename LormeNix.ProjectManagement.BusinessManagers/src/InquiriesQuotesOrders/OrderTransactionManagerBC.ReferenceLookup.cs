using System.Collections.Generic;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The look-up by reference that the Management load test (part 075) and the import job API
    /// (part 153) make to find an existing transaction.
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// The database ids of the transactions whose references are given (the transaction DAC's
        /// look-up; the server answers it).
        /// </summary>
        public List<long> GetOrderTransactionIdsByOTReferences(IList<string> references)
        {
            return ((OrderTransactionDAC)DAC).GetOrderTransactionIdsByOTReferences(references);
        }
    }
}
