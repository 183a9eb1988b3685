/*
 * Builds the "copy to new order transaction" submenu for a structure. It iterates
 * StructureCopyToNewOTView and creates one entry per handled value. Each entry calls a different
 * SaveAsService copy method: the project of the structure's current transaction, a project the
 * service chooses, or a new project. Every entry is enabled through the same CanCopy check on the
 * structure.
 */
using System;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using Prism.Commands;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Management.Common.UI;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;


namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    /// <summary>
    /// Context menu view model for copying a structure to a new order transaction
    /// </summary>
    public class StructureCopyToNewOTContextMenuViewModel : ContextMenuViewModel
    {
        private SaveAsService _saveAsService;
        private Structure _structure;

        /// <summary>
        /// The constructor for the copy to new order transaction context menu view model
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="controller"></param>
        /// <param name="saveAsService"></param>
        /// <param name="shellId"></param>
        /// <param name="structure"></param>
        public StructureCopyToNewOTContextMenuViewModel(String displayName,
            IProjectsController controller,
            SaveAsService saveAsService,
            Guid shellId,
            Structure structure) : base(displayName)
        {

            _saveAsService = saveAsService;
            _structure = structure;

            // Cache of loaded order transactions, used to find the project the structure currently
            // belongs to.
            var orderTransactionCache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();

            // Entries follow the enum's declaration order.
            foreach (StructureCopyToNewOTView copyToValue in Enum.GetValues(typeof(StructureCopyToNewOTView)))
            {
                ContextMenuViewModel copyToModel = null;
                switch (copyToValue)
                {
                    case StructureCopyToNewOTView.SameProject:
                        // The transaction is looked up once when the menu is built, so the command
                        // uses the project ids from that moment.
                        OrderTransaction parentOT = orderTransactionCache.GetValue(structure.TransactionsId);
                        copyToModel = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToCurrent, new DelegateCommand(()=>_saveAsService.CopyStructureToNewTransaction(_structure, parentOT.ProjectId, parentOT.ProjectDbId), 
                            ()=>_saveAsService.CanCopy(_structure)), copyToValue);
                        break;
                    case StructureCopyToNewOTView.ExistingProject:
                        // No target ids are passed; the service decides which existing project
                        // receives the new transaction.
                        copyToModel = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToExisting, 
                            new DelegateCommand(
                                ()=>_saveAsService.CopyStructureToNewTransactionToExistingProject(_structure),
                                ()=>_saveAsService.CanCopy(_structure)
                                ), copyToValue);
                        break;
                    case StructureCopyToNewOTView.NewProject:
                        // Passing only the structure sends the copy to a new transaction in a new
                        // project.
                        copyToModel = new ContextMenuViewModel(Resource.ProjectTree_OTNode_CopyToNew,
                            new DelegateCommand(() =>_saveAsService.CopyStructureToNewTransaction(_structure),
                                () => _saveAsService.CanCopy(_structure)), copyToValue);
                        break;
                    default:
                        break;
                }
                SubmenuItems.Add(copyToModel);
            }
        }
    }
}
