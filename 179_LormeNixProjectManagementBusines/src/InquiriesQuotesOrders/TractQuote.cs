using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A tract quote: the order transaction that quotes a tract, and whether it is the current one.
    /// </summary>
    [Serializable]
    public class TractQuote : CacheableEntity
    {
        private long _transactionsId;
        private bool _isCurrent;

        public TractQuote()
        {
        }

        public TractQuote(Guid id, long transactionsId, bool isCurrent, SqlBinary timeStamp)
            : base(id)
        {
            _transactionsId = transactionsId;
            _isCurrent = isCurrent;
            TimeStamp = timeStamp;
        }

        public long TransactionsId
        {
            get { return _transactionsId; }
            set { Set(ref _transactionsId, value); }
        }

        public bool IsCurrent
        {
            get { return _isCurrent; }
            set { Set(ref _isCurrent, value); }
        }
    }
}
