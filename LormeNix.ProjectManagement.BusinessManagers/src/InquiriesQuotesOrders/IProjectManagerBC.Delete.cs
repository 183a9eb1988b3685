using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial interface IProjectManagerBC
    {
        /// <summary>
        /// The root manager's delete (the job creation API of part 153 removes a project it made
        /// when a later step fails), which <see cref="ProjectManagerBC"/> inherits.
        /// </summary>
        List<BrokenRule> Delete(Project project);
    }
}
