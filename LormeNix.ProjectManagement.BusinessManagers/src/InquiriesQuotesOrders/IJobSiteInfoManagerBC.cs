using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager of the JobSiteInfo entities, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IJobSiteInfoManagerBC
    {
        JobSiteInfo Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Insert(JobSiteInfo entity);

        List<BrokenRule> Update(JobSiteInfo entity);

        List<BrokenRule> Delete(JobSiteInfo entity);
    }
}
