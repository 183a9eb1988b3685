using System;
using System.Linq;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Base for structure services: decides whether the current selection in the controller
    /// resolves to an editable structure and item container.
    /// </summary>
    public abstract class StructureServiceBase : MinimalAuditStructureService
    {
        protected readonly IProjectsController _controller;
        protected StructureWrapper _auditStructureWrapper;
        protected readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly ISecurityAPI _securityAPI;
        
        protected StructureServiceBase(IFilepathService filepathService, IProjectsController controller, IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, ISecurityAPI securityAPI)
            : base(filepathService, securityAPI)
        {
            _controller = controller;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _securityAPI = securityAPI;
        }

        /// <summary>
        /// Determines whether an ItemContainer can be added.
        /// </summary>
        /// <returns><c>true</c> if [is item container set] [the specified controller]; otherwise, <c>false</c>.</returns>
        protected bool CanAddItemToContainer()
        {
            // Resolves the structure and source container separately; both must be present for an
            // add to be allowed.
            Structure structure = GetStructure();
            IItemContainer itemContainer = GetSourceItemContainer();
            
            // Aggregate sets, packages, shopping carts and material groups are excluded even when
            // the structure itself is editable.
            return CanPerformStructureOperation(structure) && itemContainer != null &&
                   !(itemContainer is AggregateSet) &&
                   !(itemContainer is Package) &&
                   !(itemContainer is BOMShoppingCart) &&
                   !(itemContainer is BOMShoppingCartGroup) &&
                   !(itemContainer is BOMMaterialGroup);
        }

        /// <summary>
        /// Determines whether autoGroupButton can be enabled.
        /// </summary>
        /// <returns><c>true</c> if [can enable auto group button] [the specified controller]; otherwise, <c>false</c>.</returns>
        protected bool CanEnableAutoGroupButton()
        {
            Structure structure = GetStructure();
            IItemContainer itemContainer = GetSourceItemContainer();

            // Same rule as adding an item, but an item selection is excluded even when its parent
            // container would accept items.
            return CanAddItemToContainer() && !(_controller.ClonedSelectedEntity is Item);
        }

        /// <summary>
        /// Are the below conditions satisfied.
        /// a. Structure not null;
        /// b. The structure is in a loaded state, not shallow (contains no nested components);
        /// c. The structure is not archived;
        /// d. The structure is not purged;
        /// d. The user has permissions to execute the operation.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <returns></returns>
        protected bool CanPerformStructureOperation(Structure structure, OrderTransaction orderTransaction = null)
        {
            // Falls back to the controller's current transaction when none is passed, so privilege
            // is checked against that transaction.
            OrderTransaction transactionToUse = orderTransaction == null ? _controller.ClonedCurrentOrderTransaction : orderTransaction;

            // Shallow, archived or purged structures are refused, and so is any selection of a
            // group or grouping node, whatever the user's privilege.
            return structure != null && !structure.ShallowLoaded && !structure.IsArchived && !structure.IsPurged &&
                   HasPrivilegeToExecute(transactionToUse) &&
                   !(_controller.CachedSelectedObject is GroupingViewModel) && !(_controller.CachedSelectedObject is Group);
        }

        /// <summary>
        /// Get the audit context info reference for a structure when checking whether a structure can be edited. 
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="structure">The structure.</param>
        /// <returns></returns>
        protected string GetAuditContextInfoReferenceForStructure(OrderTransaction orderTransaction, Structure structure)
        {
            // Empty string rather than null, so callers can use the result directly as a
            // reference.
            if (orderTransaction == null || structure == null)
            {
                return string.Empty;
            }
            // Example: transaction reference "Q100" and structure reference "S2" give "Q100-S2".
            return $@"{orderTransaction.Reference}-{structure.Reference}";
        }

        /// <summary>
        /// Gets the structure.
        /// </summary>
        /// <returns>Structure.</returns>
        protected Structure GetStructure()
        {
            IItemContainer sourceItemContainer = GetSourceItemContainer();

            // A selected structure is returned as is; other containers are resolved to their
            // owning structure by id.
            Structure structureToUse = sourceItemContainer as Structure;
            if (structureToUse != null) return structureToUse;

            Guid? structureGuid = null;

            if (sourceItemContainer != null)
            {
                structureGuid = sourceItemContainer.StructureId;
            }
            else if (_controller.ClonedSelectedEntity is StructureGroup || _controller.ClonedSelectedEntity is BandingPack)
            {
                // Structure groups and banding packs keep the owning structure id in ParentId.
                structureGuid = ((Group)_controller.ClonedSelectedEntity).ParentId;
            }
            else if (_controller.CachedSelectedObject is GroupingViewModel)
            {
                var groupingViewModel = (GroupingViewModel)_controller.CachedSelectedObject;

                // Only structure, frame fee and labor-and-material groupings map to a structure;
                // other group types yield null.
                if (groupingViewModel.GroupType == GroupType.Structure || groupingViewModel.GroupType == GroupType.FrameFees || groupingViewModel.GroupType == GroupType.LaborAndMaterial)
                {
                    var structure = groupingViewModel.GetParentModel() as Structure;
                    if (structure != null)
                    {
                        structureGuid = structure.Id;
                    }
                }
            }

            if (structureGuid == null) return null;

            // The lookup runs against the current transaction's structures, which are assumed
            // non-null once an id was found.
            return StructureBC.GetStructure(_controller.ClonedCurrentOrderTransaction.Structures, structureGuid.Value);
        }

        /// <summary>
        /// Gets the source item container.
        /// </summary>
        /// <returns></returns>
        protected IItemContainer GetSourceItemContainer()
        {
            IItemContainer itemContainer = null;

            if (_controller.ClonedSelectedEntity is Structure ||
                _controller.ClonedSelectedEntity is Set)
            {
                itemContainer = (IItemContainer)_controller.ClonedSelectedEntity;
            }
            else if (_controller.ClonedSelectedEntity is Item)
            {
                var item = _controller.ClonedSelectedEntity as Item;
                if (item != null)
                {
                    BaseEntity itemContainerEntity;
                    // Transaction services use their own manager to find the parent; plain items
                    // use the item manager.
                    var transactionService = item as TransactionService;
                    if (transactionService != null)
                    {
                        itemContainerEntity = ManagerBCMapper.Instance
                                                             .GetManagerBC<TransactionServiceManagerBC, TransactionService>()
                                                             .GetParentOfService(transactionService);
                    }
                    else
                    {
                        itemContainerEntity = ItemManagerBC.GetParentByItem(item);
                    }

                    if (itemContainerEntity != null)
                    {
                        // The cloned counterpart of the parent is returned so callers work on the
                        // same clones as the selection.
                        itemContainer = (IItemContainer)_controller.GetClonedEntity(itemContainerEntity);
                    }
                }
            }
            else if (!(_controller.CachedSelectedObject is HistoryViewModel))
            {
                OrderTransaction orderTransaction = GetOrderTransaction();

                // Try to select something like a structure when there is no other apparent choice.
                // First: Select a structure when there is only one structure on the order.
                // Second Select a structure if there is at least one structure and all others are restricted / protected. e.g. CQR mapping.
                if (orderTransaction != null)
                {
                    // With more than one unrestricted structure there is no single obvious choice,
                    // so null is returned.
                    if (orderTransaction.Structures.Count() == 1)
                    {
                        itemContainer = orderTransaction.Structures.Single();
                    }
                    else if (orderTransaction.Structures.Count(str => !str.IsRestricted) == 1)
                    {
                        itemContainer = orderTransaction.Structures.Single(str => !str.IsRestricted);
                    }
                }
            }
            return itemContainer;
        }

        /// <summary>
	    /// Retrieve whether the current user has permissions to add and edit items
	    /// </summary>
	    /// <param name="transaction"></param>
	    /// <returns></returns>
	    protected bool HasPrivilegeToExecute(OrderTransaction transaction)
        {
            if (transaction != null)
            {
                // For Shallow loaded order transaction, no all the nodes are available for retrieving the privilege.
                // So, no need to again reload it. As it happens with Quote Canvas.
                if(transaction.ShallowLoaded)
                {
                    // A shallow-loaded transaction never grants edit rights, even to users who
                    // would have them when fully loaded.
                    return false;
                }

                var organization = _businessOrganizationConfigurationService.GetFacility(transaction);
                if (organization != null)
                {
                    var userPrivilege = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.ManageItems,
                                                                  organization.Id);
                    // Edit is a flag inside the privilege value, so other bits set alongside it do
                    // not matter.
                    if ((userPrivilege & Privilege.Update) == Privilege.Update)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected OrderTransaction GetOrderTransaction()
        {
            OrderTransaction transaction = _controller.ClonedCurrentOrderTransaction;

            // Without a current transaction, a selected project supplies one only when it has
            // exactly one transaction.
            if (transaction == null && _controller.ClonedSelectedEntity is Project)
            {
                var project = _controller.ClonedSelectedEntity as Project;
                if (project != null && project.OrderTransactions.Count == 1)
                {
                    transaction = project.OrderTransactions.Single();
                }
            }

            return transaction;
        }

        /// <summary>
        /// Get the audit context info reference for a structure. 
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="structureDatabaseId">The structure database Id.</param>
        /// <returns></returns>
        public static string GetAuditContextInfoReferenceForStructure(OrderTransaction orderTransaction, long? structureDatabaseId)
        {
            if (orderTransaction == null || structureDatabaseId == null)
            {
                return string.Empty;
            }

            // First throws if no structure on the transaction has this database id.
            var structureReference = orderTransaction.Structures.First(st => st.DatabaseId == structureDatabaseId);
            return $@"{structureReference.AuditDescription}";
        }
    }
}
