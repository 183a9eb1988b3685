using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The tract quotes' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITractQuoteManagerBC
    {
        List<BrokenRule> Insert(TractQuote entity);

        List<BrokenRule> Update(TractQuote entity);

        long? GetTractQuoteProjectByMasterProjectId(long tractMasterProjectId);
    }
}
