using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the JobSiteInfo entities.
    /// </summary>
    public partial class JobSiteInfoManagerBC : RootEntityManagerBC<JobSiteInfo, JobSiteInfoManagerBC>, IJobSiteInfoManagerBC
    {
        protected override bool Realize(JobSiteInfo entity)
        {
            return true;
        }
    }
}
