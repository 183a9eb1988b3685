using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi-quote that an order transaction belongs to.
    /// </summary>
    [Serializable]
    public partial class TransactionMultiQuote : CacheableEntity
    {
        private long _transactionId;
        private long _multiQuoteId;
        private bool _isSelected;
        private bool _isPrimary;
        private MultiQuote _multiQuote;

        public TransactionMultiQuote()
        {
        }

        public TransactionMultiQuote(long transactionId, long multiQuoteId, bool isSelected, bool isPrimary)
        {
            _transactionId = transactionId;
            _multiQuoteId = multiQuoteId;
            _isSelected = isSelected;
            _isPrimary = isPrimary;
        }

        /// <summary>
        /// The database id of the order transaction in the multi-quote.
        /// </summary>
        public long TransactionId
        {
            get { return _transactionId; }
            set { Set(ref _transactionId, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        public bool IsPrimary
        {
            get { return _isPrimary; }
            set { Set(ref _isPrimary, value); }
        }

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
