using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager of the TransactionMultiQuote entities, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITransactionMultiQuoteManagerBC
    {
        TransactionMultiQuote Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(TransactionMultiQuote entity);

        List<BrokenRule> Update(TransactionMultiQuote entity);

        List<BrokenRule> Delete(TransactionMultiQuote entity);
    }
}
