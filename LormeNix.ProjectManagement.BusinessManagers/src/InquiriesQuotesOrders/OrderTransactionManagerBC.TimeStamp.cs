using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// A transaction's stored time stamp (the management integration's editable API, part 153,
    /// reloads a cached transaction older than it).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// The time stamp stored for the transaction; null where it is not stored.
        /// </summary>
        public SqlBinary GetTransactionTimeStamp(Guid orderTransactionId)
        {
            return OrderTransactionDAC.GetTransactionTimestamp(orderTransactionId);
        }
    }
}
