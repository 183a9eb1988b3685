using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi family phases' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IMultiFamilyPhaseManagerBC
    {
        MultiFamilyPhase Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(MultiFamilyPhase entity);

        List<BrokenRule> Update(MultiFamilyPhase entity);

        List<BrokenRule> Delete(MultiFamilyPhase entity);

        List<MultiFamilyPhase> GetMultiFamilyPhasesByProjectId(long projectId);

        MultiFamilyPhase GetMultiFamilyPhaseByPhaseId(long phaseId);
    }
}
