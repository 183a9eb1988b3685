namespace LormeNix.Projects.UI.Services
{
    #region using directives
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessManagers;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.SystemConfiguration;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Common.UI.Services;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Utilities.Files;
    using LormeNix.Foundation.Validation;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.ProjectManagement.BusinessManagers;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
    using LormeNix.ProjectManagement.Resources;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;
    #endregion using directives

    public class ArchiveRestoreService : DialogService, IArchiveRestoreService
    {
        private readonly Prism.Events.IEventAggregator _eventAggregator;
        private readonly AuditManager _auditManager;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly FilepathService _filepathService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly MinimalStructureService _minimalStructureService;
        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly InputOutputProcessHelper _inputOutputProcessHelper;
        private readonly bool _userHasArchivePermission;
        private readonly bool _userHasRestorePermission;
        private Facility _facility;
        private List<TransactionStatus> _allTransactionStatuses;
        private bool _auditProcessCanceled;
        private HistoryRecord _historyRecord;
        private List<string> _reasonsForFailure = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ArchiveRestoreService(Prism.Events.IEventAggregator eventAggregator, AuditManager auditManager,
                                     IStructureManagerBC structureManagerBC,
                                     IOrderTransactionManagerBC orderTransactionManagerBC,
                                     IProjectManagerBC projectManagerBC,
                                     FilepathService filepathService,
                                     ICommonDialogService commonDialogService,
                                     MinimalStructureService minimalStructureService,
                                     IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                                     InputOutputProcessHelper inputOutputProcessHelper)
        {
            _eventAggregator = eventAggregator;
            _auditManager = auditManager;
            _structureManagerBC = structureManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _projectManagerBC = projectManagerBC;
            _filepathService = filepathService;
            _commonDialogService = commonDialogService;
            _minimalStructureService = minimalStructureService;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _inputOutputProcessHelper = inputOutputProcessHelper;

            _userHasArchivePermission = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveTransactions).HasFlag(Privilege.Execute);
            _userHasRestorePermission = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.RestoreTransactions).HasFlag(Privilege.Execute);
        }

        /// <summary>
        /// Determine whether an order transaction can be archived
        /// </summary>
        /// <param name="transaction"> the order transaction</param>
        /// <param name="reasonsForFailure">Why the transaction cannot be archived</param>
        /// <returns>True if the transaction can be archived, false otherwise</returns>
        public bool CanArchiveOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure)
        {
            // Clearing the shared list keeps reasons from an earlier call out of this result. The
            // caller receives this same list instance, so a later call on this service also
            // changes what it sees.
            _reasonsForFailure.Clear();
            bool canArchive = CanArchiveEntity(transaction);
            // The out parameter points at the field list itself, not a copy. Read or copy it
            // before the next call on this service.
            reasonsForFailure = _reasonsForFailure;
            return canArchive;
        }

        /// <summary>
        /// Determine whether an order transaction can be restored from the Archived state to its former Order Transaction Status state
        /// </summary>
        /// <param name="transaction"> the archived order transaction</param>
        /// <param name="reasonsForFailure">Why the transaction cannot be restored</param>
        /// <returns>True if the transaction can be restored, false otherwise</returns>
        public bool CanRestoreOrderTransaction(OrderTransaction transaction, out IEnumerable<string> reasonsForFailure)
        {
            _reasonsForFailure.Clear();
            bool canRestore = CanRestoreEntity(transaction);
            reasonsForFailure = _reasonsForFailure;
            return canRestore;
        }

        /// <summary>
        /// Archive an Order Transaction. If the Order Transaction is a parent or child, any versions which are archivable will be archived too (excluding any frozen versions)
        /// </summary>
        /// <param name="transaction">The Order Transaction to archive</param>
        /// <param name="isInitialCall">Whether this is the initial entry point call of the process</param>
        /// <param name="auditProcessCanceled">Whether we need to abort the whole process</param>
        /// <param name="reasonsForFailure">The reasons the Order Transaction cannot be archived/restored</param>
        /// <param name="unattendedArchive">Whether this archive process is being ran without user input acknowledgement of confirmation messaging</param> 
        /// <returns>True if the transaction was sucessfully archived, false otherwise</returns>
        public bool ArchiveOrderTransaction(OrderTransaction transaction, bool isInitialCall, bool unattendedArchive, out bool auditProcessCanceled, out IEnumerable<string> reasonsForFailure)
        {
            _auditProcessCanceled = false;
            _reasonsForFailure.Clear();

            // Only the first call of a batch clears the cached history record. Later calls reuse
            // it, so the user is asked for the audit once and each further order transaction gets
            // a copy of that record.
            if (isInitialCall)
            {
                // this is the initial entry point call
                _historyRecord = null;
            }

            // CanArchiveEntity runs again inside this call, so the permission, lock, project and
            // model checks are repeated even if the caller has already run them.
            var archived = ArchiveOrRestoreEntity(true, transaction, unattendedArchive);

            reasonsForFailure = _reasonsForFailure;
            auditProcessCanceled = _auditProcessCanceled;
            return archived;
        }

        /// <summary>
        /// Restore an Order Transaction from an archived state. If the Order Transaction is part of a quote with versions, all of the versions will be restored too
        /// </summary>
        /// <param name="transaction">The Order Transaction to restore</param>
        /// <param name="isInitialCall">Whether this is the initial entry point call of the process</param>
        /// <param name="auditProcessCanceled">Whether we need to abort the whole process</param>
        /// <param name="reasonsForFailure">The reasons the transaction cannot be restored</param>
        /// <returns>True if the transaction was sucessfully restored, false otherwise</returns>
        public bool RestoreOrderTransaction(OrderTransaction transaction, bool isInitialCall, out bool auditProcessCanceled, out IEnumerable<string> reasonsForFailure)
        {
            _auditProcessCanceled = false;
            _reasonsForFailure.Clear();

            if (isInitialCall)
            {
                // this is the initial entry point call
                _historyRecord = null;
            }
            var restored = ArchiveOrRestoreEntity(false, transaction, false);

            reasonsForFailure = _reasonsForFailure;
            auditProcessCanceled = _auditProcessCanceled;
            return restored;
        }

        /// <summary>
        /// Determine whether a business entity can be restored from the archived state to its former state
        /// </summary>
        /// <param name="entityToRestore">the business entity to restore / unarchive</param>
        /// <returns>true if the entity can be restored, false otherwise</returns>
        private bool CanRestoreEntity(BaseEntity entityToRestore)
        {
            if (entityToRestore == null)
            {
                // Guid.Empty fills the format slot because a null entity has no Id to report.
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotRestore_NotAValidEntity, Guid.Empty));
                return false;
            }

            // we only want to restore OTs (Structures may not be archived in their own right)
            var ot = entityToRestore as OrderTransaction;
            if (ot == null)
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotRestore_NotAValidEntity, entityToRestore.Id));
                return false;
            }

            // A missing permission does not return early. The archived check still runs, so the
            // caller gets every reason in one list.
            if(!_userHasRestorePermission)
            {
                _reasonsForFailure.Add(Resource.ArchiveRestore_CannotRestore_NoPermission);
            }

            if (!ot.IsArchived)
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotRestore_NotArchived, GetOrderTransactionReference(ot)));
            }

            // The result is true only when no reason was added by this call. The list was cleared
            // at the public entry point, so reasons from an earlier call do not count.
            return (!_reasonsForFailure.Any());
        }

        /// <summary>
        /// Determine whether a business entity can be archived
        /// </summary>
        /// <param name="entityToArchive">the business entity to archive</param>
        /// <returns>true if the entity can be archived, false otherwise</returns>
        private bool CanArchiveEntity(BaseEntity entityToArchive)
        {
            int reasonCountBefore = _reasonsForFailure.Count;
            if (entityToArchive == null)
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_NotAValidEntity, Guid.Empty));
                return false;
            }

            // we only want to archive OTs (Structures may not be archived in their own right)
            var ot = entityToArchive as OrderTransaction;
            if (ot == null)
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_NotAValidEntity, entityToArchive.Id));
                return false;
            }

            // The reference is worked out before any reasons are added. For a Version it reads
            // _allTransactionStatuses, which is loaded on first use if it has not been loaded yet.
            var otReference = GetOrderTransactionReference(ot);

            if (!_userHasArchivePermission)
            {
                _reasonsForFailure.Add(Resource.ArchiveRestore_CannotArchive_NoPermission);
            }

            if (ot.IsArchived)
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_AlreadyArchived, otReference));
            }

            // Archiving goes ahead only with no lock at all, or with a lock held by the current
            // user. Any other lock result, or a lock owned by someone else, blocks it.
            var otEntityLock = _inputOutputProcessHelper.GetEntityLock(ot.Id);
            if (otEntityLock != null && 
                    (otEntityLock.LockResult != LormeNix.Infrastructure.SoftLocking.Entity.LockResult.EditLock || !otEntityLock.IsLockOwnerCurrentUser))
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_Locked, otReference, otEntityLock.LockOwnerLoginName));
            }

            if (_projectManagerBC.IsProjectATractProject(ot.ProjectDbId))
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_PartOfTractProject, otReference));
            }

            // Only structures with a model are checked, because ModelId.Value is read. The loop
            // stops at the first locked model, since a single locked model is enough to block the
            // order transaction.
            foreach (var structure in ot.Structures.Where(str => str.HasModel))
            {
                var structureModelPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
                var brokenRules = _minimalStructureService.GetModelLockStatus(structureModelPath, structure.JobNumber).ToList();
                if (brokenRules.Any())
                {
                    _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_StructureModelFilesLocked, otReference));
                    // Since an Order Transaction can not be archived if at least one of its structures has locked files it is not necessary to check the locks on the other structures
                    break;
                }
            }

            return _reasonsForFailure.Count == reasonCountBefore;
        }

        /// <summary>
        /// Archive or Restore a business entity, by updating its Entity State flags
        /// </summary>
        /// <param name="isArchiving">True if archiving, false if restoring</param>
        /// <param name="entityToArchiveOrRestore">The business entity to archive or restore</param>
        /// <param name="unattendedArchive">Whether this archive process is being ran without user input acknowledgement of confirmation messaging</param>
        /// <returns>True if the entity was archived successfully, false otherwise</returns>
        private bool ArchiveOrRestoreEntity(bool isArchiving, BaseEntity entityToArchiveOrRestore, bool unattendedArchive)
        {
            // This is a second check on top of any check the caller made. The permission and lock
            // state may have changed since then.
            if ((isArchiving && !CanArchiveEntity(entityToArchiveOrRestore)) ||
                (!isArchiving && !CanRestoreEntity(entityToArchiveOrRestore)))
            {
                return false;
            }

            // we only want to export OTs (Structures may not be archived in their own right)
            var ot = entityToArchiveOrRestore as OrderTransaction;
            // CanArchiveEntity and CanRestoreEntity already reject anything that is not an order
            // transaction, so this branch is reached only if those checks change.
            if (ot == null)
            {
                _reasonsForFailure.Add(string.Format(isArchiving ? Resource.ArchiveRestore_CannotArchive_NotAValidEntity :
                                                                   Resource.ArchiveRestore_CannotRestore_NotAValidEntity,
                                                     Guid.Empty));
                return false;
            }

            // Add any (one to many) relationships
            //      Do not worry about the 1-1 ones, these are realized inside the T4 Code
            InitializeArchiveRestoreProcessData(ot);
            // The order transaction must be fully realized before cloning, because the clone and
            // the later checks read its Structures.
            _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(ot);
            // All later work uses the client-side clone, and SetOTArchivedStatus updates that
            // clone. The ot passed in is not changed by this method apart from being realized.
            var nonVersionOT = GetClonedOT(ot);

            var otVersionListToBeArchiveRestored = new List<OrderTransaction>();
            if (isArchiving)
            {
                // The sync and link check runs only when archiving. A restore skips it along with
                // the version handling.
                if (!CheckStructureSyncAndLinkStatusForArchiving(nonVersionOT, unattendedArchive))
                {
                    return false;
                }

                // Only a Parent takes its versions along. Versions that fail CanArchiveEntity are
                // skipped quietly, but a version that fails the sync or link check aborts the
                // whole archive before anything is written.
                if (nonVersionOT.ParentTransactionType == ParentTransactionType.Parent)
                {
                    // We also need to archive all unpublished versions of this Order Transaction
                    var otVersions = _orderTransactionManagerBC.GetVersionedTransactions(nonVersionOT);
                    foreach (var versionOT in otVersions)
                    {
                        _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(versionOT);
                        // CanArchiveEntity adds its reasons to the shared list, so reasons for
                        // versions that were skipped still appear in the output even when the
                        // archive succeeds.
                        if (CanArchiveEntity(versionOT))
                        {
                            if (!CheckStructureSyncAndLinkStatusForArchiving(versionOT, unattendedArchive))
                            {
                                return false;
                            }
                            else
                            {
                                // Cloned OTs are the client side representations of the ot passed in, get it if exists else clone it
                                otVersionListToBeArchiveRestored.Add(GetClonedOT(versionOT));
                            }
                        }
                    }
                }
            }

            // The parent is archived before any version. If a version fails later, the parent
            // stays archived and the versions already done are not rolled back.
            var archivedRestored = ArchiveOrRestoreCompleteOrderTransaction(isArchiving, nonVersionOT);

            // Handle the Versions if archiving and archive operation were a success
            if (isArchiving && archivedRestored)
            {
                foreach (var otToArchiveOrRestore in otVersionListToBeArchiveRestored)
                {
                    if (!ArchiveOrRestoreCompleteOrderTransaction(isArchiving, otToArchiveOrRestore))
                    {
                        archivedRestored = false;
                        break;
                    }
                }
            }

            return archivedRestored;
        }

        /// <summary>
        /// Gets the corresponding Cloned OT for anOT if such exists else clone the ot and return the clone
        /// </summary>
        /// <param name="originalOT"></param>
        /// <returns></returns>
        private OrderTransaction GetClonedOT(OrderTransaction originalOT)
        {
            OrderTransaction nonVersionOT;
            // The cached client-side clone is reused when one exists, so changes made to it show
            // up wherever that clone is held. A new clone is made only when no cached one matches
            // the Id.
            var cloneOT = _orderTransactionManagerBC.ClonedOrderTransactions.FirstOrDefault(clone => clone.Id == originalOT.Id);
            if (cloneOT == null)
            {
                nonVersionOT = (OrderTransaction)originalOT.Clone();
            }
            else
            {
                nonVersionOT = cloneOT;
            }
            return nonVersionOT;
        }

        /// <summary>
        /// Sets the OrderTransaction and Structure IsArchived status to whether it is being Archived or Restored
        /// </summary>
        /// <param name="orderTransaction">The OrderTransaction to change the Archived state of</param>
        /// <param name="isArchived">Whether we are Archiving or Restoring</param>
        private void SetOTArchivedStatus(OrderTransaction orderTransaction, bool isArchived)
        {
            orderTransaction.IsArchived = isArchived;

            foreach (var structure in orderTransaction.Structures)
            {
                structure.IsArchived = isArchived;
            }

            // We only want the IsArchived state changes to be saved in our Update operation,
            // so we pass only the archive/restore audit history record, if there is one.
            _orderTransactionManagerBC.Update(orderTransaction, _historyRecord != null ? new[] { _historyRecord } : Enumerable.Empty<HistoryRecord>());

            // The event is published only after Update returns. If Update throws, subscribers are
            // not told.
            _eventAggregator.GetEvent<Events.EntityArchivedOrRestoredEvent>()
                            .Publish(new Events.EntityArchivedOrRestoredEventArgs(orderTransaction.Id, nameof(OrderTransaction), isArchived));
        }

        /// <summary>
        /// Checks whether the Structure link statuses will be violated when archiving an Order Transaction's structures
        /// </summary>
        /// <param name="orderTransaction">The full Order Transaction containing the Structure links to check</param>
        /// <param name="unattendedArchive">Whether this archive process is being ran without user input acknowledgement of confirmation messaging</param> 
        /// <returns>Whether the given structures' link statuses allow us to archive the Order Transaction and its Structures</returns>
        private bool CheckStructureSyncAndLinkStatusForArchiving(OrderTransaction orderTransaction, bool unattendedArchive)
        {
            bool canArchive = true;
            var otReference = GetOrderTransactionReference(orderTransaction);

            // A failed link check is recorded but does not return early, so the out-of-sync check
            // below still adds its reasons.
            if (!CheckStructureLinkStatusForArchiving(orderTransaction.Structures))
            {
                _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_StructuresBadLinks, otReference));
                canArchive = false;
            }

            var structuresOutOfSync = new List<Structure>();
            foreach (var structure in orderTransaction.Structures)
            {
                if (_structureManagerBC.IsStructureOutOfSync(structure))
                {
                    structuresOutOfSync.Add(structure);
                }
            }

            if (structuresOutOfSync.Any())
            {
                // When unattended, no one is asked. The out-of-sync state is recorded as a reason
                // but archiving still goes ahead, because canArchive is left true.
                if (unattendedArchive)
                {
                    _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_StructuresOutOfSyncUserAgree, otReference));
                }
                else if (MessageBoxEx.ShowConfirmationMessage(string.Format(Resource.ArchiveRestore_ArchiveStructuresOutOfSync, otReference)) == MessageBoxEx.ResultValue.No)
                {
                    _reasonsForFailure.Add(string.Format(Resource.ArchiveRestore_CannotArchive_StructuresOutOfSyncUserAbort, otReference));
                    canArchive = false;
                }
            }

            return canArchive;
        }

        /// <summary>
        /// Checks whether a Structure's Link Status allow us to archive it and its Order Transaction
        /// </summary>
        /// <param name="structuresToArchive">Structures with link information</param>
        /// <returns>Whether or not the given Structures and their Order Transactions can be archived</returns>
        private bool CheckStructureLinkStatusForArchiving(IEnumerable<Structure> structuresToArchive)
        {
            // If there are no structures, or no structure has any links, archiving is allowed.
            bool canArchive = false;

            if (!structuresToArchive.Any())
            {
                canArchive = true;
            }
            else
            {
                // We want to store the Structure Database Ids and their link information in a dictionary for easy access
                var structureLinks = new Dictionary<long, IEnumerable<LinkedStructureInformation>>();
                foreach (var structure in structuresToArchive)
                {
                    // DatabaseId.Value throws if a structure has no database id. Two structures
                    // with the same id would make Add throw.
                    structureLinks.Add(structure.DatabaseId.Value, _structureManagerBC.GetStructuresLinksByStructureID(structure.DatabaseId.Value));
                }

                // The outer all checks to see if all structure link lists are empty. If they are, the Structures are standalone and can be archived
                if (structureLinks.All(slsi => !slsi.Value.Any()))
                {
                    canArchive = true;
                }
                else
                {
                    var allParentsInGivenOT = true;

                    // Only structures that are parents are checked. Each parent's links must all
                    // point to the order transaction version of that parent, or a link would be
                    // left pointing into an archived order transaction.
                    foreach (var structure in structuresToArchive)
                    {
                        // We use FirstOrDefault because not all structure id's will produce a result.
                        // Standalone structures will have no result, Child structures will have a result of two references (their Parent structure and the Child structure)
                        var linkedStructure = structureLinks[structure.DatabaseId.Value].FirstOrDefault(lsi => lsi.StructureDbId == structure.DatabaseId.Value);

                        // If true we are working with a Parent structure
                        if (linkedStructure != null && linkedStructure.IsParent)
                        {
                            var parentStructureOTId = linkedStructure.TransactionKey.Item1;

                            // We check that all of the linked anchor points Order Transaction Versions are the same as the Parent structure.
                            if (!structureLinks[structure.DatabaseId.Value].All(lsi => lsi.TransactionKey.Item1 == parentStructureOTId))
                            {
                                allParentsInGivenOT = false;
                                break;
                            }
                        }
                    }

                    if (allParentsInGivenOT)
                    {
                        canArchive = true;
                    }
                }
            }

            return canArchive;
        }

        /// <summary>
        /// Prompts the user to select an Order Transaction archive file, and initializes a working directory from the selection for the Restore process
        /// NOTE: The working directory path will be set to an empty string if the user cancels the dialog
        /// </summary>
        /// <param name="orderTransaction">The Order Transaction to restore</param>
        /// <param name="restoreWorkingDirectoryPath">The directory to restore working with</param>
        /// <returns>Whether an archive file was successfully selected and prepared for restoration</returns>
        private bool GetArchiveFileAndPrepareForRestore(OrderTransaction orderTransaction, out string restoreWorkingDirectoryPath)
        {
            // The out value is the empty string whenever the user cancels.
            restoreWorkingDirectoryPath = string.Empty;
            string invalidPathReason;

            var archiveFilePreviousLocation = _facility.ArchivePath;
            var archiveFileFilename = GetArchiveZipFilename(orderTransaction);

            bool archiveFileIsValid = false;

            // The loop repeats until the user picks a zip file that unzips, or cancels. Each
            // failure shows an error and opens the dialog again.
            do
            {
                if (!_commonDialogService.ShowOpenFileDialog(Resource.FileFilter_ArchiveRestoreFiles, out string archiveFilePathToRead, archiveFilePreviousLocation, archiveFileFilename).GetValueOrDefault())
                {
                    restoreWorkingDirectoryPath = string.Empty;
                    return false;
                }
                else
                {
                    // We need to figure out what kind of file we are working with
                    if (Path.GetExtension(archiveFilePathToRead) == Resource.ImportExport_ExportFileZipExtension)
                    {
                        // A new temp directory is made on every try. One that fails to unzip is
                        // cleaned up here, and the last one is passed back to the caller, whose
                        // finally clean-up covers it.
                        restoreWorkingDirectoryPath = _filepathService.MakeTemporaryDirectoryPath();

                        if (!_inputOutputProcessHelper.UnzipZipFile(archiveFilePathToRead, restoreWorkingDirectoryPath, out BrokenRule brokenRule))
                        {
                            _inputOutputProcessHelper.CleanUpAfterImportExport(restoreWorkingDirectoryPath);
                            _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(true, true, string.Empty, brokenRule));
                        }
                        else
                        {
                            archiveFileIsValid = true;
                        }
                    }
                    else
                    {
                        invalidPathReason = string.Format(Resource.ArchiveRestore_UnrecognizedArchiveFileType, archiveFilePathToRead);
                        _inputOutputProcessHelper.ShowErrorMessage(invalidPathReason);
                    }
                }

                // Save the disk location of the file they just viewed
                archiveFilePreviousLocation = Path.GetDirectoryName(archiveFilePathToRead);

            } while (!archiveFileIsValid);

            return true;
        }

        // See BETA-58946 for discussion as to whether the archiving in the Projects-UI and Costing-UI should be handled differently. If archiving in the Costing-UI is
        // allowed, then the archive zip creation must be split down in order to ensure that all of archiveable order transaction's Costing Items are created in the zip file
        /// <summary>
        /// The entry point for the restore and archive processes
        /// </summary>
        /// <param name="isArchiving">Whether the process is an Archive (true) or Restore process (false)</param>
        /// <param name="orderTransaction">The Order Transaction to Archive/Restore</param>
        /// <returns>Success or failure of the restore and archive processes</returns>
        private bool ArchiveOrRestoreCompleteOrderTransaction(bool isArchiving, OrderTransaction orderTransaction)
        {
            string archiveWorkingDirectory = string.Empty;
            string restoreWorkingDirectoryPath = string.Empty;
            bool initialOperationSuccessful = true;
            BrokenRule brokenRule = null;
            string errorMessage = string.Empty;
            var otReference = GetOrderTransactionReference(orderTransaction);

            // The audit runs before any file work. If it is cancelled or fails, nothing is
            // touched, and the caller sees auditProcessCanceled set so it can stop the rest of the
            // batch.
            if (!PerformAuditArchiveOrRestore(isArchiving, orderTransaction))
            {
                errorMessage = isArchiving ? Resource.ArchiveRestore_CannotArchive_AuditFailed :
                                             Resource.ArchiveRestore_CannotRestore_AuditFailed;
                _reasonsForFailure.Add(string.Format(errorMessage, otReference));

                // They aborted or had an authentication error
                _auditProcessCanceled = true;
                return false;
            }

            try
            {
                // 1. Create Working Directory Paths
                if (isArchiving)
                {
                    // Archiving uses two levels of folders. The temp root holds the zip that gets
                    // built, and a randomly named subfolder holds the content that goes into it.
                    if (!_filepathService.CreateTemporaryDirectory(ref archiveWorkingDirectory, ref brokenRule))
                    {
                        errorMessage = string.Format(Resource.ArchiveRestore_CannotArchive_Error, otReference);
                        _reasonsForFailure.Add(_inputOutputProcessHelper.GetFormattedErrorMessage(true, !isArchiving, errorMessage, brokenRule));
                        return false;
                    }

                    // Create a folder for Structures to be archived in for this OT export
                    restoreWorkingDirectoryPath = Path.Combine(archiveWorkingDirectory, Path.GetRandomFileName());
                    if (!_filepathService.TryCreateDirectory(restoreWorkingDirectoryPath, out brokenRule))
                    {
                        errorMessage = string.Format(Resource.ArchiveRestore_CannotArchive_Error, otReference);
                        _reasonsForFailure.Add(_inputOutputProcessHelper.GetFormattedErrorMessage(true, !isArchiving, errorMessage, brokenRule));
                        return false;
                    }
                }
                else if (!GetArchiveFileAndPrepareForRestore(orderTransaction, out restoreWorkingDirectoryPath))
                {
                    errorMessage = Resource.ArchiveRestore_CannotRestore_NoArchiveFileSelected;
                    _reasonsForFailure.Add(string.Format(errorMessage, otReference));
                    return false;
                }

                // 2. Archive/Restore Order Transaction. NOTE: Attachment folder will not be archived because the OT folder will be
                //    moved to an ArchivedFiles folder
                initialOperationSuccessful = ArchiveOrRestoreOTAndStructureFilesAndAttachments(isArchiving, orderTransaction, restoreWorkingDirectoryPath, out brokenRule);

                // 2.5. If archiving, NOW zip up the working directory into the archive file
                if (isArchiving && initialOperationSuccessful)
                {
                    // The zip name comes from the reference, which includes the status suffix for
                    // a Version. This keeps the versions of one order from writing over each
                    // other's zip.
                    string newOTArchiveZipFilename = GetArchiveZipFilename(orderTransaction);

                    initialOperationSuccessful = _inputOutputProcessHelper.CreateAndCopyZipFile(archiveWorkingDirectory, restoreWorkingDirectoryPath, newOTArchiveZipFilename, _facility.ArchivePath, out brokenRule);
                    // Clearing the message makes a zip failure fall back to the generic error text
                    // below.
                    errorMessage = string.Empty;
                }

                // 3. Update Order Transaction Archived State, and then try to delete, if archiving - assuming the rest worked
                if (initialOperationSuccessful)
                {
                    // The flag is saved only after the zip has been copied to the archive path, so
                    // an order transaction is never marked archived without its zip. The originals
                    // are deleted after the flag is set. If that delete fails, the order
                    // transaction stays archived and reports failure.
                    SetOTArchivedStatus(orderTransaction, isArchiving);

                    if (isArchiving)
                    {
                        initialOperationSuccessful = DeleteAllArchivedFiles(orderTransaction, out brokenRule, out errorMessage);
                    }
                }

                if (!initialOperationSuccessful)
                {
                    // A specific message, such as a delete failure, takes priority over the
                    // generic text.
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = string.Format(isArchiving ? Resource.ArchiveRestore_CannotArchive_Error :
                                                                   Resource.ArchiveRestore_CannotRestore_Error, otReference);
                    }

                    _reasonsForFailure.Add(_inputOutputProcessHelper.GetFormattedErrorMessage(true, !isArchiving, errorMessage, brokenRule));
                }
            }
            finally
            {
                // All: clean up archive working directory, eg. C:\Windows\Temp\xyz12345.tmp
                _inputOutputProcessHelper.CleanUpAfterImportExport(isArchiving ? archiveWorkingDirectory : restoreWorkingDirectoryPath);
            }

            return initialOperationSuccessful;
        }

        /// <summary>
        /// Send the audit information
        /// </summary>
        /// <param name="isArchiving">Are we archiving/restoring</param>
        /// <param name="orderTransaction">The Order Transaction to audit</param>
        /// <returns>Whether the audit was successful or not</returns>
        private bool PerformAuditArchiveOrRestore(bool isArchiving, OrderTransaction orderTransaction)
        {
            bool auditSuccess = true;
            string descriptionFormat = isArchiving ? Resource.ArchiveRestore_ArchiveAuditDescription : Resource.ArchiveRestore_RestoreAuditDescription;
            // Every call after the first in a batch reuses the record the user already confirmed.
            // It is copied, then given a new time, entity id and description, so no prompt appears
            // again.
            if (_historyRecord != null)
            {
                _historyRecord = CreateCopyOfHistoryRecord(_historyRecord);
                _historyRecord.EventTime = DateTime.UtcNow;
                _historyRecord.ChangedEntityDbId = orderTransaction.DatabaseId.Value;
                _historyRecord.Description = string.Format(descriptionFormat, orderTransaction.Reference);
            }
            else if (_auditManager != null)
            {
                var auditableEntityWrapper = new ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransactionWrapper();
                auditableEntityWrapper.FacilityId = _facility.Id;
                // OwnerType is hard-coded to 1.
                auditableEntityWrapper.OwnerType = 1;
                auditableEntityWrapper.SetAuditTrackingInfo(orderTransaction, orderTransaction.DatabaseId, orderTransaction.Reference, _facility.Id);

                string auditPropertyName = isArchiving ? LormeNix.Administration.Resources.Resource.OrderTransaction_ArchivePropertyName : LormeNix.Administration.Resources.Resource.OrderTransaction_RestorePropertyName;

                // AuditContext is obsolete, but it is still required here to build the property audit context.
                #pragma warning disable 0612
                var propAuditContext = AuditContext.CreateContext(auditableEntityWrapper).GetPropertyAuditContext(auditPropertyName);
                #pragma warning restore 0612

                if (isArchiving)
                {
                    auditableEntityWrapper.Archive = auditPropertyName;
                }
                else
                {
                    auditableEntityWrapper.Restore = auditPropertyName;
                }
                // Remember to update the current value in case a derived class refreshes it
                propAuditContext.UpdateCurrentValue();
                var previousCursor = Mouse.OverrideCursor;
                // The override cursor, such as a busy cursor, is cleared so the audit prompt shows
                // a normal pointer. It is put back afterwards.
                if (previousCursor is not null)
                {
                    Mouse.OverrideCursor = null;
                }
                var result = _auditManager.Auditor.AuditPropertyChanged(propAuditContext, true, true, false);
                if(result.IsSuccess)
                {
                    // Clearing the manager's records keeps them from being saved a second time.
                    // The audit is saved through the Update call in SetOTArchivedStatus instead.
                    _auditManager.ClearHistoryRecords();

                    // Use audit record for future archive/restore actions
                    if (result.Record != null)
                    {
                        // clone the audit record in order to use 
                        // it for future archive/restore actions
                        _historyRecord = CreateCopyOfHistoryRecord(result.Record);
                        // The old and new values are emptied so later copies carry only the
                        // archive or restore description and not this entity's values.
                        _historyRecord.OldValue = string.Empty;
                        _historyRecord.NewValue = string.Empty;
                        _historyRecord.Description = string.Format(descriptionFormat, orderTransaction.Reference);;
                    }
                }
                else
                {
                    auditSuccess = false;
                }

                // Restore cursor if changed
                if (previousCursor is not null)
                {
                    Mouse.OverrideCursor = previousCursor;
                }
            }

            return auditSuccess;
        }

        /// <summary>
        /// This is a field-by-field copy, so every order transaction in a batch gets its own record
        /// instance. Fields not listed here, such as the record id, are not copied.
        /// </summary>
        private HistoryRecord CreateCopyOfHistoryRecord(HistoryRecord historyRecordToCopy)
        {
            return new HistoryRecord()
            {
                AuditTrackingConfigurationId = historyRecordToCopy.AuditTrackingConfigurationId,
                ChangedEntityDbId = historyRecordToCopy.ChangedEntityDbId,
                OwnerType = historyRecordToCopy.OwnerType,
                FacilityId = historyRecordToCopy.FacilityId,
                Description = historyRecordToCopy.Description,
                EventTime = historyRecordToCopy.EventTime,
                OldValue = historyRecordToCopy.OldValue,
                NewValue = historyRecordToCopy.NewValue,
                Reason = historyRecordToCopy.Reason,
                UserName = historyRecordToCopy.UserName
            };
        }

        /// <summary>
        /// Creates the Archive zip file's filename
        /// </summary>
        /// <param name="orderTransaction">The Order Transaction we are archiving</param>
        /// <returns>The Archive zip file's filename</returns>
        private string GetArchiveZipFilename(OrderTransaction orderTransaction)
        {
            string filenameReference = GetOrderTransactionReference(orderTransaction);

            // Characters that are not allowed in file names become '-'. The format comes from a
            // resource, and the zip extension is added to the end.
            return string.Format(Resource.ArchiveRestore_ArchiveFileFilename, FileHelper.ReplaceInvalidFileNameChars(filenameReference, '-')) +
                Resource.ImportExport_ExportFileZipExtension;
        }

        /// <summary>
        /// Gets the readable source reference for an order transaction if it was not already present in the order transaction entity
        /// </summary>
        /// <param name="orderTransaction">The Order Transaction to get the source reference of</param>
        /// <returns>The source reference of the Order Transaction</returns>
        private string GetOrderTransactionReference(OrderTransaction orderTransaction)
        {
            string otReference = orderTransaction.Reference;

            // NOTE: The OT Reference has a '-' formatted into it at the end of the order transaction's reference if it is on a status other than 'Order'.
            //       This makes it so that we can search for references based on orders and different statuses within Archivist UI Search.
            if (orderTransaction.ParentTransactionType == ParentTransactionType.Version)
            {
                if (_allTransactionStatuses == null)
                {
                    _allTransactionStatuses = new List<TransactionStatus>(ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllItems());
                }

                // An unknown status id does not throw. The suffix falls back to the invalid-status
                // text instead.
                var transactionStatus = _allTransactionStatuses.FirstOrDefault(ts => ts.Id == orderTransaction.TransactionStatusesId);
                var statusNameString = "-" + (transactionStatus?.StatusName ?? Resource.ArchiveRestore_InvalidOTStatus);

                otReference += statusNameString;
            }

            return otReference;
        }

        // ORDER TRANSACTION AND STRUCTURE FILE MANAGEMENT ---------------

        /// <summary>
        /// Copies or moves Archive and Restore files for the given Order Transaction based on whether we are archiving or restoring
        /// </summary>
        /// <param name="isArchiving">Whether we are archiving or restoring an Order Transaction</param>
        /// <param name="orderTransaction">The Order Transaction we are archiving/restoring</param>
        /// <param name="workingDirectoryPath">The working directory used in the archive process</param>
        /// <param name="brokenRule">Any issues caused during archive/restore</param>
        /// <returns>Whether we succeeded in copying or moving the needed files</returns>
        private bool ArchiveOrRestoreOTAndStructureFilesAndAttachments(bool isArchiving, OrderTransaction orderTransaction, string workingDirectoryPath, out BrokenRule brokenRule)
        {
            bool archiveOrbson = true;
            brokenRule = null;

            // When restoring, this folder must already exist inside the unzipped archive. It is
            // created only when archiving.
            string otBaseArchiveFilesPath = Path.Combine(workingDirectoryPath, Resource.ImportExport_AttachmentsRootFolder);

            // Create the root archive folder for attachments and OT files if archiving
            if (isArchiving && !_filepathService.TryCreateDirectory(otBaseArchiveFilesPath, out brokenRule))
            {
                return false;
            }

            var otArchiveFilesPath = Path.Combine(otBaseArchiveFilesPath, Resource.ImportExport_AttachmentsOTFolder);

            // Order Transaction Attachments
            string otFilesOldLocation = isArchiving ? orderTransaction.AttachmentPath.FullPath : otArchiveFilesPath;
            string otFilesNewLocation = isArchiving ? otArchiveFilesPath : orderTransaction.AttachmentPath.FullPath;

            if (!_inputOutputProcessHelper.CopyFilesInDirectory(otFilesOldLocation, otFilesNewLocation, true, null, out brokenRule))
            {
                return false;
            }

            // Structure Attachments and Files
            foreach (var structure in orderTransaction.Structures)
            {
                // The loop stops at the first structure that fails. Files already copied for
                // earlier structures are not undone.
                if (!_inputOutputProcessHelper.CopyAStructuresFilesAndAttachments(isArchiving, false, true, structure, workingDirectoryPath, otBaseArchiveFilesPath, out brokenRule))
                {
                    archiveOrbson = false;
                    break;
                }
            }

            return archiveOrbson;
        }

        /// <summary>
        /// Deletes an Order Transaction's Structure files and attachments once they have been successfully archived
        /// </summary>
        /// <param name="orderTransaction">The Order Transaction we are deleting the files for</param>
        /// <param name="brokenRule">Information about what went wrong during file deletion</param>
        /// <param name="errorMessage">A readable message describing what went wrong during file deletion</param>
        /// <returns>Was the deletion successful or not</returns>
        private bool DeleteAllArchivedFiles(OrderTransaction orderTransaction, out BrokenRule brokenRule, out string errorMessage)
        {
            brokenRule = null;
            errorMessage = string.Empty;
            if (!DeleteOTAndStructureFilesAndAttachments(orderTransaction, out brokenRule))
            {
                errorMessage = string.Format(Resource.ArchiveRestore_CannotDeleteFiles, GetOrderTransactionReference(orderTransaction));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes an Order Transaction's Structure files and attachments once they have been successfully archived
        /// </summary>
        /// <param name="orderTransaction">The Order Transaction we are deleting the files for</param>
        /// <param name="brokenRule">Information about what went wrong during file deletion</param>
        /// <returns>Was the deletion successful or not</returns>
        private bool DeleteOTAndStructureFilesAndAttachments(OrderTransaction orderTransaction, out BrokenRule brokenRule)
        {
            brokenRule = null;
            if (!DeleteFilesInDirectory(orderTransaction.AttachmentPath.FullPath, out brokenRule))
            {
                return false;
            }

            foreach (var structure in orderTransaction.Structures)
            {
                if (!DeleteAStructuresFilesAndAttachments(structure, out brokenRule))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes an given Structures files and attachments
        /// </summary>
        /// <param name="structure">The Structure to delete files for</param>
        /// <param name="brokenRule">Information about what went wrong during file deletion</param>
        /// <returns>Whether the delete was successful or not</returns>
        private bool DeleteAStructuresFilesAndAttachments(Structure structure, out BrokenRule brokenRule)
        {
            brokenRule = null;
            // A linked structure's model files are kept and only its attachments are deleted. This
            // is because the model is shared with the other structure in the link.
            if (!structure.IsLinked)
            {
                var structureModelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                if (!DeleteFilesInDirectory(structureModelPath.FullPath, out brokenRule))
                {
                    return false;
                }
            }

            if (!DeleteFilesInDirectory(structure.AttachmentPath.FullPath, out brokenRule))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a directory and all of its contents, if it exists
        /// </summary>
        /// <param name="pathToDelete">The directory to delete</param>
        /// <param name="brokenRule">Information about what went wrong during deletion</param>
        /// <returns>Whether the delete was successful or not</returns>
        private bool DeleteFilesInDirectory(string pathToDelete, out BrokenRule brokenRule)
        {
            try
            {
                brokenRule = null;
                // A blank or missing path counts as success, so an order transaction or structure
                // with no folder does not block archiving.
                if (!string.IsNullOrWhiteSpace(pathToDelete) && Directory.Exists(pathToDelete) && !FileHelper.DeleteDirectory(pathToDelete, true))
                {
                    brokenRule = new FilePathBrokenRule(pathToDelete);
                }
            }
            catch (Exception ex)
            {
                brokenRule = new FilePathBrokenRule(pathToDelete, ex);
            }

            return brokenRule == null;
        }

        /// <summary>
        /// Populate cache data to use during archive/restore operations
        /// </summary>
        /// <param name="orderTransaction">Order Transaction to populate process data based on</param>
        private void InitializeArchiveRestoreProcessData(OrderTransaction orderTransaction)
        {
            // The facility is reloaded on every call, because versions may be processed in any
            // order. The status list is loaded once and cached for the life of this service.
            _facility = _businessOrganizationConfigurationService.GetFacility(orderTransaction);

            if (_allTransactionStatuses == null)
            {
                _allTransactionStatuses = new List<TransactionStatus>(ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().GetAllItems());
            }
        }
    }
}
