using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of multi family levels.
    /// </summary>
    public partial class MultiFamilyLevelManagerBC : RootEntityManagerBC<MultiFamilyLevel, MultiFamilyLevelManagerBC>, IMultiFamilyLevelManagerBC
    {
        protected override bool Realize(MultiFamilyLevel entity)
        {
            return true;
        }
    }
}
