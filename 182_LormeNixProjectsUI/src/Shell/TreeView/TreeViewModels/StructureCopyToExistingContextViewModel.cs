/*
 * Builds the "copy to existing transaction" submenu for a structure, and rebuilds it each time the
 * submenu is read. Its first entry is a fixed search item that copies via the service without a
 * target. The remaining entries are made from every order transaction node currently in the trees
 * of every open projects shell, except those under History. Each of those entries copies into its
 * transaction's Id and DatabaseId.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using Prism.Commands;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// The context menu view model used for coping a structure to an existing transaction
    /// </summary>
    public class StructureCopyToExistingContextViewModel : ContextMenuViewModel
    {
        private readonly SaveAsService _saveAsService;
        private readonly Structure _structure;
        /// <summary>
        /// Built once in the constructor and reused across refreshes as the first submenu entry.
        /// </summary>
        private readonly ContextMenuViewModel _searchItem;
        /// <summary>
        /// Bound collection that is cleared and refilled in place instead of replaced, so the same
        /// instance is returned on every read.
        /// </summary>
        private readonly ObservableCollection<ContextMenuViewModel> menuItems= new ObservableCollection<ContextMenuViewModel>();

        /// <summary>
        /// The constructor for the context view model used on a structure to copy a structure to an existing transaction
        /// </summary>
        /// <param name="structure"></param>
        /// <param name="saveAsService"></param>
        public StructureCopyToExistingContextViewModel(Structure structure, SaveAsService saveAsService) : base(Resource.ProjectTree_StructureNode_CopyToExisting)
        {
            _structure = structure;
            _saveAsService = saveAsService;

            _searchItem = new ContextMenuViewModel(
                Resource.ProjectTree_StructureNode_CopyToSearch,
                new DelegateCommand(() => { _saveAsService.CopyStructureToExistingTransaction(_structure); }, () => _saveAsService.CanCopy(_structure)),
                StructureCopyToView.ExistingOrderTransaction
                );
        }

        /// <summary>
        /// The submenu items to show in the sub menu
        /// </summary>
        public override ObservableCollection<ContextMenuViewModel> SubmenuItems 
        {
            // Each read rebuilds the list, so the submenu reflects transactions opened or closed
            // since it was last shown.
            get
            {
                RefreshContextMenus();
                return menuItems;
            }
        }


        private void RefreshContextMenus()
        {
            // Index 0 is always _searchItem, which must survive the refresh, so only the
            // per-transaction entries from the previous call are disposed.
            foreach (ContextMenuViewModel child in menuItems.Skip(1))
            {
                child.Dispose();
            }
            menuItems.Clear();
            menuItems.Add(_searchItem);
            // Searches depth-first through every open ProjectsShell window, not just the current
            // one, so transactions from other shells are offered too.
            var orderTransactions = System.Windows.Application.Current.Windows.OfType<ProjectsShell>().SelectMany(x =>
                ((ProjectsController)x.ViewModel.Controller).GetProjectTreeModels().TraverseDepthFirst(y => y.Children).OfType<OrderTransactionViewModel>()
            );
            foreach (var treeViewModel in orderTransactions)
            {
                if (!(treeViewModel.Parent is HistoryViewModel))
                {
                    var contextMenu = treeViewModel.ContextMenuItems.OfType<OrderTransactionViewContextMenuViewModel>().FirstOrDefault();
                    // A missing view menu gives null, which compares unequal and falls back to the
                    // Reference label.
                    bool isCategoryView = contextMenu?.SelectedView == OrderTransactionViewSetting.CategoryView;

                    // Each foreach iteration has its own treeViewModel variable, so every command
                    // targets its own transaction.
                    ContextMenuViewModel transactionModel = new ContextMenuViewModel(isCategoryView ? treeViewModel.CategorySetting : treeViewModel.Reference,
                        new DelegateCommand(() => { _saveAsService.CopyStructureToExistingTransaction(_structure, treeViewModel.OrderTransaction.Id, treeViewModel.OrderTransaction.DatabaseId.Value); },
                        () => _saveAsService.CanCopy(_structure)),
                        StructureCopyToView.ExistingOrderTransaction);
                        menuItems.Add(transactionModel);
                }
            }
        }
    }
}
