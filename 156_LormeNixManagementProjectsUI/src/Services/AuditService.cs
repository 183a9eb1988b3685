/*
 * Records audited property changes and stores a history record for each change that passes.
 * AuditChange first has the context refresh its current value and loads the audit configurations.
 * It then asks the auditor to audit the change, with a temporary handler that forwards rollbacks
 * to the given rollback service. If the audit succeeds, it saves the returned history record
 * through an auditing unit of work that the constructor creates once. A null context skips all of
 * this and counts as success.
 */
using System;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Auditing;
using LormeNix.Management.Projects.EntityFramework.Models.Auditing;

namespace LormeNix.Management.Projects.UI.Services
{
    internal class AuditService : IAuditService
    {
        /// <summary>
        /// One unit of work is shared by every write for the life of this service, and each write
        /// saves it immediately.
        /// </summary>
        private readonly AuditingUnitOfWork _auditingUnitOfWork;
        private readonly INavigationSelectionService _selectionService;

        public AuditService(
            IUnitOfWorkFactory unitOfWorkFactory,
            INavigationSelectionService selectionService)
        {
            _auditingUnitOfWork = unitOfWorkFactory.Create<AuditingUnitOfWork>();
            _selectionService = selectionService;
        }

        /// <summary>
        /// Resolves the active facility id.
        /// </summary>
        public Guid ResolveFacilityId()
        {
            // The facility is read from the navigation selection on each call, so the result
            // follows the current selection.
            return _selectionService.Facility.Id;
        }

        /// <summary>
        /// Audits the property change and writes a history record when it succeeds.
        /// </summary>
        public bool AuditChange(IPropertyAuditContext auditContext, IAuditRollbackService rollbackService, AuditManager auditManager,
            object rollbackTarget, long ownerId)
        {
            // Assume success.
            var isSuccess = true;

            // We only want to subscribe to this event if we are actually making an audit...
            if (auditContext != null)
            {
                // Subscribe to the rolled back event.
                EventHandler<RolledBackEventArgs> rolledBackHandler =
                    (s, e) => rollbackService.RollbackIsCompleted(rollbackTarget);
                // The handler is attached only for the length of this audit and captures
                // rollbackTarget, so a rollback raised during this audit reports completion for
                // this target only.
                auditManager.Auditor.RolledBack += rolledBackHandler;

                // The record is assigned only inside the try block. If AuditPropertyChanged
                // throws, the exception leaves the method, so the success branch below always sees
                // an assigned record.
                HistoryRecord record;
                try
                {
                    // This runs before the configurations load and the audit runs, so the context
                    // is refreshed before it is audited.
                    auditContext.UpdateCurrentValue();

                    // Ensure that the audit configurations have been loaded.
                    var configurationManager =
                        new AuditConfigurationManager(
                            ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC,
                                AuditTrackingConfiguration>(), BusinessObjectManager.GetDataProviders());

                    // The returned configurations are discarded; the call is made only for its
                    // loading effect before the audit.
                    configurationManager.GetConfigurations();

                    // The result is disposed as soon as its success flag and record have been
                    // copied out.
                    using (var result = auditManager.Auditor.AuditPropertyChanged(auditContext, true, true, false))
                    {
                        // This replaces the assumed true with the auditor's verdict, so a failed
                        // audit returns false and writes no history.
                        isSuccess = result.IsSuccess;
                        record = result.Record;
                    }
                }
                finally
                {
                    // The handler is removed even if AuditPropertyChanged throws.
                    auditManager.Auditor.RolledBack -= rolledBackHandler;
                }

                // Create the history record here.
                if (isSuccess)
                {
                    // A successful audit may still return no record, and
                    // WriteStatusChangedAuditRecord checks for that.
                    WriteStatusChangedAuditRecord(record, ownerId);
                }
            }

            // When auditContext is null, nothing is audited and the method returns true.
            return isSuccess;
        }

        /// <summary>
        /// Maps the auditor's record onto a new model with a fresh id, OwnerType left null and
        /// Owner_Id taken from the caller. A null record writes nothing.
        /// </summary>
        private void WriteStatusChangedAuditRecord(HistoryRecord record, long ownerId)
        {
            if (record != null)
            {
                _auditingUnitOfWork.AuditingRepository.AddAuditHistoryRecordsModel(
                    new AuditHistoryRecordsModel
                    {
                        AuditHistoryRecordsId = Guid.NewGuid(),
                        AuditTrackingConfigurationsId = record.AuditTrackingConfigurationId,
                        Description = record.Description,
                        FacilitiesId = record.FacilityId,
                        NewValue = record.NewValue,
                        OldValue = record.OldValue,
                        OwnerType = null,
                        Reason = record.Reason,
                        Owner_Id = ownerId,
                        EventTime = record.EventTime,
                        UserName = record.UserName
                    }
                );

                // Saving here commits each successful audit on its own, separate from any other
                // pending work.
                _auditingUnitOfWork.SaveChanges();
            }
        }
    }
}
