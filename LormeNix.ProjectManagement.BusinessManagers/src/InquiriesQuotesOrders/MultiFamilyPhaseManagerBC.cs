using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of multi family phases.
    /// </summary>
    public partial class MultiFamilyPhaseManagerBC : RootEntityManagerBC<MultiFamilyPhase, MultiFamilyPhaseManagerBC>, IMultiFamilyPhaseManagerBC
    {
        protected override bool Realize(MultiFamilyPhase entity)
        {
            return true;
        }
    }
}
