/*
 * Sort record for an order transaction, which hangs directly off its project: the project id and
 * project db id are passed a second time as the parent.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class OrderTransactionSortInfo : SortInfo
    {
        public OrderTransactionSortInfo(Guid projectId, Guid transactionId, int sortIndex, long createdTime, string reference, long projectDbId, long otDbId, SortOwnerType ownerType) : base(projectId, projectId, transactionId, ownerType, sortIndex, createdTime, reference, projectDbId, projectDbId, otDbId)   { }
    }
}
