using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the Site entities.
    /// </summary>
    public partial class SiteManagerBC : RootEntityManagerBC<Site, SiteManagerBC>
    {
        protected override bool Realize(Site entity)
        {
            return true;
        }
    }
}
