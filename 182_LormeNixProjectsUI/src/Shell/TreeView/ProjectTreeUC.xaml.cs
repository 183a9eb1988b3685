/*
 * Code-behind for the project tree. When a node's context menu opens, it stores that menu and the
 * node's view model, enables or disables the menu items based on restriction and busy state, and
 * then makes the item commands re-query whether they can run. When a menu item is clicked, it
 * sorts the item's command parameter into one of three actions and passes the stored menu and node
 * to the matching wrapper on the injected view model. Both stored fields are written only by the
 * opening handler and read by the click handler, so a click relies on a menu having been opened
 * first.
 */
namespace LormeNix.Projects.UI.Shell.TreeView
{
    using LormeNix.Common.UI.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Unity;
    using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;

    /// <summary>
    /// Interaction logic for ProjectTreeUC.xaml
    /// </summary>
    public partial class ProjectTreeUC
    {
        /// <summary>
        /// Menu and node captured on opening, so the click handler can pass them on.
        /// </summary>
        private ContextMenu _contextMenu;
        private TreeViewModel _treeViewModel;

        public ProjectTreeUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity property injection; the injected view model becomes the DataContext that the XAML
        /// bindings use.
        /// </summary>
        [Dependency]
        public ProjectTreeUCViewModel ViewModel
        {
            get { return DataContext as ProjectTreeUCViewModel; }
            set { DataContext = value; }
        }

        private void StackPanel_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var fe = sender as FrameworkElement;
            _contextMenu = fe.ContextMenu;
            if (sender != null)
            {
                _treeViewModel = fe.DataContext as TreeViewModel;
                if (_treeViewModel != null)
                {
                    var structure = _treeViewModel as StructureViewModel;
                    if (structure != null)
                    {
                        RefreshStructureViewModelContextMenu(_treeViewModel.ContextMenuItems, structure.Structure.IsRestricted);
                    }
                    var ot = _treeViewModel as OrderTransactionViewModel;
                    if (ot != null)
                    {
                        // An order transaction is treated as restricted if any of its direct
                        // StructureViewModel children is restricted; deeper descendants are not
                        // checked.
                        var hasRestrictedStructure = ot.Children.Where(child => child is StructureViewModel).Any(svm => ((StructureViewModel)svm).Structure.IsRestricted);
                        RefreshOTViewModelContextMenu(_treeViewModel.ContextMenuItems, hasRestrictedStructure);
                    }
                    // Runs after the IsEnabled updates so every command, including those in
                    // submenus, re-evaluates CanExecute for the node just opened.
                    RefreshContextMenuItems(_treeViewModel.ContextMenuItems);
                }
            }
        }

        private static void RefreshContextMenuItems(IEnumerable<ContextMenuViewModel> contextMenuItems)
        {
            foreach (var subItem in contextMenuItems)
            {
                var command = subItem.Command as Prism.Commands.DelegateCommandBase;
                if (command != null)
                {
                    command.RaiseCanExecuteChanged();
                }
                // Recurses depth-first through each submenu, so nested commands are refreshed too.
                RefreshContextMenuItems(subItem.SubmenuItems);
            }
        }

        private static void RefreshStructureViewModelContextMenu(IEnumerable<ContextMenuViewModel> contextMenuItems, bool isRestrictedStructure)
        {
            var structureOutput =
                contextMenuItems.SingleOrDefault(vm => vm is StructureOutputContextMenuViewModel) as StructureOutputContextMenuViewModel;
            // With no output item present, items default to enabled. If the output item has IsBusy
            // true, this becomes false and the other items are disabled.
            var canAllowOutputOptionItems = structureOutput != null ? !structureOutput.IsBusy : true;
            foreach (var subItem in contextMenuItems)
            {
                // Copy-to items are skipped, so they keep their current state even on restricted
                // structures.
                if (!(subItem is StructureCopyToContextMenuViewModel))
                {
                    // A restricted structure disables every item it touches; otherwise they follow
                    // the busy state of the output item.
                    subItem.IsEnabled = isRestrictedStructure ? false : canAllowOutputOptionItems;
                }
            }
        }

        private static void RefreshOTViewModelContextMenu(IEnumerable<ContextMenuViewModel> contextMenuItems, bool hasAnyRestrictedStructure)
        {
            foreach (var subItem in contextMenuItems)
            {
                // The view and copy-to items stay untouched; all others are disabled when any
                // child structure is restricted.
                if (!(subItem is OrderTransactionViewContextMenuViewModel) && !(subItem is OrderTransactionCopyToContextMenuViewModel))
                {
                    subItem.IsEnabled = !hasAnyRestrictedStructure;
                }
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (e != null)
            {
                var menuItem = e.OriginalSource as MenuItem;
                if (menuItem != null)
                {
                    var isRemoteUserService = false;
                    var isSaveAsService = false;
                    if (menuItem.CommandParameter != null)
                    {
                        var param = menuItem.CommandParameter.ToString();
                        // A parameter naming a StructureOutputView member selects the remote-user
                        // path. Import and Export parse here but are cleared on the next line, and
                        // because the else branch is then skipped, they reach the final branch.
                        isRemoteUserService = Enum.TryParse(param, out StructureOutputView structureTransferView);
                        if (isRemoteUserService)
                        {
                            isRemoteUserService = structureTransferView != StructureOutputView.Import && structureTransferView != StructureOutputView.Export;
                        }
                        else
                        {
                            // Otherwise the parameter is tried against each copy-to enum in turn,
                            // and the first match counts as save-as.
                            isSaveAsService = Enum.TryParse(param, out ProjectCopyToView projectTransferView);
                            if (!isSaveAsService)
                            {
                                isSaveAsService = Enum.TryParse(param, out OrderTransactionCopyToView orderTransactionTransferView);
                                if (!isSaveAsService)
                                {
                                    isSaveAsService = Enum.TryParse(param, out StructureCopyToView structureCopyToView);
                                }
                            }
                        }
                    }

                    if (isRemoteUserService)
                    {
                        ViewModel.SetRemoteUserServiceWrapper(_contextMenu, _treeViewModel, menuItem.CommandParameter.ToString());
                    }
                    else if (isSaveAsService)
                    {
                        ViewModel.SetSaveAsServiceWrapper(_contextMenu, _treeViewModel);
                    }
                    else
                    {
                        // Reached when the parameter is null or matches none of the enums.
                        ViewModel.SetDeleteOperationWrapper(_contextMenu, _treeViewModel);
                    }

                    // Marks the click handled so it does not bubble further up the element tree.
                    e.Handled = true;
                }
            }
        }
    }
}
