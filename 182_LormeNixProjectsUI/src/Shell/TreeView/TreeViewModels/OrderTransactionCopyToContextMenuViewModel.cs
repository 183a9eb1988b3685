/*
 * Builds a "copy to" submenu for one order transaction, with one item for each
 * OrderTransactionCopyToView value. Each item's command calls SaveAsService with a different
 * destination, and every item's can-execute asks SaveAsService.CanCopy about the same transaction.
 * The menu is built once, in the constructor, so the multi-quote entries reflect the project as
 * loaded at that moment. The multi-quote item gets child items: one for a new multi-quote when the
 * source is not already one, and one for each distinct existing multi-quote found among the
 * project's transactions.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Projects.UI.Services;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Represents the context menu for copying an order transaction from the Projects Tree.
    /// </summary>
    public class OrderTransactionCopyToContextMenuViewModel : ContextMenuViewModel
    {
        private SaveAsService _saveAsService;
        private OrderTransaction _orderTransaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionCopyToContextMenuViewModel"/> class.
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="controller"></param>
        /// <param name="saveAsService"></param>
        /// <param name="shellId">Identifier for the shell view</param>
        /// <param name="orderTransaction"></param>
        public OrderTransactionCopyToContextMenuViewModel(
            string displayName,
            IProjectsController controller, SaveAsService saveAsService,
            Guid shellId, OrderTransaction orderTransaction) : base(displayName)
        {
            _saveAsService = saveAsService;
            _orderTransaction = orderTransaction;
            // This call must come after the two field assignments, because building the items
            // reads _orderTransaction directly and every command lambda captures both fields.
            CreateSubmenuItems();
        }

        /// <summary>
        /// Create submenu items.
        /// </summary>
        private void CreateSubmenuItems()
        {
            // Records the MultiQuoteIds already offered so that each multi-quote appears once. For
            // example, if transactions 10 and 11 both belong to multi-quote 5, transaction 10 adds
            // an item and records 5, and transaction 11 is then skipped.
            List<long> addedMultiQuotes = new List<long>();
            // Enum.GetValues returns the values sorted by their underlying numbers, and that order
            // becomes the order of the menu.
            var copyToViews = Enum.GetValues(typeof(OrderTransactionCopyToView)).Cast<OrderTransactionCopyToView>();
            // Both managers are fetched once from the ManagerBCMapper singleton, but only the
            // MultiQuote branch uses them.
            var multiQuoteManager = ManagerBCMapper.Instance.GetManagerBC<MultiQuoteManagerBC, ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote>();
            var projectManager = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();

            foreach (var copyToView in copyToViews)
            {
                ContextMenuViewModel menuItem = null;
                if (copyToView == OrderTransactionCopyToView.ExistingTransaction)
                {
                    // Copies into the transaction's own project by passing its own ProjectId and
                    // ProjectDbId as the destination.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToCurrent, new DelegateCommand(() => _saveAsService.CopyTransaction(_orderTransaction, _orderTransaction.ProjectId, _orderTransaction.ProjectDbId), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);
                }
                else if (copyToView == OrderTransactionCopyToView.ExistingProject)
                {
                    // Only the transaction is passed here, so choosing the target project is left
                    // to CopyTransactionToExistingProject.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToExisting, new DelegateCommand(() => _saveAsService.CopyTransactionToExistingProject(_orderTransaction), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);
                }
                else if (copyToView == OrderTransactionCopyToView.NewProject)
                {
                    // Unlike the same-project item, this calls CopyTransaction with the
                    // transaction alone and gives no destination ids.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToNew, new DelegateCommand(() => _saveAsService.CopyTransaction(_orderTransaction), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);
                }
                else if (copyToView == OrderTransactionCopyToView.MultiQuote)
                {
                    // The top-level multi-quote item is itself runnable: it copies within the same
                    // project with the multi-quote flag set to true.
                    menuItem = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToMultiQuote, new DelegateCommand(() => _saveAsService.CopyTransaction(_orderTransaction, _orderTransaction.ProjectId, _orderTransaction.ProjectDbId, true), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);

                    //submenu item to copy to new multiquote
                    if (!_orderTransaction.IsMultiQuote)
                    {
                        // Makes the same call as the parent item, written with named arguments,
                        // and is offered only when the source is not already a multi-quote.
                        ContextMenuViewModel subMenuItem = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToNewMultiQuote, new DelegateCommand(() => _saveAsService.CopyTransaction(_orderTransaction, destinationProjectId: _orderTransaction.ProjectId, destinationProjectDbId: _orderTransaction.ProjectDbId, isMultiQuote: true), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);
                        menuItem.SubmenuItems.Add(subMenuItem);
                    }

                    //submenu item to copy to existing multiquote
                    var otherMultiQuotes = projectManager.Get(_orderTransaction.ProjectId, _orderTransaction.ProjectDbId).OrderTransactions.Where(e => e.IsMultiQuote);
                    // The project is loaded once, and only its transactions flagged IsMultiQuote
                    // are checked for existing multi-quote targets.
                    foreach (var otherMultiQuote in otherMultiQuotes)
                    {
                        // DatabaseId.Value throws InvalidOperationException when the id is null,
                        // so every multi-quote transaction here must have a database id.
                        var tempMultiQuote = multiQuoteManager.GetMultiQuoteByTransactionId(otherMultiQuote.DatabaseId.Value);
                        // A transaction with no multi-quote record is skipped, and the Any check
                        // drops multi-quotes that already have an item.
                        if (tempMultiQuote != null && !addedMultiQuotes.Any(mq => mq == tempMultiQuote.MultiQuoteId))
                        {
                            // tempMultiQuote is declared inside the loop, so each lambda captures
                            // its own multi-quote. Its description fills the label format and its
                            // MultiQuoteId selects the copy target.
                            ContextMenuViewModel subMenuItem = new ContextMenuViewModel(string.Format(Resource.ProjectTree_OTNode_CopyToExistingMultiQuote, tempMultiQuote.MultiQuoteDescription), new DelegateCommand(() => _saveAsService.CopyTransaction(_orderTransaction, destinationProjectId: _orderTransaction.ProjectId, destinationProjectDbId: _orderTransaction.ProjectDbId, isMultiQuote: true, multiQuoteId: tempMultiQuote.MultiQuoteId), () => _saveAsService.CanCopy(_orderTransaction)), copyToView);
                            menuItem.SubmenuItems.Add(subMenuItem);
                            addedMultiQuotes.Add(tempMultiQuote.MultiQuoteId);
                        }
                    }
                }
                // The item is added only after all of its children have been attached.
                SubmenuItems.Add(menuItem);
            }            
        }
    }
}
