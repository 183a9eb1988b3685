using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi family levels' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IMultiFamilyLevelManagerBC
    {
        MultiFamilyLevel Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(MultiFamilyLevel entity);

        List<BrokenRule> Update(MultiFamilyLevel entity);

        List<BrokenRule> Delete(MultiFamilyLevel entity);

        List<MultiFamilyLevel> GetMultiFamilyLevelsByPhaseId(long phaseId);

        MultiFamilyLevel GetMultiFamilyLevelByLevelId(long levelId);
    }
}
