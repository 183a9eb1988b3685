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
    }
}
