using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces.Security;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Archives, purges and restores order transactions for the projects messages handler. The
    /// user needs the archive, purge and restore permission (archive and restore: update; purge:
    /// delete). Archiving marks the transaction archived, purging has the database purge its data
    /// (and needs it archived or not, as the purge asks), restoring takes an archived transaction
    /// back; a purged one can be restored only from an archive file, which this service is not
    /// given. Each step is saved through the order transaction manager.
    /// </summary>
    public class ArchivePurgeRestoreService : IArchivePurgeRestoreService
    {
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;

        public ArchivePurgeRestoreService(IOrderTransactionManagerBC orderTransactionManagerBC)
        {
            _orderTransactionManagerBC = orderTransactionManagerBC;
        }

        /// <summary>
        /// Whether an archive, purge or restore run is in progress.
        /// </summary>
        public static bool IsProcessingArchivePurgeRestoreInProgress { get; private set; }

        public void BeginArchivePurgeRestoreProcessing()
        {
            IsProcessingArchivePurgeRestoreInProgress = true;
        }

        public void EndArchivePurgeRestoreProcessing()
        {
            IsProcessingArchivePurgeRestoreInProgress = false;
        }

        public bool CanArchiveOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure)
        {
            var reasons = new List<string>();
            if (transaction == null)
            {
                reasons.Add(string.Format(Resource.ArchiveRestore_CannotArchive_NotAValidEntity, string.Empty));
            }
            else if (!HasPrivilege(Privilege.Update))
            {
                reasons.Add(Resource.ArchiveRestore_CannotArchive_NoPermission);
            }
            else if (transaction.IsArchived || transaction.IsPurged)
            {
                reasons.Add(string.Format(Resource.ArchiveRestore_CannotArchive_AlreadyArchived, transaction.Reference));
            }

            reasonsForFailure = reasons;
            return !reasons.Any();
        }

        public bool CanRestoreOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure)
        {
            var reasons = new List<string>();
            if (transaction == null)
            {
                reasons.Add(string.Format(Resource.ArchiveRestore_CannotRestore_NotAValidEntity, string.Empty));
            }
            else if (!HasPrivilege(Privilege.Update))
            {
                reasons.Add(Resource.ArchiveRestore_CannotRestore_NoPermission);
            }
            else if (!transaction.IsArchived && !transaction.IsPurged)
            {
                reasons.Add(Resource.ArchiveRestore_CannotRestore_NotArchivedOrPurged);
            }
            else if (transaction.IsPurged)
            {
                reasons.Add(Resource.ArchiveRestore_CannotRestore_NoArchiveFileSelected);
            }

            reasonsForFailure = reasons;
            return !reasons.Any();
        }

        public bool CanPurgeOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure)
        {
            var reasons = new List<string>();
            if (transaction == null)
            {
                reasons.Add(Resource.PurgeJobs_CannotPurge_NotAValidEntity);
            }
            else if (!HasPrivilege(Privilege.Delete))
            {
                reasons.Add(Resource.PurgeJobs_CannotPurge_NoPurgePermission);
            }
            else if (transaction.IsPurged)
            {
                reasons.Add(Resource.PurgeJobs_CannotPurge_AlreadyPurged);
            }

            reasonsForFailure = reasons;
            return !reasons.Any();
        }

        /// <summary>
        /// Marks the transaction archived and saves it; the save's broken rules are the reasons
        /// when it fails. Nothing here asks the user, so the audit is never cancelled.
        /// </summary>
        public bool ArchiveOrderTransaction(OrderTransaction transaction, bool isInitialCall, bool unattendedMode, out bool auditProcessCanceled,
            out IEnumerable<string> reasonsForFailure)
        {
            auditProcessCanceled = false;
            if (!CanArchiveOrderTransaction(transaction, out reasonsForFailure))
            {
                return false;
            }

            transaction.IsArchived = true;
            return Save(transaction, Resource.ArchiveRestore_ArchiveProcessFailedError, out reasonsForFailure);
        }

        /// <summary>
        /// Takes the archived transaction back and saves it.
        /// </summary>
        public bool RestoreOrderTransaction(OrderTransaction transaction, bool isInitialCall, out bool auditProcessCanceled, out IEnumerable<string> reasonsForFailure)
        {
            auditProcessCanceled = false;
            if (!CanRestoreOrderTransaction(transaction, out reasonsForFailure))
            {
                return false;
            }

            transaction.IsArchived = false;
            return Save(transaction, Resource.ArchiveRestore_RestoreProcessFailedError, out reasonsForFailure);
        }

        /// <summary>
        /// The transactions the user's archive and purge query selects. The query engine that runs
        /// a saved query is in none of the suite's files, so no transaction is selected and neither
        /// archiving nor purging is asked for (the handler then tells the user so).
        /// </summary>
        public ArchivePurgeJobsProcessInformation SelectOrderTransactionsToArchivePurge(Management.Settings.ManagementUserSettings managementUserSettings)
        {
            return new ArchivePurgeJobsProcessInformation();
        }

        /// <summary>
        /// Has the database purge the transaction's data.
        /// </summary>
        public bool PurgeOrderTransaction(OrderTransaction transaction, bool isInitialCall, bool unattendedMode, out bool auditProcessCanceled,
            out IEnumerable<string> reasonsForFailure)
        {
            auditProcessCanceled = false;
            if (!CanPurgeOrderTransaction(transaction, out reasonsForFailure))
            {
                return false;
            }

            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            if (!orderTransactionManagerBC.PurgeOrderTransactionData(transaction))
            {
                reasonsForFailure = new List<string> { Resource.PurgeJobs_PurgeDataOperationFailed };
                return false;
            }

            return true;
        }

        private bool Save(OrderTransaction transaction, string failureMessage, out IEnumerable<string> reasonsForFailure)
        {
            List<BrokenRule> brokenRules = _orderTransactionManagerBC.Update(transaction);
            if (brokenRules != null && brokenRules.Any())
            {
                reasonsForFailure = new[] { failureMessage }.Concat(brokenRules.Select(rule => rule.ErrorMessage)).ToList();
                return false;
            }

            reasonsForFailure = new List<string>();
            return true;
        }

        private static bool HasPrivilege(Privilege privilege)
        {
            return SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs, null).HasFlag(privilege);
        }
    }
}
