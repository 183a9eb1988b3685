using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the AssignedContact entities.
    /// </summary>
    public partial class AssignedContactManagerBC : RootEntityManagerBC<AssignedContact, AssignedContactManagerBC>, IAssignedContactManagerBC
    {
        protected override bool Realize(AssignedContact entity)
        {
            return true;
        }
    }
}
