using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi-quote that an order transaction belongs to.
    /// </summary>
    [Serializable]
    public class TransactionMultiQuote : BaseEntity
    {
        private long _multiQuoteId;
        private MultiQuote _multiQuote;

        /// <summary>
        /// The database id of the multi-quote (0 while it is not stored).
        /// </summary>
        public long MultiQuoteId
        {
            get { return _multiQuoteId; }
            set { Set(ref _multiQuoteId, value); }
        }

        public MultiQuote MultiQuote
        {
            get { return _multiQuote; }
            set { Set(ref _multiQuote, value); }
        }
    }
}
