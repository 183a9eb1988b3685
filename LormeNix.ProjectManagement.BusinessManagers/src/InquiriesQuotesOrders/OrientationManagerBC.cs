using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the OrientationDefinition entities.
    /// </summary>
    public partial class OrientationManagerBC : RootEntityManagerBC<OrientationDefinition, OrientationManagerBC>
    {
        protected override bool Realize(OrientationDefinition entity)
        {
            return true;
        }
    }
}
