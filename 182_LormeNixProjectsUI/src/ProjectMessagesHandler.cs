/*
 * Routes application events and messages to project-related UI actions. The constructor subscribes
 * one handler per Prism event on the UI thread, and each handler shows dialogs, creates projects,
 * opens project shells or runs archive, purge and restore work. Model-saved messages are passed on
 * as a published notification event. Archive/restore and purge each build an
 * ArchivePurgeRestoreJobsProcessInfo, run ArchivePurgeRestoreJobsDoWork on a progress dialog's
 * background worker and show that dialog modally. When the dialog closes, they read the shared
 * info object's success flag and collected messages to choose the closing message box.
 */
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService.System;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Messaging;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Ribbons.Actions.Events;
using LormeNix.Management.Common.UI.Ribbons.Actions.Ribbon;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.MultiFamily;
using LormeNix.Projects.UI.Shell;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.ManagerBC;
using Diagnostics = LormeNix.Management.Diagnostics;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// Its state is the injected services plus two manager objects taken from ManagerBCMapper. All
    /// event handlers are private and reached only through the subscriptions made in the
    /// constructor.
    /// </summary>
    public class ProjectMessagesHandler : IMessageHandler
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ProjectShellLauncher _projectShellLauncher;
        private readonly JobCreatorService _jobCreatorService;
        private readonly IMultiFamilyDashboardService _dashboardService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ManagementUserSettings _userSettings;
        private readonly IArchivePurgeRestoreService _archivePurgeRestoreService;
        private readonly InputOutputProcessHelper _inputOutputProcessHelper;
        private readonly ITractReleaseService _tractReleaseService;
        private readonly IConsolidationService _consolidationService;
        /// <summary>
        /// Resolved from the shared ManagerBCMapper when the handler is constructed, not injected.
        /// OpenEntity uses it to find the home facility for work assignment dialogs.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility>();
        /// <summary>
        /// Used on the UI thread in OpenEntity and on the background worker thread in
        /// ArchivePurgeRestoreJobsDoWork to load order transactions.
        /// </summary>
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

        /// <summary>
        /// Every field is assigned before any subscription is made. The last subscription binds
        /// _tractReleaseService's own method, so that field must already be set.
        /// ThreadOption.UIThread makes each handler run on the UI thread, which the dialogs they
        /// show depend on.
        /// </summary>
        public ProjectMessagesHandler(IEventAggregator eventAggregator, ProjectShellLauncher projectShellLauncher, JobCreatorService jobCreatorService, IMultiFamilyDashboardService dashboardService, ICommonDialogService commonDialogService, ManagementUserSettings userSettings, IArchivePurgeRestoreService archivePurgeRestoreService, InputOutputProcessHelper inputOutputProcessHelper, ITractReleaseService tractReleaseService, IConsolidationService consolidationService)
        {
            _eventAggregator = eventAggregator;
            _projectShellLauncher = projectShellLauncher;
            _jobCreatorService = jobCreatorService;
            _dashboardService = dashboardService;
            _commonDialogService = commonDialogService;
            _userSettings = userSettings;
            _archivePurgeRestoreService = archivePurgeRestoreService;
            _inputOutputProcessHelper = inputOutputProcessHelper;
            _tractReleaseService = tractReleaseService;
            _consolidationService = consolidationService;

            _eventAggregator.GetEvent<OpenEntityEvent>().Subscribe(OpenEntity, ThreadOption.UIThread);
            _eventAggregator.GetEvent<RequestProjectCreationEvent>().Subscribe(CreateNewProject, ThreadOption.UIThread);
            _eventAggregator.GetEvent<RequestProjectCreationFromExportFileEvent>().Subscribe(CreateNewProjectFromExportFile, ThreadOption.UIThread);
            _eventAggregator.GetEvent<RequestMultiFamilyProjectCreationEvent>().Subscribe(CreateMultiFamilyNewProject, ThreadOption.UIThread);
            _eventAggregator.GetEvent<ArchiveRestoreJobsEvent>().Subscribe(ArchiveOrRestoreJobs, ThreadOption.UIThread);
            _eventAggregator.GetEvent<PurgeJobsEvent>().Subscribe(PurgeJobs, ThreadOption.UIThread);
            _eventAggregator.GetEvent<OpenReviewMaterialsEvent>().Subscribe(OpenReviewMaterials, ThreadOption.UIThread);
            // The handler is the tract release service's method itself, so no method of this class
            // runs for this event.
            _eventAggregator.GetEvent<OpenTractReleaseBuilderEvent>().Subscribe(_tractReleaseService.CreateNewTractRelease, ThreadOption.UIThread);
        }

        /// <summary>
        /// HandleMessage relies on this check: it is meant to be called only for messages this
        /// method accepts, and it casts with "as" without a further type check.
        /// </summary>
        public bool IsMessageHandled(object message)
        {
            return message is IModelSavedMessage;
        }

        /// <summary>
        /// Copies the model id, the smart-sync excluded structure ids and the saved time into
        /// NotifyProjectControllersOfModelSavedEvent for project controllers to react to. Always
        /// returns true.
        /// </summary>
        public object HandleMessage(object message)
        {
            var modelSavedMessage = message as IModelSavedMessage;
            _eventAggregator.GetEvent<NotifyProjectControllersOfModelSavedEvent>().Publish(new NotifyProjectControllersOfModelSavedEventArgs(modelSavedMessage.ModelId, modelSavedMessage.SmartSyncExcludedStructureIds, modelSavedMessage.ModelSavedTime));
            return true;
        }


        /// <summary>
        /// Creates a project through the job creator's dialog, either as a tract project or not, as
        /// the event asks. A shell opens only when there is no error and a project came back. The
        /// project is fetched again from the entity cache by id so the shell gets the cache's
        /// instance.
        /// </summary>
        private void CreateNewProject(RequestProjectCreationEventArgs e)
        {
            OrderTransaction newProject;
            var resultInfo = _jobCreatorService.CreateNewProjectUsingDialog(e.IsTractProject, out newProject);

            if (!resultInfo.HasError && newProject != null)
            {
                var newRetrievedProject = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newProject.Id);
                _projectShellLauncher.OpenShell(newRetrievedProject);
            }
        }

        /// <summary>
        /// Runs the import flow. A null result from GetImportFileDetails ends it with nothing to
        /// clean up. The import working directory is cleaned here on every path that does not hand
        /// the import details to the project shell.
        /// </summary>
        private void CreateNewProjectFromExportFile(RequestProjectCreationFromExportFileEventArgs args)
        {
            var importInfoDetails = _inputOutputProcessHelper.GetImportFileDetails(_userSettings);
            if (importInfoDetails == null) { return; }
            
            OrderTransaction newProject;
            var resultInfo = _jobCreatorService.CreateNewProjectFromExportFileUsingDialog(importInfoDetails.DataToImportDetails, out newProject);
            if (resultInfo.HasError)
            {
                // Only the first error in resultInfo.Errors is shown, formatted around the generic
                // import failure text.
                _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, true, Resource.ImportExport_ImportProcessFailedError, resultInfo.Errors.First()));
                _inputOutputProcessHelper.CleanUpAfterImportExport(importInfoDetails.ImportWorkingDirectoryPath);
                return;
            }

            if (newProject != null)
            {
                var newRetrievedProject = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newProject.Id);
                // The shell receives both the cached project and the import details, so the import
                // continues inside the opened shell.
                _projectShellLauncher.OpenShellAndImportFromExportFile(newRetrievedProject, importInfoDetails);
            }
            else
            {
                _inputOutputProcessHelper.CleanUpAfterImportExport(importInfoDetails.ImportWorkingDirectoryPath);
            }
        }
        /// <summary>
        /// Same pattern as CreateNewProject, but it uses the multi-family setup window and the
        /// Project cache. Success also requires resultInfo to equal ResultInfo.ValidResult.
        /// </summary>
        private void CreateMultiFamilyNewProject(RequestMultiFamilyProjectCreationEventArgs e)
        {
            Project newProject;
            var resultInfo = _dashboardService.OpenSetUpWindow(out newProject);

            if (resultInfo == ResultInfo.ValidResult && !resultInfo.HasError && newProject != null)
            {
                var newRetrievedProject = EntityCacheFactory.Instance.GetCache<Project>().GetValue(newProject.Id);
                _projectShellLauncher.OpenShell(newRetrievedProject);
            }
        }

        /// <summary>
        /// args.Data pairs a Guid with an entity id. An id of -1, or a request for the simple
        /// project shell, leaves this handler with nothing to do. Otherwise the entity name picks
        /// the branch: a work assignment dialog, nothing for trips, or a project shell.
        /// </summary>
        private void OpenEntity(OpenEntityEventArgs args)
        {
            if (args.Data.Value == -1 || args.OpenSimpleProjectShell) { return; }

            if (args.EntityName == "WorkAssignment")
            {
                var ownerShell = args.ShellId;
                // An empty ShellId falls back to the dashboard shell as the dialog's owner.
                if(args.ShellId == Guid.Empty)
                {
                    var shell = (ShellManager.GetShell(ShellNames.DashboardShell));
                    ownerShell = shell.ShellId;
                }

                var currentFacility = _facilityManagerBC.GetHomeFacility();
                // The dialog is opened for the work assignment id, scoped to the home facility's
                // id.
                _commonDialogService.ShowWorkAssignmentDialogById(args.Data.Value, currentFacility.Id, ownerShell);
            }
            else if (args.EntityName == "Trip")
            {
                // Do nothing
            }
            else
            {
                // The pair's key is passed to the shell as shellId. For OrderTransaction entities,
                // the pair itself is also the transaction lookup key.
                var shellId = args.Data.Key;
                var entityId = args.Data.Value;
                OrderTransaction orderTransaction = null;
                KeyValuePair<Guid, long>? orderTransactionPair = null;
                if (args.EntityName == (typeof(OrderTransaction).Name))
                {
                    orderTransactionPair = args.Data;
                }
                else if (args.EntityName == (typeof(Structure).Name)
                        || args.EntityName == (typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item).Name))
                {
                    // Structures and items are resolved to their owning transaction's id pair
                    // through a static lookup by entity id and type name. Any other entity name
                    // leaves the pair null, so the shell is opened with a null transaction.
                    orderTransactionPair = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityId, args.EntityName.ToString());
                }                
                if (orderTransactionPair.HasValue)
                {
                    // Loads the transaction using both halves of the pair: the Guid and the long
                    // id.
                    orderTransaction = _orderTransactionManagerBC.GetShallowOrderTransactionIfNotFromCache(orderTransactionPair.Value.Key, orderTransactionPair.Value.Value);
                }

                // The null-conditional keeps logging working when no transaction was found or
                // resolved.
                Diagnostics.Log.Info("ProjectMessagesHandler.OpenEntity|Opening projects shell|OrderTransaction=" + orderTransaction?.Reference);
                // Example: EntityName "Structure" with Data (G, 42). The lookup for 42 yields a
                // pair for transaction 7, and transaction 7 is loaded. The shell is then opened
                // with shellId G, entityId 42 and that transaction.
                _projectShellLauncher.OpenShell(orderTransaction, args.EntityName, shellId, entityId, args.OpenInNewWindow, args.ShellId);
            }
        }

        private void OpenReviewMaterials(OpenReviewMaterialsEventArgs args)
        {
        }

        /// <summary>
        /// Only OrderTransaction requests are handled. Archiving needs Read on ArchiveAndPurgeJobs
        /// and restoring needs Read on RestoreJobs. A missing privilege shows an error before any
        /// work starts.
        /// </summary>
        private void ArchiveOrRestoreJobs(ArchiveRestoreJobsEventArgs args)
        {
            if (args.EntityName != typeof(OrderTransaction).Name) { return; }

            if (args.IsArchiving)
            {
                if (!SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs, null).HasFlag(Privilege.Read))
                {
                    _commonDialogService.ShowErrorMessage(Resource.ArchiveRestore_CannotArchive_NoPermission);
                    return;
                }
            }

            else
            {
                if (!SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.RestoreJobs, null).HasFlag(Privilege.Read))
                {
                    _commonDialogService.ShowErrorMessage(Resource.ArchiveRestore_CannotRestore_NoPermission);
                    return;
                }
            }

            Diagnostics.Log.Debug("ProjectMessagesHandler.ArchiveOrRestoreJobs|start|");
            // Unattended mode is offered only for more than one transaction. For example, 3 ids
            // show a confirmation quoting 3, and Cancel turns unattended mode off. A single
            // transaction always runs attended.
            var initialTransactionCount = args.ContextIds.Count();
            var allowUnattendedMode = initialTransactionCount > 1;
            if (allowUnattendedMode)
            {
                var confirmResult = MessageBoxEx.ShowConfirmationMessage(string.Format(Resource.ArchiveRestore_ArchiveUnattendedMode, initialTransactionCount));
                if(confirmResult == MessageBoxEx.ResultValue.Cancel)
                {
                    allowUnattendedMode = false;
                }
            }

            // The title depends on the mode. The remaining values are passed as given to the
            // progress dialog.
            var initArgs = new ProgressDialogWindowViewModelInitArgs(
                (args.IsArchiving ? Resource.ArchiveRestore_TransactionArchiveProgressDialogTitle : Resource.ArchiveRestore_TransactionRestoreProgressDialogTitle),
                string.Empty,
                true,
                false,
                0,
                0,
                0);
            // ArchivePurgeRestoreJobsDoWork becomes the dialog's background work.
            var progressDialog = _commonDialogService.CreateProgressDialog(initArgs, ArchivePurgeRestoreJobsDoWork);
            // Purging is always false here and restoring is the opposite of archiving, so one
            // request either archives or restores, never both.
            var processArgs = new ArchivePurgeRestoreJobsProcessInfo(args.IsArchiving, false, !args.IsArchiving, allowUnattendedMode, args.ContextIds, progressDialog);
            // The worker is started before ShowDialog because ShowDialog blocks this handler until
            // the dialog closes. Only after that is processArgs read.
            progressDialog.BackgroundWorker.RunWorkerAsync(processArgs);
            progressDialog.View.ShowDialog();

            //If a user stops the archive process at the first warning the archive operation should be agreed as successful. 
            if (processArgs.ProcessSuccessful)
            {
                // Success with collected messages is reported as success with warnings, listing
                // every message.
                if (processArgs.AllMessages.Any())
                {
                    MessageBoxEx.ShowWarningMessages(args.IsArchiving
                        ? Resource.ArchiveRestore_TransactionArchiveSuccessfulWithWarnings
                        : Resource.ArchiveRestore_TransactionRestoreSuccessfulWithWarnings,
                        string.Empty, processArgs.AllMessages);
                }
                else
                {
                    MessageBoxEx.ShowInformationMessage(args.IsArchiving
                            ? Resource.ArchiveRestore_TransactionArchiveSuccessful
                            : Resource.ArchiveRestore_TransactionRestoreSuccessful);
                }
            }
            else
            {
                // On failure, every collected message is shown, including those from transactions
                // that succeeded.
                MessageBoxEx.ShowErrorMessages(args.IsArchiving
                        ? Resource.ArchiveRestore_TransactionArchiveFailedWithErrors
                        : Resource.ArchiveRestore_TransactionRestoreFailedWithErrors,
                    processArgs.AllMessages);
            }

            Diagnostics.Log.Debug("ProjectMessagesHandler.ArchiveOrRestoreJobs|finish|");
        }

        /// <summary>
        /// A user without Read on ArchiveAndPurgeJobs gets an error and nothing runs. Otherwise the
        /// selection dialog decides whether to archive, purge or both, and which transactions to
        /// process.
        /// </summary>
        private void PurgeJobs(EventArgs args)
        {
            //If you have job archive/purge/restore or job archive you can purge.
            if (!SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs, null).HasFlag(Privilege.Read))
            {
                if (!SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ArchiveAndPurgeJobs, null).HasFlag(Privilege.Read))
                {
                    _commonDialogService.ShowErrorMessage(Resource.PurgeJobs_CannotPurge_NoArchiveOrPurgePermissions);
                    return;
                }
            }

            Diagnostics.Log.Debug("ProjectMessagesHandler.PurgeJobs|start|");
            // The returned info carries the chosen actions and transaction ids. Having neither
            // action, or no transactions, ends with an information message instead of a progress
            // dialog.
            var info = _archivePurgeRestoreService.SelectOrderTransactionsToArchivePurge(_userSettings);
            if (info.IsArchiving || info.IsPurging)
            {
                if (info.TransactionIdsToProcess.Any())
                {
                    // The title picks one of three texts: archive and purge together, archive
                    // only, or purge only. The same three-way choice is repeated for each result
                    // message below.
                    var initArgs = new ProgressDialogWindowViewModelInitArgs(
                        (info.IsArchiving && info.IsPurging ? Resource.PurgeJobs_TransactionArchivePurgeProgressDialogTitle : (info.IsArchiving ? Resource.PurgeJobs_TransactionArchiveProgressDialogTitle : Resource.PurgeJobs_TransactionPurgeProgressDialogTitle)),
                        string.Empty,
                        true,
                        false,
                        0,
                        0,
                        0);
                    var progressDialog = _commonDialogService.CreateProgressDialog(initArgs, ArchivePurgeRestoreJobsDoWork);
                    // Purge runs always use unattended mode and never restore.
                    var processArgs = new ArchivePurgeRestoreJobsProcessInfo(info.IsArchiving, info.IsPurging, false, true, info.TransactionIdsToProcess, progressDialog);
                    progressDialog.BackgroundWorker.RunWorkerAsync(processArgs);
                    progressDialog.View.ShowDialog();
                    if (processArgs.ProcessSuccessful)
                    {
                        if (processArgs.AllMessages.Any())
                        {
                            MessageBoxEx.ShowWarningMessages(info.IsArchiving && info.IsPurging
                                ? Resource.PurgeJobs_TransactionArchivePurgeSuccessfulWithWarnings
                                : (info.IsArchiving ? Resource.PurgeJobs_TransactionArchiveSuccessfulWithWarnings : Resource.PurgeJobs_TransactionPurgeSuccessfulWithWarnings),
                                string.Empty, processArgs.AllMessages);
                        }
                        else
                        {
                            MessageBoxEx.ShowInformationMessage(info.IsArchiving && info.IsPurging
                                ? Resource.PurgeJobs_TransactionArchivePurgeSuccessful
                                : (info.IsArchiving ? Resource.PurgeJobs_TransactionArchiveSuccessful : Resource.PurgeJobs_TransactionPurgeSuccessful));
                        }
                    }
                    else
                    {
                        MessageBoxEx.ShowErrorMessages(info.IsArchiving && info.IsPurging
                                ? Resource.PurgeJobs_TransactionArchivePurgeFailedWithErrors
                                : (info.IsArchiving ? Resource.PurgeJobs_TransactionArchiveFailedWithErrors : Resource.PurgeJobs_TransactionPurgeFailedWithErrors),
                            processArgs.AllMessages);
                    }
                }
                else
                {
                    MessageBoxEx.ShowInformationMessage(Resource.PurgeJobs_NoTransactionsSelectedForProcessing);
                }
            }
            else
            {
                MessageBoxEx.ShowInformationMessage(Resource.PurgeJobs_NoActionsSelectedForProcessing);
            }

            Diagnostics.Log.Debug("ProjectMessagesHandler.PurgeJobs|finish|");
        }

        /// <summary>
        /// Runs on the background worker thread. The run starts as successful and handles each
        /// transaction in order, running enabled operations in the order archive, purge, restore. A
        /// transaction that cannot be found adds a message, fails the run and is skipped.
        /// </summary>
        private void ArchivePurgeRestoreJobsDoWork(object sender, DoWorkEventArgs e)
        {
            var processArgs = e?.Argument as ArchivePurgeRestoreJobsProcessInfo;
            processArgs.ProcessSuccessful = true;
            var firstTimeThrough = true;
            var stopProcessing = false;
            var processCount = processArgs.TransactionIdsToProcess.Count();
            // In a batch, a transaction whose Can check fails only adds its messages. With a
            // single transaction, that same refusal fails the whole run.
            var isSingleItem = processCount == 1;

            // Begin and End bracket the loop. End is reached both when the loop finishes and when
            // it leaves through break.
            _archivePurgeRestoreService.BeginArchivePurgeRestoreProcessing();
            for (var idx = 0; idx < processCount; idx++)
            {
                // Example: the second of five transactions shows the progress text with 2 and 5.
                processArgs.ProgressDialogWindow.StatusText = string.Format(Resource.BackgroundWorker_ProgressUpdateMessage, idx + 1, processCount);

                var transactionId = processArgs.TransactionIdsToProcess[idx];
                // Each id pair is loaded the same way as in OpenEntity.
                var orderTransaction = _orderTransactionManagerBC.GetShallowOrderTransactionIfNotFromCache(transactionId.Key, transactionId.Value);
                if (orderTransaction == null)
                {
                    processArgs.AllMessages.Add(string.Format(Resource.ArchivePurgeRestore_CannotFindTransaction, transactionId.Value));
                    processArgs.ProcessSuccessful = false;
                    continue;
                }

                if (processArgs.IsArchiving)
                {
                    // When the check passes, the operation's out messages replace the check's
                    // messages. So AllMessages gets the operation's messages, or the check's
                    // messages when it was refused.
                    if (_archivePurgeRestoreService.CanArchiveOrderTransaction(orderTransaction, out var messages))
                    {
                        // ReSharper disable once RedundantAssignment
                        processArgs.ProcessSuccessful &= _archivePurgeRestoreService.ArchiveOrderTransaction(orderTransaction, firstTimeThrough, processArgs.UnattendedMode, out stopProcessing, out messages);
                    }
                    else if (isSingleItem)
                    {
                        processArgs.ProcessSuccessful = false;
                    }
                    processArgs.AllMessages.AddRange(messages);
                    // stopProcessing from the operation ends the whole loop, skipping the
                    // remaining operations and transactions.
                    if (stopProcessing) { break; }
                    // firstTimeThrough is true only for the first operation block reached in the
                    // run, even if that block's check refused. For example, with archive and purge
                    // over [A, B], only A's archive sees true.
                    firstTimeThrough = false;
                }

                // When both flags are set, purging follows archiving on the same transaction.
                if (processArgs.IsPurging)
                {
                    if (_archivePurgeRestoreService.CanPurgeOrderTransaction(orderTransaction, out var messages))
                    {
                        // ReSharper disable once RedundantAssignment
                        processArgs.ProcessSuccessful &= _archivePurgeRestoreService.PurgeOrderTransaction(orderTransaction, firstTimeThrough, processArgs.UnattendedMode, out stopProcessing, out messages);
                    }
                    else if (isSingleItem)
                    {
                        processArgs.ProcessSuccessful = false;
                    }
                    processArgs.AllMessages.AddRange(messages);
                    if (stopProcessing) { break; }
                    firstTimeThrough = false;
                }

                if (processArgs.IsRestoring)
                {
                    if (_archivePurgeRestoreService.CanRestoreOrderTransaction(orderTransaction, out var messages))
                    {
                        // Unlike archive and purge, restore takes no unattended-mode flag.
                        processArgs.ProcessSuccessful &= _archivePurgeRestoreService.RestoreOrderTransaction(orderTransaction, firstTimeThrough, out stopProcessing, out messages);
                    }
                    else if (isSingleItem)
                    {
                        processArgs.ProcessSuccessful = false;
                    }
                    processArgs.AllMessages.AddRange(messages);
                    if (stopProcessing) { break; }
                    firstTimeThrough = false;
                }
            }
            _archivePurgeRestoreService.EndArchivePurgeRestoreProcessing();
        }

        /// <summary>
        /// Shared between the UI thread and the worker. The mode flags, ids and dialog are fixed at
        /// construction. The worker writes ProcessSuccessful and AllMessages, which the UI thread
        /// reads once the modal dialog has closed.
        /// </summary>
        private class ArchivePurgeRestoreJobsProcessInfo
        {
            private readonly bool _isArchiving;
            private readonly bool _isPurging;
            private readonly bool _isRestoring;
            private readonly bool _unattendedMode;

            /// <summary>
            /// Key and Value match the Guid and long passed to
            /// GetShallowOrderTransactionIfNotFromCache in the worker.
            /// </summary>
            private readonly List<KeyValuePair<Guid, long>> _transactionIdsToProcess = new List<KeyValuePair<Guid, long>>();
            private readonly List<string> _allMessages = new List<string>();
            private readonly IProgressDialogWindowViewModel _progressDialogWindow;
            /// <summary>
            /// Starts false. ArchivePurgeRestoreJobsDoWork sets it to true before the first
            /// transaction.
            /// </summary>
            private bool _processSuccessful;

            public ArchivePurgeRestoreJobsProcessInfo(bool isArchiving, bool isPurging, bool isRestoring, bool unattendedMode, IEnumerable<KeyValuePair<Guid, long>> transactionIdsToProcess, IProgressDialogWindowViewModel progressDialogWindow)
            {
                _isArchiving = isArchiving;
                _isPurging = isPurging;
                _isRestoring = isRestoring;
                _unattendedMode = unattendedMode;
                // The ids are copied into this object's own list, so the worker can count and
                // index them.
                _transactionIdsToProcess.AddRange(transactionIdsToProcess);
                _progressDialogWindow = progressDialogWindow;
            }

            public bool IsArchiving
            {
                get { return _isArchiving; }
            }

            public bool IsPurging
            {
                get { return _isPurging; }
            }

            public bool IsRestoring
            {
                get { return _isRestoring; }
            }

            public bool UnattendedMode
            {
                get { return _unattendedMode; }
            }

            public List<KeyValuePair<Guid, long>> TransactionIdsToProcess
            {
                get { return _transactionIdsToProcess; }
            }

            public IProgressDialogWindowViewModel ProgressDialogWindow
            {
                get { return _progressDialogWindow; }
            }

            public List<string> AllMessages
            {
                get { return _allMessages; }
            }

            /// <summary>
            /// Besides AllMessages, this is the only value that changes after construction. The
            /// worker narrows it with &amp;= and plain false assignments.
            /// </summary>
            public bool ProcessSuccessful
            {
                get { return _processSuccessful; }
                set { _processSuccessful = value; }
            }
        }
    }
}
