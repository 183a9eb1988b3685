using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A multi-quote: the quote that several order transactions belong to.
    /// </summary>
    [Serializable]
    public class MultiQuote : BaseEntity
    {
    }
}
