using System;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The facility whose permissions govern a structure: its transaction's project's (part 153's
    /// attachment and check-out rights ask the user's privilege there).
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// The facility of the structure's project in permissionFacilityId; null where there is no
        /// structure or its transaction is not found.
        /// </summary>
        public void GetPermission(Structure structure, out Guid? permissionFacilityId)
        {
            OrderTransaction orderTransaction = structure == null ? null : GetOrderTransaction(structure);
            ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetPermission(orderTransaction, out permissionFacilityId);
        }
    }
}
