/*
 * Lists the statuses a transaction can take and the one currently selected. ChangeStatus picks a
 * status by its Guid, and AuditTransactionStatusChanged returns a bool for a given status.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Management.Projects.EntityFramework.Models.Transactions;
    using System;
    using System.Collections.Generic;

    public interface ITransactionService : IBaseProjectService, IAuditRollbackService
    {
        StatusModel SelectedStatus { get; }

        IReadOnlyCollection<StatusModel> Statuses { get; }

        void ChangeStatus(Guid newStatusId);

        void ForceReload(Guid? id, long? databaseId, BusinessObjectType? businessObjectType);

        bool AuditTransactionStatusChanged(StatusModel status);
    }
}
