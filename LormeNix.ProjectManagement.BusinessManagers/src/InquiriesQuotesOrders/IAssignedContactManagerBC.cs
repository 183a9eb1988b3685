using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager of the AssignedContact entities, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IAssignedContactManagerBC
    {
        AssignedContact Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(AssignedContact entity);

        List<BrokenRule> Update(AssignedContact entity);

        List<BrokenRule> Delete(AssignedContact entity);
    }
}
