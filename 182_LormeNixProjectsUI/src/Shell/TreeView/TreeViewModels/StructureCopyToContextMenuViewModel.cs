using System;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using Unity;
using Prism.Commands;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// The context menu for copying a structure to a selected order transaction
    /// </summary>
    public class StructureCopyToContextMenuViewModel : ContextMenuViewModel
    {
        private SaveAsService _saveAsService;
        private Structure _structure;

        /// <summary>
        /// The constructor for the copy to context menu
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="controller"></param>
        /// <param name="saveAsService"></param>
        /// <param name="structure"></param>
        /// <param name="parent"></param>
        public StructureCopyToContextMenuViewModel(String displayName,
            IProjectsController controller,
            SaveAsService saveAsService,
            Structure structure,
            TreeViewModel parent) : base(displayName)
        {

            _saveAsService = saveAsService;
            _structure = structure;

            // Submenu entries follow the declared order of StructureCopyToView; a value without a
            // case adds no entry.
            foreach (StructureCopyToView copyToValue in Enum.GetValues(typeof(StructureCopyToView)))
            {
                ContextMenuViewModel copyToModel = null;
                switch (copyToValue)
                {
                    // Copies into the structure's own transaction, identified by its
                    // TransactionsId and TransactionsDbId.
                    case StructureCopyToView.CurrentOrderTransaction:
                        // Because copying cannot be performed if an order transaction has not been properly selected by a user, "copy to current" 
                        // context menu item should not appear on History.
                        if (!(parent is HistoryViewModel))
                        {
                            copyToModel = new ContextMenuViewModel(Resource.ProjectTree_StructureNode_CopyToCurrent,
                                new DelegateCommand(() => { _saveAsService.CopyStructureToExistingTransaction(_structure, _structure.TransactionsId, _structure.TransactionsDbId); },
                                    () => _saveAsService.CanCopy(_structure)),
                                copyToValue);
                        }
                        break;
                    case StructureCopyToView.ExistingOrderTransaction:
                        // This submenu rebuilds its children each time they are read, so the list
                        // of transactions stays current.
                        copyToModel = new StructureCopyToExistingContextViewModel(_structure, _saveAsService);
                        break;
                    case StructureCopyToView.NewOrderTransaction:
                        // The controller's ShellId is passed along with the controller itself.
                        copyToModel = new StructureCopyToNewOTContextMenuViewModel(
                            Resource.ProjectTree_StructureNode_CopyToNewOT,
                            controller,
                            _saveAsService,
                            controller.ShellId,
                            _structure);
                        break;
                    default:
                        break;
                }
                // Skipped entries, such as "copy to current" under History, leave a null that must
                // not reach the menu.
                if (copyToModel != null)
                {
                    SubmenuItems.Add(copyToModel);
                }
            }
        }
    }
}
