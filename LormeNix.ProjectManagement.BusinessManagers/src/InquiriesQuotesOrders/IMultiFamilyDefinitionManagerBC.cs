using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The multi family definitions' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IMultiFamilyDefinitionManagerBC
    {
        List<BrokenRule> Insert(MultiFamilyDefinition entity);

        MultiFamilyDefinition GetMultiFamilyDefinitionByProjectId(long projectDbId);
    }
}
