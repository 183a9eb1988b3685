using System;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The facility whose permissions govern an order transaction: its project's (part 153's
    /// attachment rights ask the user's privilege there).
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// The facility of the transaction's project in permissionFacilityId; null where there is no
        /// transaction or its project is not found.
        /// </summary>
        public void GetPermission(OrderTransaction orderTransaction, out Guid? permissionFacilityId)
        {
            Project project = orderTransaction == null ? null
                : ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
            ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetPermission(project, out permissionFacilityId);
        }
    }
}
