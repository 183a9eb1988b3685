/*
 * Coordinates the follow-up work after an order transaction's reference or status changes. Both
 * public change entry points go through one shared routine. It updates attachment and structure
 * paths on the calling thread, then starts a background worker behind a progress dialog. The
 * worker refreshes structure file locations; for a status change it first saves a history version
 * and publishes tree and version events. A private flag, raised before the worker starts and
 * cleared by the work handler, decides whether the modal progress dialog still needs showing.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Unity;
using Unity.Resolution;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Projects.EntityFramework.Access;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared;
using Prism.Events;
using LormeNix.Common.BusinessManagers.BusinessOrganizationConfigurations;
using LormeNix.Foundation.UI.Controls;

using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs;

#endregion // using

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// TransactionCommon Service used for common tasks related to Transaction..
    /// </summary>
    public class TransactionCommonService : ITransactionCommonService
    {
        #region member variables

        readonly AttachmentPathUpdater _attachmentUpdater;
        readonly ICommonDialogService _commonDialogService;
        readonly IShellController _controller;
        readonly IEventAggregator _eventAggregator;
        readonly IFileAttachableContainer _fileAttachableContainer;
        readonly MinimalStructureService _structureService;

        /// <summary>
        /// Raised by ProcessOrderTransactionChangeDependencies before the worker starts and cleared
        /// at the end of each DoWork handler on the worker thread. It is read afterwards on the
        /// calling thread to decide whether the progress dialog must be shown.
        /// </summary>
        private bool _isBackgroundWorkerWorking;
        #endregion
        #region properties
        private readonly IUnityContainer _container;
        /// <summary>
        /// Both managers are fetched once per service instance from the ManagerBCMapper singleton
        /// when the object is created. SaveAVersionOfTransaction and UpdateAttachments use them.
        /// </summary>
        private readonly ProjectManagerBC _projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

        #endregion // properties

        #region constructor

        /// <summary>
        /// Only stores the dependencies; _container is used later to resolve the win/loss dialog
        /// with parameter overrides.
        /// </summary>
        public TransactionCommonService(
                AttachmentPathUpdater attachmentUpdater,
                ICommonDialogService commonDialogService,
                IShellController controller,
                IEventAggregator eventAggregator,
                IFileAttachableContainer fileAttachableContainer,
                MinimalStructureService structureService,
                IUnityContainer container
                                      )
        {
            _attachmentUpdater = attachmentUpdater;
            _commonDialogService = commonDialogService;
            _controller = controller;
            _eventAggregator = eventAggregator;
            _fileAttachableContainer = fileAttachableContainer;
            _structureService = structureService;
            _container = container;
        }

        #endregion // constructor

        #region methods

        /// <summary>
        /// Update references' custom attribute and attachments associated with the orderTransaction transaction reference triggered change.
        /// </summary>
        /// <param name="orderTransaction">OrderTransaction updated object</param>
        /// <param name="facility"></param>
        public void ProcessOrderTransactionReferenceChange(OrderTransaction orderTransaction, Facility facility)
        {
            var progressDialogInitArgs = new ProgressDialogWindowViewModelInitArgs(Resource.ReferenceChangeProgressDialogTitle,
                                                                                    Resource.ReferenceChangeProgressDialogText,
                                                                                    true);
            // Passes false as the status-change flag and the transaction itself as the worker
            // argument, which UpdateReferencesBackgroundWorkerDoWork casts back to
            // OrderTransaction.
            ProcessOrderTransactionChangeDependencies(orderTransaction, facility, false, progressDialogInitArgs, UpdateReferencesBackgroundWorkerDoWork, orderTransaction);
        }
        /// <summary>
        /// Save a History version of transaction when OrderTransaction Status changes..
        /// </summary>
        /// <param name="sourceTransaction">The source OrderTransaction that is versioned</param>
        /// <param name="previousVersion"></param>
        /// <param name="newVersion">The version of OrderTransaction with the old status before changing the source OrderTransaction status</param>
        /// <param name="mappedIds">Dictionary with the necessary configurations done. Key is old product item id, value is new product item id.</param>
        /// <param name="facility"></param>
        public void ProcessOrderTransactionStatusChange(OrderTransaction sourceTransaction, OrderTransaction previousVersion, OrderTransaction newVersion, Facility facility, IDictionary<Guid, Guid> mappedIds)
        {
            var progressDialogInitArgs = new ProgressDialogWindowViewModelInitArgs(Resource.OrderTransaction_StatusChangeProgressDialogTitle,
                                                                                   Resource.OrderTransaction_StatusChangeProgressDialogText,
                                                                                   true);
            // DoWorkEventArgs carries a single object, so the four inputs are bundled here for
            // UpdateStatusBackgroundWorkerDoWork to unpack.
            var doWorkHanderArgs = new UpdateStatusBackgroundWorkerArgs(mappedIds, sourceTransaction, previousVersion, newVersion);
            ProcessOrderTransactionChangeDependencies(sourceTransaction, facility, true, progressDialogInitArgs, UpdateStatusBackgroundWorkerDoWork, doWorkHanderArgs);
        }
        /// <summary>
        /// Refresh the locations for each structure in the transactions and report non-updateable locations..
        /// </summary>
        /// <param name="orderTransaction">The transaction containing structures</param>
        public void RefreshFileLocations(OrderTransaction orderTransaction)
        {
            // Linked structures are skipped. For each unlinked structure the structure service
            // refreshes its locations and returns its problems, and all problems are flattened
            // into one sequence.
            var errors = from s in orderTransaction.Structures
                         where !s.IsLinked
                         from b in _structureService.RefreshFileLocations(s)
                         select b;
            // When no structure reports a problem, no message is shown.
            if (errors.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.UpdateStructurePath_UpdateProblemsMessage, errors);
            }
        }
        /// <summary>
        /// Update all transaction children's reference custom attributes
        /// </summary>
        /// <param name="orderTransaction">Order transaction with new/updated transaction number</param>
        /// <param name="previousTransactionReference">Previous reference number substitution, otherwise null</param>
        public void UpdateTransactionChildReferences(OrderTransaction orderTransaction, string previousTransactionReference)
        {
            // The project is read from the entity cache only to get its facility, which both
            // managers need together with the pattern.
            var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(orderTransaction.ProjectId);
            // The previous reference is passed on as a regex pattern that matches it as literal text. A blank
            // or null value becomes null, and both managers receive null in that case.
            var previousReference = string.IsNullOrWhiteSpace(previousTransactionReference) ? null : new Regex(Regex.Escape(previousTransactionReference));
            // Structures are updated before groups, and both receive the same facility, pattern
            // and transaction.
            ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().UpdateReferencesForTransactionReferenceChange(project.Facility, previousReference, orderTransaction);
            ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().UpdateGroupReferencesForTransactionReferenceChange(project.Facility, previousReference, orderTransaction);
        }
        /// <summary>
        /// Create and show a dialog for determining which structures should have their locations removed as a result of this transaction being categorized as 'won' or 'lost'.
        /// </summary>
        /// <param name="orderTransaction"></param>
        /// <param name="versionedTransaction"></param>
        /// <param name="mappedIds"></param>
        /// <param name="structuresToRemove">The structures that the user has selected to remove locations from.</param>
        /// <returns>True if the user clicked OK, and false if the user clicked Cancel.</returns>
        public bool ShowWinLossDialog(OrderTransaction orderTransaction, OrderTransaction versionedTransaction, IDictionary<Guid, Guid> mappedIds, out List<Structure> structuresToRemove)
        {
            // Unity matches each ParameterOverride by constructor parameter name, so these strings
            // must equal the window constructor's parameter names.
            var dlg = _container.Resolve<StructureWinLossSelectorWindow>(
                new ParameterOverride("orderTransaction", orderTransaction),
                new ParameterOverride("versionedTransaction", versionedTransaction),
                new ParameterOverride("mappedIds", mappedIds));
            bool? wasOk = dlg.ShowDialog();
            // The selection is read whether the user confirmed or cancelled; the returned value
            // tells the caller which case applies.
            structuresToRemove = dlg.ViewModel.StructuresToRemove;
            return wasOk.Value;
        }

        /// <summary>
        /// Shared sequence for both kinds of change. The flag is raised first so that a handler
        /// finishing quickly can lower it. The dialog is created with the work handler attached,
        /// and attachments are updated synchronously. Only then is the worker started with the
        /// handler's argument.
        /// </summary>
        private void ProcessOrderTransactionChangeDependencies(OrderTransaction orderTransaction,
                                                                Facility facility,
                                                                bool isOTStatusChange,
                                                                ProgressDialogWindowViewModelInitArgs progressDialogInitArgs,
                                                                DoWorkEventHandler doWorkEventHandler,
                                                                object doWorkHanderArgs)
        {
            _isBackgroundWorkerWorking = true;
            var progDialogViewModel = _commonDialogService.CreateProgressDialog(progressDialogInitArgs, doWorkEventHandler);
            // Attachment and structure path updates complete on the calling thread before the
            // worker starts, so the worker's location refresh runs after them.
            UpdateAttachments(orderTransaction, isOTStatusChange, facility);
            progDialogViewModel.BackgroundWorker.RunWorkerAsync(doWorkHanderArgs);

            // If the handler has already cleared the flag, the work is finished and the modal
            // dialog is not shown. Otherwise ShowDialog blocks the caller until the dialog closes.
            if (_isBackgroundWorkerWorking)
            {
                progDialogViewModel.View.ShowDialog();
            }
        }
        /// <summary>
        /// Does nothing for a null transaction, for example when there is no previous version or
        /// the cache has no entry for it. Otherwise it publishes two events tagged with the shell
        /// id. The first is a version change with the given status. The second is a project-tree
        /// change that places the transaction as a versioned child of its project, identified by
        /// ProjectId and ProjectDbId.
        /// </summary>
        private void PublishEventForStatusChange(OrderTransaction cachedTransaction, ChangedStatus changeStatus, ProjectTreeEntityInfoChangedEventArgs.ChangeType changeType)
        {
            if (cachedTransaction != null)
            {
                _eventAggregator.GetEvent<VersionChangedEvent>().Publish(new VersionChangedEventArgs(cachedTransaction, _controller.ShellId, changeStatus));

                var args = new ProjectTreeEntityInfoChangedEventArgs(changeType,
                                                                     typeof(OrderTransaction),
                                                                     typeof(Project),
                                                                     cachedTransaction,
                                                                     cachedTransaction.ProjectId,
                                                                     shellId: _controller.ShellId,
                                                                     parentEntityDbId: cachedTransaction.ProjectDbId,
                                                                     isVersionedEntity: true);
                _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(args);
            }
        }
        private void SaveAVersionOfTransaction(
                        OrderTransaction sourceTransaction,
                        OrderTransaction previousHistory,
                        OrderTransaction newHistory,
                        IDictionary<Guid, Guid> mappedIds
                                   )
        {
            // Without a new history version, nothing is saved and no event is published.
            if (newHistory != null)
            {
                var cache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
                var project = _projectManagerBC.Get(newHistory.ProjectId, newHistory.ProjectDbId);
                // The previous version is looked up in the cache before the save, so the removal
                // event below refers to that cached instance. A null previousHistory yields null
                // and its event is skipped.
                OrderTransaction previousVersion = previousHistory != null ? cache.GetValue(previousHistory.Id) : null;
                // References are registered for the new version before it is saved.
                _orderTransactionManagerBC.RegisterReferencesForVersion(newHistory, project);
                var errors = _orderTransactionManagerBC.SaveVersionOfOrderTransaction(newHistory, project, sourceTransaction, mappedIds, previousHistory);

                // On save errors the messages are shown and the method returns before publishing,
                // so listeners are never told about a version that failed to save.
                if (errors != null && errors.Any())
                {
                    MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingCopyOfData, errors);
                    return;
                }

                // The previous version leaves the tree first. Then the newly saved version, read
                // back from the cache by its id, is added. If either lookup yields null, its
                // events are skipped.
                PublishEventForStatusChange(previousVersion, ChangedStatus.Modified, ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved);
                var history = cache.GetValue(newHistory.Id);
                PublishEventForStatusChange(history, ChangedStatus.New, ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded);
            }
        }
        /// <summary>
        /// Records the transaction's previous state for the currently logged-in user, then either
        /// starts an attachment path update or simply saves the transaction. It finishes by
        /// updating structure paths and marking whether this was a status change.
        /// </summary>
        private void UpdateAttachments(OrderTransaction orderTransaction, bool isOTStatusChange, Facility facility)
        {
            var loggedInUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(LogonAPI.Instance.CurrentlyLoggedInUserId);
            _orderTransactionManagerBC.UpdatePreviousTable(orderTransaction, loggedInUser);
            _attachmentUpdater.ReinitializeSource(_fileAttachableContainer);

            // The path update starts only when the facility names a non-blank transaction
            // attachment folder and the updater reports that the folder location can be updated.
            // In every other case the transaction is saved directly through the manager.
            if (!string.IsNullOrWhiteSpace(facility.TransactionAttachmentFolder) && _attachmentUpdater.CanUpdateFolderLocation())
            {
                _attachmentUpdater.StartPathUpdate();
            }
            else
            {
                _orderTransactionManagerBC.Update(orderTransaction);
            }

            // Structure paths are updated from the current transaction and facility in both
            // branches. Afterwards the updater's source is reinitialized a second time, and the
            // status-change flag is set last.
            _attachmentUpdater.UpdateStructurePathsByCurrentOT(orderTransaction, facility);
            _attachmentUpdater.ReinitializeSource(_fileAttachableContainer);
            _attachmentUpdater.OTStatusHasChanged = isOTStatusChange;
        }

        #endregion // methods

        #region background worker support methods

        /// <summary>
        /// Runs on the worker thread for a reference change. Clearing the flag at the end tells the
        /// shared routine that the work has finished.
        /// </summary>
        private void UpdateReferencesBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RefreshFileLocations((OrderTransaction)e.Argument);
            _isBackgroundWorkerWorking = false;
        }
        /// <summary>
        /// Runs on the worker thread for a status change. It saves the history version and
        /// publishes its events, then refreshes file locations for the source transaction's
        /// structures, and only then clears the flag.
        /// </summary>
        private void UpdateStatusBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var args = (UpdateStatusBackgroundWorkerArgs)e.Argument;
            SaveAVersionOfTransaction(args.SourceTransaction,
                                      args.PreviousVersion,
                                      args.NewVersion,
                                      args.MappedIds);
            RefreshFileLocations(args.SourceTransaction);
            _isBackgroundWorkerWorking = false;
        }

        #endregion // background worker support methods
        #region inner helper classes

        /// <summary>
        /// Immutable bundle of the status-change inputs handed to the worker as its single
        /// argument. MappedIds maps old product item ids to new ones.
        /// </summary>
        private class UpdateStatusBackgroundWorkerArgs
        {
            public UpdateStatusBackgroundWorkerArgs(IDictionary<Guid, Guid> mappedIds, OrderTransaction sourceTransaction, OrderTransaction previousVersion, OrderTransaction newVersion)
            {
                MappedIds = mappedIds;
                SourceTransaction = sourceTransaction;
                PreviousVersion = previousVersion;
                NewVersion = newVersion;
            }

            public IDictionary<Guid, Guid> MappedIds { get; }
            public OrderTransaction SourceTransaction { get; }
            public OrderTransaction PreviousVersion { get; }
            public OrderTransaction NewVersion { get; }
        }

        #endregion // private class UpdateStatusBackgroundWorkerArgs
    }
}
