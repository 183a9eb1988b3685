namespace LormeNix.Projects.UI.Orders
{
    using LormeNix.Common.UI.Common;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.Infrastructure.UI.Services;
    using LormeNix.Projects.UI.Events;
    using LormeNix.Projects.UI.Policies;
    using LormeNix.Projects.UI.Resources;
    using LormeNix.Projects.UI.Shell;
    using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using Prism.Commands;
    using Prism.Events;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    /// <summary>
    /// A view model for transaction history.
    /// </summary>
    public class OrderTransactionHistoryViewModel : EmptyViewModel
    {
        private readonly OrderTransaction _parentOrderTransaction;
        private readonly ObservableCollection<OrderTransaction> _versionedOrderTransactions;
        private readonly ReadOnlyObservableCollection<OrderTransaction> _readOnlyVersionedOrderTransactions;
        private readonly DelegateCommand<OrderTransaction> _viewOrderTransactionCommand;
        private readonly DelegateCommand<OrderTransaction> _deleteOrderTransactionCommand;
        private readonly IProjectsController _controller;
        private readonly IEventAggregator _eventAggregator;
        private readonly ProjectShellLauncher _projectShellLauncher;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionHistoryViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator to use.</param>
        /// <param name="controller">The controller to use.</param>
        /// <param name="projectShellLauncher">The project shell launcher to use when launching the view associated with the transaction.</param>
        public OrderTransactionHistoryViewModel(IEventAggregator eventAggregator, IProjectsController controller, ProjectShellLauncher projectShellLauncher)
        {
            this._eventAggregator = eventAggregator;
            this._viewOrderTransactionCommand = new DelegateCommand<OrderTransaction>(this.ViewOrderTransaction);
            // No RaiseCanExecuteChanged is called, so the enabled state is evaluated from the
            // archived and purged flags as they were when the items were realized.
            this._deleteOrderTransactionCommand = new DelegateCommand<OrderTransaction>(this.DeleteOrderTransaction, this.CanDeleteOrderTransaction);

            this._controller = controller;
            this._projectShellLauncher = projectShellLauncher;

            // The history node selected in the tree is assumed to be a HistoryViewModel whose
            // parent wraps an OrderTransaction. Any other selection makes this cast throw. A
            // parent of another type leaves the transaction null.
            HistoryViewModel selectedHistoryTreeViewModel = (HistoryViewModel)this._controller.CachedSelectedObject;
            this._parentOrderTransaction = selectedHistoryTreeViewModel.Parent.GetModel() as OrderTransaction;

            OrderTransactionManagerBC transactionManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            // The versions are loaded once, when the view model is built. Versions added elsewhere
            // later do not appear, and the list changes only when a delete made here succeeds.
            this._versionedOrderTransactions = new ObservableCollection<OrderTransaction>(transactionManager.GetVersionedTransactions(this._parentOrderTransaction));

            // We lazy load transaction objects, so realize the transaction objects here so they
            // can be properly displayed in the UI and the archived state can be determined.
            foreach (OrderTransaction transaction in this._versionedOrderTransactions)
            {
                transactionManager.RealizeShallowLoadedOrderTransaction(transaction);
            }

            this._readOnlyVersionedOrderTransactions = new ReadOnlyObservableCollection<OrderTransaction>(this._versionedOrderTransactions);
        }

        /// <summary>
        /// Gets the versioned order transactions that apply to this history.
        /// </summary>
        public IEnumerable<OrderTransaction> VersionedOrderTransactions
        {
            get
            {
                return this._readOnlyVersionedOrderTransactions;
            }
        }

        /// <summary>
        /// Gets a command that can be used to view a version.
        /// </summary>
        public ICommand ViewOrderTransactionCommand
        {
            get
            {
                return this._viewOrderTransactionCommand;
            }
        }

        /// <summary>
        /// Gets a command that can be used to delete a version.
        /// </summary>
        public ICommand DeleteOrderTransactionCommand
        {
            get
            {
                return this._deleteOrderTransactionCommand;
            }
        }

        private void ViewOrderTransaction(OrderTransaction orderTransaction)
        {
            this._projectShellLauncher.OpenShell(orderTransaction);
        }

        /// <summary>
        /// Determines whether an <see cref="OrderTransaction"/> can be deleted by checking if it is archived or purged.
        /// </summary>
        /// <param name="orderTransaction">The <see cref="OrderTransaction"/> to check.</param>
        /// <returns><c>true</c> if the <see cref="OrderTransaction"/> is not archived and not purged; otherwise <c>false</c>.</returns>
        private bool CanDeleteOrderTransaction(OrderTransaction orderTransaction)
        {
            // A null parameter (no selected row) still counts as deletable here.
            // DeleteOrderTransaction ignores null, so the command is enabled but does nothing.
            return orderTransaction?.IsArchived != true && orderTransaction?.IsPurged != true;
        }

        private void DeleteOrderTransaction(OrderTransaction orderTransaction)
        {
            if (orderTransaction != null)
            {
                // Nothing is locked or deleted unless the user answers Yes.
                if (MessageBoxEx.ShowWarningMessage(Resource.System_Delete_Warning_Msg) == MessageBoxEx.ResultValue.Yes)
                {
                    // Read the cached instance before deleting, because the version-changed event
                    // below needs it and the delete may change what the cache holds for this id.
                    OrderTransaction cachedParentTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(orderTransaction.Id);

                    OrderTransactionManagerBC transactionVersioningManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    // Locking covers only the child records the manager reports as lockable, taken
                    // under this shell's id. A null list means the locks could not be taken, so
                    // nothing is deleted and the user gets the "cannot be deleted" error instead.
                    List<LormeNix.Infrastructure.SoftLocking.Entity.EntityLock> lockList = PolicyHelper.GetLockOnChildren(transactionVersioningManager.GetChildIdsThatCanBeLocked(orderTransaction.DatabaseId.Value), this._controller.ShellId);

                    ResultInfo deleteResult;

                    if (lockList != null)
                    {
                        CommonService service = new CommonService();
                        deleteResult = service.Delete(orderTransaction);

                        // Locks are released as soon as the delete returns, whether it failed or
                        // not, so other shells are not left blocked. An exception thrown by Delete
                        // skips this release.
                        PolicyHelper.ReleaseLocks(lockList);

                        // Only publish the version changed event if there is no error.
                        if (!deleteResult.HasError)
                        {
                            // Removing from the backing collection updates the read-only view
                            // bound to the UI. The list only drops the item after a successful
                            // delete, so a failed delete leaves it visible.
                            this._versionedOrderTransactions.Remove(orderTransaction);
                            // Other views are told that the parent's version list changed. The
                            // event carries this shell's id, so subscribers can tell where the
                            // change came from.
                            this._eventAggregator.GetEvent<VersionChangedEvent>().Publish(new VersionChangedEventArgs(cachedParentTransaction, this._controller.ShellId, ChangedStatus.Parent));
                        }
                    }
                    else
                    {
                        deleteResult = PolicyHelper.EntityCannotBeDeletedError();
                    }

                    if (deleteResult.HasError)
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, deleteResult.Errors);
                    }
                }
            }
        }
    }
}
