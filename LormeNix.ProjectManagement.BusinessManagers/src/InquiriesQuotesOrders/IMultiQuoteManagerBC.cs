using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager of the MultiQuote entities, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IMultiQuoteManagerBC
    {
        MultiQuote Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(MultiQuote entity);

        List<BrokenRule> Update(MultiQuote entity);

        List<BrokenRule> Delete(MultiQuote entity);
    }
}
