/*
 * Archives, purges and restores order transactions. Each Can check and each operation returns a
 * bool and passes reasons for failure out through a parameter. The operations also report whether
 * the audit process was canceled. Begin and End calls bracket a processing run by setting and
 * clearing a processing flag. SelectOrderTransactionsToArchivePurge builds the job information
 * from management user settings.
 */
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services
{
    public interface IArchivePurgeRestoreService
    {
        /// <summary>
        /// Set the IsProcessingArchivePurgeRestoreInProgress flag on in preparation
        /// for Archive/Purge/Restore job processing.
        /// </summary>
        void BeginArchivePurgeRestoreProcessing();

        /// <summary>
        /// Reset the IsProcessingArchivePurgeRestoreInProgress flag to off.  
        /// </summary>
        void EndArchivePurgeRestoreProcessing();

        bool CanArchiveOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure);

        bool CanRestoreOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure);
        bool CanPurgeOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure);

        /// <summary>
        /// Archive and purge take unattendedMode as well as isInitialCall; restore takes only
        /// isInitialCall.
        /// </summary>
        bool ArchiveOrderTransaction
        (
            OrderTransaction transaction,
            bool isInitialCall,
            bool unattendedMode,
            out bool auditProcessCanceled,
            out IEnumerable<string> reasonsForFailure
        );

        bool RestoreOrderTransaction
        (
            OrderTransaction transaction,
            bool isInitialCall,
            out bool auditProcessCanceled,
            out IEnumerable<string> reasonsForFailure
        );

        ArchivePurgeJobsProcessInformation
            SelectOrderTransactionsToArchivePurge(Management.Settings.ManagementUserSettings managementUserSettings);

        bool PurgeOrderTransaction
        (
            OrderTransaction transaction,
            bool isInitialCall,
            bool unattendedMode,
            out bool auditProcessCanceled,
            out IEnumerable<string> reasonsForFailure
        );
    }
}
