using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Management.Projects.UI.Services
{
    public partial class TrackingPointService
    {
        /// <summary>
        /// The entity that owns the tracking point (a transaction, a structure or a group), read by
        /// its id and the tracking point's owner database id; orderTransactionId is the id of the
        /// transaction that holds it (whose cached copy the caller drops). Null (and an empty id)
        /// where the owner is of another kind or is not found.
        /// </summary>
        private ITrackableEntity GetTrackingPointEntity(TrackingPoint trackingPoint, Guid ownerId, out Guid orderTransactionId)
        {
            orderTransactionId = Guid.Empty;
            switch (trackingPoint.OwnerType)
            {
                case BusinessObjectType.OrderTransaction:
                    OrderTransaction orderTransaction = _orderTransactionManagerBC.Get(ownerId, trackingPoint.OwnerDbId);
                    orderTransactionId = orderTransaction?.Id ?? Guid.Empty;
                    return orderTransaction;
                case BusinessObjectType.Structure:
                    Structure structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(ownerId);
                    orderTransactionId = structure?.ParentId ?? Guid.Empty;
                    return structure;
                case BusinessObjectType.ProjectDeliveryGroup:
                case BusinessObjectType.StructureDeliveryGroup:
                case BusinessObjectType.ProjectProductionGroup:
                case BusinessObjectType.StructureProductionGroup:
                case BusinessObjectType.BandingPack:
                case BusinessObjectType.InvoiceGroup:
                    Group group = _groupManagerBC.Get(ownerId, trackingPoint.OwnerDbId);
                    if (group != null)
                    {
                        Structure container = group.GroupType == GroupType.StructureProductionGroup || group.GroupType == GroupType.StructureDeliveryGroup
                            ? _groupManagerBC.GetStructureContainingGroup(group)
                            : null;
                        orderTransactionId = container?.ParentId ?? Guid.Empty;
                    }

                    return group;
                default:
                    return null;
            }
        }
    }
}
