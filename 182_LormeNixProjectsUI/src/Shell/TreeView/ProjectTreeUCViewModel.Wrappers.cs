using System.Windows.Controls;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Projects.UI.Services;
using Unity;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// The audit wrappers a context menu command of a tree node works with: before the command
    /// runs, the service it calls is handed the wrapper of the node's kind, so the audit records
    /// the operation against that kind of entity.
    /// </summary>
    public partial class ProjectTreeUCViewModel
    {
        /// <summary>
        /// The shell's container, from which the services the commands call are read.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        /// <summary>
        /// The remote user service (check in and out, the structure outputs) audits the structure
        /// operation through a structure wrapper.
        /// </summary>
        public void SetRemoteUserServiceWrapper(ContextMenu contextMenu, TreeViewModel treeViewModel, string operation)
        {
            Container.Resolve<RemoteUserService>().AuditRemoteUserServiceWrapper = new StructureWrapper();
        }

        /// <summary>
        /// The copy (save as) of the node's project, transaction or structure is audited through
        /// the wrapper of its kind.
        /// </summary>
        public void SetSaveAsServiceWrapper(ContextMenu contextMenu, TreeViewModel treeViewModel)
        {
            Container.Resolve<IJobCreatorService>().AuditCopyOperationWrapper = CreateWrapper(GetNode(contextMenu, treeViewModel)) as CopyOperationWrapper;
        }

        /// <summary>
        /// The delete of the node's entity is audited through the wrapper of its kind.
        /// </summary>
        public void SetDeleteOperationWrapper(ContextMenu contextMenu, TreeViewModel treeViewModel)
        {
            Container.Resolve<IProjectTreeDeleteService>().AuditDeleteOperationWrapper = CreateWrapper(GetNode(contextMenu, treeViewModel));
        }

        private static TreeViewModel GetNode(ContextMenu contextMenu, TreeViewModel treeViewModel)
        {
            return treeViewModel ?? contextMenu?.DataContext as TreeViewModel;
        }

        private static GenericOperationWrapper CreateWrapper(TreeViewModel node)
        {
            switch (node?.GetModel())
            {
                case Project _:
                    return new ProjectWrapper();
                case OrderTransaction _:
                    return new OrderTransactionWrapper();
                case Structure _:
                    return new StructureWrapper();
                case Item _:
                    return new ItemWrapper();
                case Group group:
                    switch (group.GroupType)
                    {
                        case GroupType.ProjectProductionGroup:
                        case GroupType.StructureProductionGroup:
                            return new ProductionGroupWrapper();
                        case GroupType.ProjectDeliveryGroup:
                        case GroupType.StructureDeliveryGroup:
                            return new DeliveryGroupWrapper();
                        case GroupType.InvoiceGroup:
                            return new InvoiceGroupWrapper();
                        case GroupType.SupplierGroup:
                            return new SupplierGroupWrapper();
                        case GroupType.BandingPack:
                            return new BandingPackWrapper();
                        default:
                            return new GroupWrapper();
                    }
                default:
                    return new GenericOperationWrapper();
            }
        }
    }
}
