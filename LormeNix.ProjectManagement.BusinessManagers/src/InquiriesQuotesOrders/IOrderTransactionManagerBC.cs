using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transactions' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IOrderTransactionManagerBC
    {
        OrderTransaction Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Update(OrderTransaction entity);

        ChangedEntity[] GetChanges(BaseEntity entity);

        OrderTransaction GetClonedOrderTransaction(long databaseId, out bool isLocked, Guid id = default(Guid), bool checkLock = true, bool realizeChildren = true, bool useCache = true,
            bool includeReferences = false, bool updateTimeStamp = false, bool performLock = false, bool updateStructures = false, bool checkStructuresPricing = false);
    }
}
