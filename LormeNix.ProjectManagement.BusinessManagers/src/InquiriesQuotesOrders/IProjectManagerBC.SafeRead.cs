using System;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial interface IProjectManagerBC
    {
        /// <summary>
        /// The root manager's safe read (a tract's master project, a quote's project), which
        /// <see cref="ProjectManagerBC"/> inherits.
        /// </summary>
        Project Get(Guid id, long? databaseId, bool safe);
    }
}
