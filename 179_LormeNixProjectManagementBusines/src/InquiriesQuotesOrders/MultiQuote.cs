using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A multi-quote: the quote that several order transactions belong to, by its database id and
    /// its reference.
    /// </summary>
    [Serializable]
    public class MultiQuote : CacheableEntity
    {
        private long _multiQuoteId;
        private string _multiQuoteDescription;

        public MultiQuote()
        {
        }

        public MultiQuote(long multiQuoteId, string multiQuoteDescription)
        {
            _multiQuoteId = multiQuoteId;
            _multiQuoteDescription = multiQuoteDescription;
        }

        public long MultiQuoteId
        {
            get { return _multiQuoteId; }
            set { Set(ref _multiQuoteId, value); }
        }

        public string MultiQuoteDescription
        {
            get { return _multiQuoteDescription; }
            set { Set(ref _multiQuoteDescription, value); }
        }
    }
}
