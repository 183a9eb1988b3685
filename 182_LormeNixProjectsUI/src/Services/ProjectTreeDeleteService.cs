/*
 * Deletes project-tree entities (projects, order transactions, structures, sets, items and groups)
 * after checking whether the current user may delete them, and cleans up the folders that belonged
 * to them. The public Delete overload checks CanDelete, finds the parent project, and records the
 * audit owner type, facility and reference on the shared audit wrapper. It then calls
 * AuditingDelete for history records and hands off to one private Delete method per entity kind.
 * Each of those confirms with the user unless told not to, locks or edits the in-memory parents,
 * persists the deletion, publishes tree events and shows any errors. The audit manager and audit
 * wrapper properties must be set before Delete runs, and a controller passed in once stays in use
 * for later calls.
 */
using LormeNix.Common.BusinessEntities.BatchManager;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.SoftLocking.Interfaces;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Diagnostics;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BatchManager;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BatchManager;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.Utilities.Enumerations;
using LormeNix.Foundation.Validation;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Controllers;
using LormeNix.ModelApp.Interfaces.EngineeringJobs;
using LormeNix.ProjectManagement.BusinessEntities.Drawings;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Policies;
using LormeNix.Projects.UI.Presenters.BusinessIntegration;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.ViewModels.Shared;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using FusionResource = LormeNix.Fusion.Resources.Resource;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;
using OperationOwnerType = LormeNix.ProjectManagement.BusinessEntities.GenericOwnerType;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Project, order transaction and structure deletions take soft locks on lockable children
    /// first and release them after the persist call. Set, item and group deletions edit the loaded
    /// transaction, structure or project directly and rely on the pricing engine or group manager
    /// to save.
    /// </summary>
    public class ProjectTreeDeleteService : IProjectTreeDeleteService
    {
        /// <summary>
        /// Shows the named delete-warning dialogs for projects, order transactions and structures.
        /// Sets, items and groups use DisplayStandardDeleteConfirmation instead.
        /// </summary>
        private readonly IProjectsDialogService _projectsDialogService;
        /// <summary>
        /// Supplies the history root and shared root paths, and performs the directory deletions
        /// during folder cleanup.
        /// </summary>
        private readonly FilepathService _filepathService;
        private readonly PriceService _priceService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Re-fills structure delivery groups with the individual items freed when an aggregate set
        /// is deleted.
        /// </summary>
        private readonly GroupCreatorUpdater _groupCreatorUpdater;
        /// <summary>
        /// Runs the manual audit that turns the prepared delete operation into a history record.
        /// </summary>
        private readonly IManualAudit _manualAudit;


        /// <summary>
        /// Set only by Delete(IProjectsController) and never cleared. After one controller-driven
        /// call, later calls on this instance keep using that controller's cached project and
        /// pricing engine.
        /// </summary>
        private IProjectsController _controller;
        private AuditManager _auditManager;
        /// <summary>
        /// Delete writes FacilityId and OwnerType onto this object, and AuditingDelete writes
        /// tracking info and the Delete marker. It therefore carries state from one deletion into
        /// the next.
        /// </summary>
        private GenericOperationWrapper _auditDeleteOperationWrapper;

        public ProjectTreeDeleteService(IProjectsDialogService projectsDialogService, PriceService priceService, FilepathService filepathService, IEventAggregator eventAggregator, GroupCreatorUpdater groupCreatorUpdater, IManualAudit manualAudit)
        {
            _projectsDialogService = projectsDialogService;
            _filepathService = filepathService;
            _priceService = priceService;
            _eventAggregator = eventAggregator;
            _groupCreatorUpdater = groupCreatorUpdater;
            _manualAudit = manualAudit;
        }

        public AuditManager AuditManager
        {
            get => _auditManager;
            set => _auditManager = value;
        }

        public GenericOperationWrapper AuditDeleteOperationWrapper
        {
            get => _auditDeleteOperationWrapper;
            set => _auditDeleteOperationWrapper = value;
        }

        /// <summary>
        /// Deletes the controller's cloned selection within its cloned current transaction. On
        /// success it flags OrderTransaction as updated, so the controller reloads the transaction
        /// even when the deleted entity was a set, item or group inside it.
        /// </summary>
        public bool Delete(IProjectsController controller)
        {
            _controller = controller;
            var deleted = Delete(controller.ClonedSelectedEntity, controller.ClonedCurrentOrderTransaction, controller.ShellId);
            if (deleted)
            {
                controller.SignalEntityAsUpdated(typeof(OrderTransaction));
            }
            return deleted;
        }

        /// <summary>
        /// Returns false without doing anything when CanDelete refuses; the permission message is
        /// shown in that case. An entity that passes CanDelete but matches none of the branches
        /// below throws ArgumentException. A null result from AuditingDelete means the audit
        /// failed, and the branch then skips the deletion.
        /// </summary>
        public bool Delete(BaseEntity entityToDelete, OrderTransaction orderTransaction, Guid shellId, bool suppressWarningMessage = false)
        {
            bool deleted = false;
            if (CanDelete(entityToDelete, orderTransaction, shellId, true))
            {
                // The parent project is resolved in priority order. A project is its own parent;
                // otherwise the controller's cached project is used, then the owner of the given
                // transaction, then the owner of a transaction being deleted, then the parent of a
                // project group. It can stay null, and later branches that read its Facility or
                // Reference need it set.
                Project parentProject = null;
                ProjectManagerBC pmbc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
                
                if (entityToDelete is Project p)
                {
                    parentProject = p;
                }
                else if (_controller != null)
                {
                    parentProject = _controller.CachedCurrentProject;
                }
                else if (orderTransaction != null)
                {
                    parentProject = pmbc.GetProjectByOrderTransaction(orderTransaction);
                }
                else if (entityToDelete is OrderTransaction transaction)
                {
                    parentProject = pmbc.GetProjectByOrderTransaction(transaction);
                }
                else if (entityToDelete is ProjectGroup projectGroup)
                {
                    parentProject = pmbc.Get(projectGroup.ParentId, projectGroup.ParentDbId);
                }

                if (parentProject != null)
                {
                    // The facility is recorded only when a parent project was found; otherwise the
                    // wrapper keeps the FacilityId from the previous deletion.
                    _auditDeleteOperationWrapper.FacilityId = parentProject.FacilityId;
                }

                // Starts empty so that a deletion without auditing still passes an empty history
                // collection, never null, to the delete methods.
                var deleteHistoryRecords = Enumerable.Empty<HistoryRecord>();
                long? databaseId = null;
                string dbRef = string.Empty;
                Guid? parentGuid = null;

                if (entityToDelete is Project)
                {
                    // A project is audited with database id 0 and the facility name as its
                    // reference, since it has no parent database row to point at.
                    databaseId = 0;
                    _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Project;
                    dbRef = parentProject.Facility.Name;

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    if (deleteHistoryRecords != null)
                    {
                        deleted = DeleteProject(parentProject, shellId, suppressWarningMessage, deleteHistoryRecords);
                    }
                }
                else if (entityToDelete is OrderTransaction transaction)
                {
                    parentGuid = transaction.ProjectId;
                    databaseId = transaction.ProjectDbId;
                    _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.OrderTransaction;
                    // Order transactions are audited under the parent project's reference and
                    // database id.
                    dbRef = parentProject.Reference;

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    if (deleteHistoryRecords != null)
                    {
                        var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

                        // Each versioned copy of the transaction is fully loaded before
                        // DeleteOrderTransaction reads their lockable children and structures and
                        // GetRemovingFolders collects their folders.
                        var versionedTransactions = otmbc.GetVersionedTransactions(transaction).ToList();
                        if(versionedTransactions != null && versionedTransactions.Any())
                        {
                            versionedTransactions.ForEach(ot => otmbc.RealizeShallowLoadedOrderTransaction(ot));
                        }
                        

                        deleted = DeleteOrderTransaction(transaction, shellId, suppressWarningMessage, deleteHistoryRecords);        
                    }
                    
                }
                else if (entityToDelete is Structure structure)
                {
                    parentGuid = structure.ParentId;
                    databaseId = structure.TransactionsDbId;
                    _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Structure;
                    // Structures are audited against the containing transaction's reference, so
                    // orderTransaction must be non-null here.
                    dbRef = orderTransaction.Reference;

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    if (deleteHistoryRecords != null)
                    {
                        deleted = DeleteStructure((Structure)entityToDelete, orderTransaction, shellId, suppressWarningMessage, deleteHistoryRecords);
                    }
                }
                else if (entityToDelete is Set setToDelete)
                {
                    databaseId = setToDelete.StructureDbId;
                    _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Set;
                    dbRef = StructureServiceBase.GetAuditContextInfoReferenceForStructure(orderTransaction, databaseId);

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    // The set confirmation is shown here rather than in DeleteSet. DeleteSet
                    // recurses into subsets, and a prompt there would appear once per subset.
                    if (deleteHistoryRecords != null && (suppressWarningMessage || DisplayStandardDeleteConfirmation(setToDelete) == MessageBoxEx.ResultValue.Yes))
                    {
                        var setBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Set).Name) as SetBC;
                        // First throws if the set's structure is not among the transaction's
                        // structures.
                        var structureParent = orderTransaction.Structures.First(st => st.Id == setToDelete.StructureId);
                        deleted = DeleteSet(setToDelete, structureParent, orderTransaction, shellId, deleteHistoryRecords, setBC);
                    }
                }
                else if (entityToDelete is Item itemToDelete)
                {
                    databaseId = itemToDelete.StructureDbId;
                    // Items share the Set owner type and are audited against their structure's
                    // reference, exactly like sets.
                    _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Set;
                    dbRef = StructureServiceBase.GetAuditContextInfoReferenceForStructure(orderTransaction, databaseId);

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    if (deleteHistoryRecords != null)
                    {
                        deleted = DeleteItem(itemToDelete, orderTransaction, shellId, suppressWarningMessage, deleteHistoryRecords);
                    }
                }
                else if (entityToDelete is Group group)
                {

                    // Defaults to the group's parent database id; only the structure delivery
                    // group case below may replace it.
                    databaseId = group.ParentDbId;

                    // Picks the audit level from the group type. Recharging and non-product groups
                    // go against the transaction, structure-level groups against their structure,
                    // and project-level groups against the project. Any other group type keeps the
                    // OwnerType already on the wrapper and an empty reference.
                    switch (group.GroupType)
                    {
                        case GroupType.RechargingGroup:
                        case GroupType.NonProductGroup:
                            _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Structure;
                            dbRef = orderTransaction.Reference;
                            break;

                        case GroupType.StructureGroup:
                        case GroupType.BandingPack:
                            parentGuid = group.ParentId;

                            _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Set;
                            dbRef = StructureServiceBase.GetAuditContextInfoReferenceForStructure(orderTransaction, databaseId);
                            break;

                        case GroupType.StructureDeliveryGroup:

                            _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.Set;
                            var parentGroupCache = entityToDelete as StructureDeliveryGroup;
                            // A nested delivery group is audited against its container delivery
                            // group's parent. If the container is not in the cache, databaseId
                            // stays the group's own ParentDbId.
                            var projectDevGroup = EntityCacheFactory.Instance.GetCache<StructureDeliveryGroup>().GetValue(parentGroupCache.GroupContainerId);

                            if (projectDevGroup != null)
                            {
                                databaseId = projectDevGroup.ParentDbId;
                            }
                            dbRef = StructureServiceBase.GetAuditContextInfoReferenceForStructure(orderTransaction, databaseId);
                            break;

                        case GroupType.ProjectDeliveryGroup:
                        case GroupType.ProjectProductionGroup:
                            var projectGroup = entityToDelete as ProjectGroup;
                            _auditDeleteOperationWrapper.OwnerType = (byte)OperationOwnerType.OrderTransaction;
                            dbRef = parentProject.Reference;
                            break;

                    }

                    deleteHistoryRecords = AuditingDelete(entityToDelete, databaseId, dbRef);
                    if (deleteHistoryRecords != null)
                    {
                        deleted = DeleteGroup((Group)entityToDelete, orderTransaction, shellId, suppressWarningMessage, deleteHistoryRecords);
                    }
                }
                else
                {
                    throw new ArgumentException();
                }


                // Only order transaction, structure, structure group and banding pack deletions
                // set parentGuid. The refresh alert is then published whether the user confirmed,
                // cancelled or the delete failed.
                if (parentGuid.HasValue)
                {
                    _eventAggregator.GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>().Publish(new RefreshEntitiesNotIncludedInProductionGroupsAlertEventArgs(parentGuid.Value));
                }


            }
            return deleted;
        }

        /// <summary>
        /// Returns null only when the audit call reports failure. Returns a one-element list when
        /// it produced a record, and an empty sequence when auditing is not configured, no owner
        /// type is set, or no record came back.
        /// </summary>
        public IEnumerable<HistoryRecord> AuditingDelete(BaseEntity entityToDelete, long? databaseId, string reference)
        {
            if (_auditManager != null && _auditDeleteOperationWrapper != null)
            {
                if (_auditDeleteOperationWrapper.OwnerType != null)
                {
                    _auditDeleteOperationWrapper.SetAuditTrackingInfo(entityToDelete, databaseId, reference, null);
                    // The Delete marker is set only for the duration of the audit call and reset
                    // right after, so it does not leak into the next audit that uses the same
                    // wrapper.
                    _auditDeleteOperationWrapper.Delete = Resource.Project_DeletePropertyName;

                    var auditResult = _manualAudit.PerformManualAuditResult(_auditManager, true);
                    _auditDeleteOperationWrapper.Delete = null;

                    if (!auditResult.IsSuccess) 
                    {
                        return null;
                    }

                    if (auditResult.Record != null)
                    {
                        var deleteHistoryRecords = new List<HistoryRecord>() { auditResult.Record };
                        // The record is handed to the caller explicitly, and the manager's pending
                        // records are cleared so the same record is not written a second time.
                        _auditManager.ClearHistoryRecords();
                        return deleteHistoryRecords;
                    }
                }
            }

            return Enumerable.Empty<HistoryRecord>();
        }

        /// <summary>
        /// Runs the same check as the full overload but never shows the permission message, which
        /// suits enabling or disabling a delete command.
        /// </summary>
        public bool CanDelete(IProjectsController controller)
        {
            return CanDelete(controller.ClonedSelectedEntity, controller.ClonedCurrentOrderTransaction, controller.ShellId);
        }

        /// <summary>
        /// Returns true only when every gate passes. Nothing archived or purged may be involved,
        /// and no checkout lock may sit on an order transaction or structure. The entity must not
        /// be a package, package item, BOM group or BOM item. The security check must allow it, and
        /// an auto-populating structure's last delivery group is refused. Any gate that fails
        /// leaves the result at false.
        /// </summary>
        public bool CanDelete(BaseEntity entityToDelete, OrderTransaction orderTransaction, Guid shellId, bool outputPermissionErrorMessage = false)
        {
            bool deleteSecure = false;
            bool deleteLock = false;
            EntityLock entityLock = null;
            // A project is blocked if even one of its transactions is archived or purged; for
            // example, three active transactions and one purged one still make the whole project
            // undeletable.
            if (entityToDelete is not Project deleteProject ||
                !deleteProject.OrderTransactions.Any(ot => ot.IsArchived || ot.IsPurged))
            {
                if (entityToDelete is not OrderTransaction deleteOrderTransaction ||
                    (!deleteOrderTransaction.IsArchived && !deleteOrderTransaction.IsPurged))
                {
                    if (entityToDelete is not Structure deleteStructure ||
                        (!deleteStructure.IsArchived && !deleteStructure.IsPurged))
                    {
                        // A null transaction passes this test, because a null-conditional
                        // comparison with true is false on both sides.
                        if (orderTransaction?.IsArchived != true && orderTransaction?.IsPurged != true)
                        {
                            if (entityToDelete != null)
                            {
                                if (entityToDelete is OrderTransaction || entityToDelete is Structure)
                                {
                                    // The checkout lock is looked up on the containing transaction
                                    // when one is given, and on the entity being deleted only when
                                    // there is none.
                                    if (orderTransaction != null)
                                    {
                                        var lockIds = new List<Guid>() { orderTransaction.Id };
                                        entityLock = LockHelper.GetEntityLock(lockIds);
                                    }
                                    else
                                    {
                                        var lockIds = new List<Guid>() { entityToDelete.Id };
                                        entityLock = LockHelper.GetEntityLock(lockIds);
                                    }
                                    if (entityLock != null && entityLock.IsCheckoutLock)
                                    {
                                        deleteLock = true;
                                    }
                                }
                            }

                            if (entityToDelete != null &&
                                !deleteLock)
                            {
                                if (entityToDelete is not Package &&
                                    (entityToDelete is not Item deleteItem || !deleteItem.IsPackageItem))
                                {
                                    if (entityToDelete is not BOMShoppingCartGroup && entityToDelete is not BOMMaterialGroup)
                                    {
                                        if (entityToDelete is not Item bomItem || !bomItem.IsBOMItem)
                                        {
                                            // The security check runs only for entities that sit
                                            // under a transaction (other than a transaction
                                            // multi-quote), or for projects, order transactions
                                            // and project delivery or production groups. For every
                                            // other case deleteSecure stays false.
                                            if ((entityToDelete is not TransactionMultiQuote && orderTransaction != null) ||
                                                entityToDelete is Project || entityToDelete is OrderTransaction ||
                                                entityToDelete is ProjectDeliveryGroup || entityToDelete is ProjectProductionGroup)
                                            {
                                                deleteSecure = SecurityLogicAPI.CanDelete(entityToDelete);
                                                if (!deleteSecure && outputPermissionErrorMessage)
                                                {
                                                    MessageBoxEx.ShowInformationMessage(string.Format(InfrastructureResource.SecurityException_DeleteEntity, entityToDelete.GetType().Name));
                                                }
                                            }
                                        }

                                    }

                                }
                            }

                            // This rule can only turn a permitted delete into a refused one. For
                            // example, a structure with exactly one delivery group in a facility
                            // with AutoPopulateSdg set gives false even after SecurityLogicAPI
                            // allowed it.
                            if (entityToDelete is StructureDeliveryGroup deliveryGroupToDelete)
                            {
                                // The structure is matched by database id against the group's
                                // ParentDbId, so orderTransaction must be given and must hold that
                                // structure.
                                var structure = orderTransaction.Structures.Where(s => s.DatabaseId == deliveryGroupToDelete.ParentDbId).FirstOrDefault();

                                var manufacturingFacility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(structure.ManufacturingFacilityId);

                                if (manufacturingFacility.AutoPopulateSdg && structure.DeliveryGroups.Count() <= 1)
                                {
                                    deleteSecure = false;
                                }
                            }

                        }
                    }
                }
            }

            return deleteSecure;
        }

        /// <summary>
        /// Returns false when any gathered transaction already has release transactions built from
        /// it, and true otherwise. A transaction is always checked. A project's transactions are
        /// checked only when the project's category is a tract quote, so a project in another
        /// category always returns true.
        /// </summary>
        public bool CanDeleteTractQuote(BaseEntity entityToDelete)
        {
            var canDelete = true;

            var transactionQuoteIds = new List<OrderTransaction>();
            var isObjectOrderTransaction = false;

            var project = entityToDelete as Project;
            if (project != null)
            {
                transactionQuoteIds.AddRange(project.OrderTransactions);
                isObjectOrderTransaction = project.Category.ApplicationSelectionListItemType ==
                    ApplicationSelectionListItemType.QuoteCategory_Tract;
            }

            var objectOrderTransaction = entityToDelete as OrderTransaction;
            if (objectOrderTransaction != null)
            {
                transactionQuoteIds.Add(objectOrderTransaction);
                isObjectOrderTransaction = true;
            }

            if (isObjectOrderTransaction && transactionQuoteIds.Any())
            {
                var orderTransactionManagerBc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                // Every gathered transaction must have a database id, because DatabaseId.Value is
                // read for each one.
                var releaseReferences = orderTransactionManagerBc.GetReleaseTransactionInfoByQuoteIds(transactionQuoteIds.Select(x => x.DatabaseId.Value));
                if (releaseReferences.Any())
                {
                    canDelete = false;
                }
            }

            return canDelete;
        }


        /// <summary>
        /// Removes an item without confirmation, auditing or a CanDelete check, passing an empty
        /// history list to the pricing update. The ancillary-item question in DeleteItem can still
        /// appear.
        /// </summary>
        public bool DeleteAutoAddedItem(Item item, OrderTransaction orderTransaction, Guid shellId)
        {
            return DeleteItem(item, orderTransaction, shellId, true, new List<HistoryRecord>());
        }

        /// <summary>
        /// If the child locks cannot be taken, nothing is deleted and the preset "cannot be
        /// deleted" error is displayed. Locks are released whether the delete succeeded or not, and
        /// folders are removed only after a successful delete.
        /// </summary>
        private bool DeleteProject(Project project, Guid shellId, bool suppressWarningMessage, IEnumerable<HistoryRecord> historyRecords)
        {
            bool deleted = false;
            if (suppressWarningMessage || _projectsDialogService.ShowDeleteWarningDialog(Resource.Project_TypeName, project.Reference) == MessageBoxEx.ResultValue.Yes)
            {
                var resultInfo = PolicyHelper.EntityCannotBeDeletedError();
                var handler = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();

                //Acquire soft lock.
                List<EntityLock> lockedEntities;
                if ((lockedEntities = PolicyHelper.GetLockOnChildren(handler.GetChildIdsThatCanBeLocked(project.DatabaseId.Value), shellId)) != null)
                {
                    // Folder paths are gathered before the delete, because gathering them reads
                    // the project's transactions, their versioned transactions and structure link
                    // statuses through the managers.
                    IEnumerable<string> removingFolders = GetRemovingFolders(project);

                    resultInfo = new CommonService().Delete(project, historyRecords);

                    PolicyHelper.ReleaseLocks(lockedEntities);

                    if (!resultInfo.HasError)
                    {
                        deleted = true;

                        RemoveStructureFolders(removingFolders, project);

                        // Publishing a null selection clears the tree selection that still pointed
                        // at the removed project.
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, null, shellId, null, null, null, typeof(ProjectsModule).FullName));
                    }
                }

                DisplayErrors(resultInfo);
            }

            return deleted;
        }

        /// <summary>
        /// The lock set covers the transaction's lockable children, each versioned transaction's
        /// lockable children and the versioned transactions themselves. The delete proceeds only
        /// when those locks were taken and the transaction is unlocked or locked by the current
        /// user.
        /// </summary>
        private bool DeleteOrderTransaction(OrderTransaction orderTransaction, Guid shellId, bool suppressWarningMessage, IEnumerable<HistoryRecord> historyRecords)
        {
            bool deleted = false;
            if (suppressWarningMessage || _projectsDialogService.ShowDeleteWarningDialog(Resource.OrderTransaction_TypeName, orderTransaction.Reference) == MessageBoxEx.ResultValue.Yes)
            {
                var otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

                var resultInfo = PolicyHelper.EntityCannotBeDeletedError();

                var otApproved = otmbc.GetVersionedTransactions(orderTransaction);

                List<Guid> toBeLocked = otmbc.GetChildIdsThatCanBeLocked(orderTransaction.DatabaseId.Value).ToList();
                toBeLocked.AddRange(otApproved.SelectMany(ot => otmbc.GetChildIdsThatCanBeLocked(ot.DatabaseId.Value)).ToList());
                toBeLocked.AddRange(otApproved.Select(ot => ot.Id).ToList());
                List<EntityLock> lockedEntities = PolicyHelper.GetLockOnChildren(toBeLocked.ToArray(), shellId);

                var currentEntityLock = LockHelper.GetEntityLock(new[] { orderTransaction.Id });

                if (lockedEntities != null && (currentEntityLock == null || !currentEntityLock.IsLocked ||
                   (currentEntityLock.IsLocked && currentEntityLock.IsLockOwnerCurrentUser)))
                {
                    // The cached copy is read before deleting so the code can still tell
                    // afterwards whether the removed transaction was a version of another
                    // transaction.
                    var previousEntity = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(orderTransaction.Id);

                    IEnumerable<string> removingFolders = GetRemovingFolders(orderTransaction, orderTransaction);

                    // Engineering job files for every structure of the transaction are removed
                    // before the database delete runs.
                    ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().DeleteEngineeringJobFiles(orderTransaction.Structures);
                    
                    resultInfo = new CommonService().Delete(orderTransaction, historyRecords);

                    PolicyHelper.ReleaseLocks(lockedEntities);

                    if (!resultInfo.HasError)
                    {
                        deleted = true;

                        // Only a transaction with a parent transaction, meaning a version, raises
                        // VersionChangedEvent, so version lists can drop it.
                        if (previousEntity.ParentTransactionDbId.HasValue)
                        {
                            _eventAggregator.GetEvent<VersionChangedEvent>().Publish(new VersionChangedEventArgs(previousEntity, shellId, ChangedStatus.Delete));
                        }

                        // The project is fetched again by id to resolve the shared root path that
                        // folder deletion is relative to.
                        RemoveStructureFolders(removingFolders, ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId));

                        var structureTreeEvent = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved, typeof(OrderTransaction), null, orderTransaction, orderTransaction.ProjectId, shellId, orderTransaction.ProjectDbId, false);
                        _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(structureTreeEvent);
                    }
                }

                DisplayErrors(resultInfo);
            }
            return deleted;
        }

        /// <summary>
        /// Removes the structure from the in-memory transaction first, then lets the pricing engine
        /// recalculate and persist. If that fails, or clearing links in versioned transactions
        /// fails, the structure is put back into the transaction so the loaded data matches what
        /// was saved.
        /// </summary>
        private bool DeleteStructure(Structure structure, OrderTransaction orderTransaction, Guid shellId, bool suppressWarningMessage, IEnumerable<HistoryRecord> historyRecords)
        {
            var deleted = false;
            if (suppressWarningMessage || _projectsDialogService.ShowDeleteWarningDialog(Resource.Structure_TypeName, structure.Reference) == MessageBoxEx.ResultValue.Yes)
            {
                var resultInfo = PolicyHelper.EntityCannotBeDeletedError();

                var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
                var lockedEntities = PolicyHelper.GetLockOnChildren(structureManagerBC.GetChildIdsThatCanBeLocked(structure.DatabaseId.Value), shellId);
                if (lockedEntities != null)
                {

                    OrderTransactionBC.RemoveStructure(orderTransaction, structure);

                    structureManagerBC.DeleteEngineeringJobFile(structure);

                    var removingFolders = GetRemovingFolders(structure, structure);

                    // Uses the controller's pricing engine when a controller was supplied,
                    // otherwise creates one for this transaction. Sets and items follow the same
                    // rule.
                    resultInfo = (_controller?.PricingEngine ?? PricingEngineFactory.Create(orderTransaction))
                        .UpdateAndRecalculatePriceForDeletedEntities(orderTransaction, new[] { structure }, historyRecords);

                    PolicyHelper.ReleaseLocks(lockedEntities);

                    if (resultInfo.HasError)
                    {
                        OrderTransactionBC.AddStructure(orderTransaction, structure);
                    }
                    else
                    {
                        resultInfo = RemoveDeletedStructureLinksFromVersionedTransactions(orderTransaction, structure);
                        if (resultInfo.HasError)
                        {
                            OrderTransactionBC.AddStructure(orderTransaction, structure);
                        }
                        else
                        {
                            deleted = true;

                            RemoveStructureFolders(removingFolders, EntityCacheFactory.Instance.GetCache<Project>().GetValue(orderTransaction.ProjectId));

                            var structureTreeEvent = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved, typeof(Structure), null, structure, structure.ParentId, shellId, structure.ParentDbId, false);
                            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(structureTreeEvent);

                            // A linked partner structure is told its link status changed, because
                            // it just lost its partner.
                            if (structure.IsLinked)
                            {
                                var linkedStructureId = structure.LinkedStructureId.Value;
                                var linkedEvent = new StructureLinkStatusChangedEventArgs(linkedStructureId);
                                _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(linkedEvent);
                            }
                        }
                    }
                }

                DisplayErrors(resultInfo);
            }

            return deleted;
        }

        /// <summary>
        /// Clears the parent-structure link on every structure in versioned transactions that
        /// points at the deleted structure, saving each changed transaction as an updated clone. It
        /// stops at the first failed update and returns that result. It returns the last successful
        /// result if all succeed, or an empty valid result when no version referenced the
        /// structure.
        /// </summary>
        private ResultInfo RemoveDeletedStructureLinksFromVersionedTransactions(OrderTransaction orderTransaction, Structure structureBeingDeleted)
        {
            ResultInfo? resultInfo = null;
            var commonService = new CommonService();
            var vots = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetVersionedTransactions(orderTransaction);
            foreach (var vot in vots)
            {
                // For example, with two versions where only the second holds a structure whose
                // ParentStructureDbId equals the deleted structure's DatabaseId, only the second
                // is cloned and updated.
                var vStructures = vot.Structures.Where(s => s.ParentStructureDbId == structureBeingDeleted.DatabaseId);
                if (vStructures.Any())
                {
                    var clone = (OrderTransaction)vot.Clone();
                    foreach(var structure in clone.Structures.Where(s => s.ParentStructureDbId == structureBeingDeleted.DatabaseId))
                    {
                        structure.ParentStructureDbId = null;
                        structure.ParentStructureId = null;
                    }

                    resultInfo = commonService.Update(clone);
                    if (resultInfo.HasError)
                    {
                        break;
                    }                    
                }
            }
            return resultInfo ?? new ResultInfo(Enumerable.Empty<BrokenRule>());
        }

        /// <summary>
        /// Removes group items that reference any of the given item ids from the structure's
        /// delivery and production groups and from the transaction's invoice groups that are not
        /// system managed. Each match list is materialised first so removal does not disturb
        /// enumeration.
        /// </summary>
        private void CleanupAggregateItemsFromGroups(IEnumerable<Guid> itemIds, Structure structure, OrderTransaction orderTransaction)
        {
            var groupsToCleanup = structure.DeliveryGroups.OfType<Group>()
                .Concat(structure.ProductionGroups.OfType<Group>())
                .Concat(orderTransaction.InvoiceGroups.Where(x => !x.IsSystemManaged));
            foreach (var group in groupsToCleanup)
            {
                foreach (var groupItem in group.GroupItems.OfType<GroupItem>().Where(gItem => itemIds.Contains(gItem.ItemId)).ToList())
                {
                    group.GroupItems.Remove(groupItem);
                }
            }
        }

        /// <summary>
        /// Deletes subsets depth first, so each subset is detached, priced and announced in the
        /// tree before its parent. The subsets' own results are ignored. Returns true even when the
        /// pricing update reports errors; those errors are only displayed.
        /// </summary>
        private bool DeleteSet(Set set, Structure structure, OrderTransaction orderTransaction, Guid shellId, IEnumerable<HistoryRecord> historyRecords, SetBC setBC)
        {
            var deleted = false;

            //Setup to delete recursively subsets if any
            foreach (var subSet in set.SubSets.ToList())
            {
                DeleteSet(subSet, structure, orderTransaction, shellId, historyRecords, setBC);
            }

            //Remove from parent.
            var parentSet = SetBC.GetParentFromOTBySetId(orderTransaction, set.Id);

            if (set is AggregateSet parentAggregateSet)
            {
                // The facility's AutoPopulateSdg flag decides whether the released items are put
                // back into delivery groups.
                var isDevGroupAutoPop = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId).Facility.AutoPopulateSdg;

                var childIndividualItems = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetAllAggregatedItemsByStructure(structure, parentAggregateSet).OfType<IndividualItem>().ToList();

                // Individual items aggregated under this set are detached from it, so they survive
                // as standalone items once the set is gone.
                foreach (var aggregateItem in childIndividualItems)
                {
                    aggregateItem.AggregateSetId = null;
                    aggregateItem.AggregateSetDbId = null;
                }

                if (isDevGroupAutoPop)
                {
                    _groupCreatorUpdater.AutoPopulateDeliveryGroup(structure, childIndividualItems, false);
                }

                // Group items for everything the aggregate set held are removed from delivery,
                // production and non-system invoice groups.
                CleanupAggregateItemsFromGroups(parentAggregateSet.GetItems().Select(item => item.Id), structure, orderTransaction);
            }

            // A top-level set with no parent set is not detached here; the pricing update still
            // receives it as deleted. Removing a nested set also prunes components no longer used
            // by any item in the structure.
            if (parentSet != null)
            {
                setBC.RemoveFromParent(set, parentSet);
                ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>()
                    .RemoveUnusedComponents(structure, ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetItems(structure, true));
            }
            
            deleted = true;

            var resultInfo = (_controller?.PricingEngine ?? PricingEngineFactory.Create(orderTransaction)).UpdateAndRecalculatePriceForDeletedEntities(orderTransaction, new[] { set }, historyRecords);

            if (!resultInfo.HasError)
            {
                // The set's ParentDbId must have a value, because .Value is read for the tree
                // event.
                var setTreeEvent = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved, typeof(Set), null, set, set.ParentId, shellId, set.ParentDbId.Value, false);
                _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(setTreeEvent);
            }

            DisplayErrors(resultInfo);
            return deleted;
        }

        /// <summary>
        /// Removes the item from the transaction in memory, then persists through the pricing
        /// engine. Returns true once the user confirmed or confirmation was suppressed, even if
        /// pricing reported errors.
        /// </summary>
        private bool DeleteItem(Item item, OrderTransaction orderTransaction, Guid shellId, bool suppressWarningMessage, IEnumerable<HistoryRecord> historyRecords)
        {
            bool deleted = false;
            if (suppressWarningMessage || DisplayStandardDeleteConfirmation(item) == MessageBoxEx.ResultValue.Yes)
            {
                ProductItemStructuresService.RemoveItem(orderTransaction, item);
                // The ancillary-items question is asked even when suppressWarningMessage is true.
                // Answering no deletes the item but leaves associated item quantities as they
                // were.
                if (ItemManagerBC.HasAncillaryItems(orderTransaction, item))
                {
                    if (MessageBoxEx.ShowWarningMessage(FusionResource.AncillaryItems_DeleteWarning, FusionResource.AncillaryItems_DeleteQuestion, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
                    {
                        ItemManagerBC.AdjustAssociatedItemsQuantity(orderTransaction, item);
                    }
                }

                var resultInfo = (_controller?.PricingEngine ?? PricingEngineFactory.Create(orderTransaction)).UpdateAndRecalculatePriceForDeletedEntities(orderTransaction, new[] { item }, historyRecords);

                if (!resultInfo.HasError)
                {
                    var itemTreeEvent = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved, typeof(Item), null, item, item.ParentId, shellId, item.ParentDbId, false);
                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(itemTreeEvent);
                }

                DisplayErrors(resultInfo);

                deleted = true;
            }

            return deleted;
        }

        /// <summary>
        /// Detaches the group from its container and deletes it through the group manager, which
        /// returns the broken rules. The container is a cloned structure for structure groups, and
        /// the delivery-group parent for structure delivery groups. It is a shallow-cloned project
        /// for project groups and the transaction for recharging and non-product groups.
        /// </summary>
        private bool DeleteGroup(Group group, OrderTransaction orderTransaction, Guid shellId, bool suppressWarningMessage, IEnumerable<HistoryRecord> historyRecords)
        {
            bool deleted = false;
            if (suppressWarningMessage || DisplayStandardDeleteConfirmation(group) == MessageBoxEx.ResultValue.Yes)
            {

                ResultInfo result = ResultInfo.ValidResult;
                IList<BrokenRule> brokenRules = null;
                var gbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                // This type test runs before the GroupType checks, so any StructureGroup subtype
                // takes this path whatever its GroupType.
                if (group is StructureGroup)
                {
                    var structure = gbc.GetClonedParentStructure(orderTransaction, group.GroupContainerId);
                    StructureManagerBC.RemoveGroup(structure, group);
                    brokenRules = gbc.DeleteGroup(structure, group, historyRecords);
                }
                else if (group.GroupType == GroupType.StructureDeliveryGroup)
                {
                    // A structure delivery group's parent is either a structure, where the group
                    // may be a banding pack, or another structure delivery group holding it as a
                    // group item.
                    var parentBc = gbc.GetClonedParentDeliveryGroup(orderTransaction, group.GroupContainerId);
                    if (parentBc is Structure structureParent)
                    {
                        //Banding Packs
                        var bandingPack = structureParent.BandingPackCollection.FirstOrDefault(b => b.Id == group.Id);
                        if (bandingPack != null)
                        {
                            StructureManagerBC.RemoveGroup(structureParent, bandingPack);
                        }
                    }
                    else
                    {
                        var parentDg = (StructureDeliveryGroup)parentBc;
                        if (parentDg.GroupItems.Contains(group))
                        {
                            parentDg.GroupItems.Remove(group);
                        }
                    }
                    brokenRules = gbc.DeleteGroup(parentBc, group, historyRecords);
                }
                else if (group.GroupType == GroupType.ProjectDeliveryGroup || group.GroupType == GroupType.ProjectProductionGroup)
                {
                    var projectClone = (Project)ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(group.GroupContainerId, group.GroupContainerDbId).ShallowClone();
                    ProjectManagerBC.RemoveGroup(projectClone, (ProjectGroup)group);
                    brokenRules = gbc.DeleteGroup(projectClone, group, historyRecords);
                }
                else if (group.GroupType == GroupType.RechargingGroup || group.GroupType == GroupType.NonProductGroup)
                {
                    // Recharging and non-product groups are removed from the passed transaction
                    // only when no shell id is given.
                    if (shellId == Guid.Empty)
                    {
                        OrderTransactionManagerBC.RemoveGroup(orderTransaction, group);
                    }
                    brokenRules = gbc.DeleteGroup(orderTransaction, group, historyRecords);
                }

                result = new ResultInfo(brokenRules);

                if (!result.HasError)
                {
                    deleted = true;

                    var groupTreeEvent = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityRemoved, typeof(Group), null, group, group.ParentId, shellId, group.ParentDbId, false);
                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(groupTreeEvent);
                }

                DisplayErrors(result);
            }

            return deleted;
        }

        /// <summary>
        /// Builds the generic warning from a display type name and the entity's reference or name.
        /// Types not listed here get empty strings for both placeholders.
        /// </summary>
        private MessageBoxEx.ResultValue DisplayStandardDeleteConfirmation(BaseEntity baseEntity)
        {
            string typeName = string.Empty;
            string entityName = string.Empty;

            if (baseEntity is StructureDeliveryGroup deliveryGroup)
            {
                typeName = Resource.Structure_DeliveryGroup_DisplayName;
                entityName = deliveryGroup.Reference;
            }
            else if (baseEntity is StructureProductionGroup productionGroup)
            {
                typeName = Resource.Structure_ProductionGroup_DisplayName;
                entityName = productionGroup.Reference;

            }
            else if (baseEntity is InvoiceGroup invoiceGroup)
            {
                typeName = Resource.InvoiceGroup_DisplayName;
                entityName = invoiceGroup.Reference;

            }
            else if (baseEntity is SupplierGroup supplierGroup)
            {
                typeName = Resource.SupplierGroup_DisplayName;
                entityName = supplierGroup.Reference;

            }
            else if (baseEntity is BandingPack)
            {
                typeName = Resource.BandingPack_DisplayName;
                entityName = ((BandingPack)baseEntity).Reference;

            }
            else if (baseEntity is Set set)
            {
                typeName = Resource.Set_TypeName;
                entityName = set.Name;

            }
            else if (baseEntity is Item item)
            {
                typeName = Resource.Item_TypeName;
                entityName = item.Name;

            }

            return MessageBoxEx.ShowWarningMessage(
                string.Format(FusionResource.Tree_Delete_Warning_Msg, typeName, entityName));
        }

        /// <summary>
        /// Shows the collected errors in one message under the generic deleting-data title, and
        /// shows nothing for a result without errors.
        /// </summary>
        private void DisplayErrors(ResultInfo resultInfo)
        {
            if (resultInfo.HasError)
            {
                MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, resultInfo.Errors);
            }
        }

        /// <summary>
        /// Collects one structure's attachment, model and export folders. A null structure yields
        /// an empty list.
        /// </summary>
        private IEnumerable<string> GetRemovingFolders(Structure structure, object entityToDelete)
        {
            var folders = new List<string>();

            if (structure != null)
            {
                folders.AddRange(GetRemovingStructureFolders(new[] { structure }, entityToDelete));
            }

            return folders;
        }

        /// <summary>
        /// Collects folders for the transaction's structures and attachment and for every versioned
        /// transaction, plus matching history folders. The project used for the history root comes
        /// from the entity cache.
        /// </summary>
        private IEnumerable<string> GetRemovingFolders(OrderTransaction ot, object entityToDelete)
        {
            var folders = new List<string>();

            if (ot != null)
            {
                folders.AddRange(GetRemovingStructureFolders(ot.Structures, entityToDelete));
                folders.Add(ot.AttachmentPath.FullPath);

                var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                var allTransactions = orderTransactionManagerBC.GetVersionedTransactions(ot);
                foreach (OrderTransaction orderTransaction in allTransactions)
                {
                    folders.AddRange(GetRemovingStructureFolders(orderTransaction.Structures, entityToDelete));
                    folders.Add(orderTransaction.AttachmentPath.FullPath);
                }

                var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(ot.ProjectId);
                folders.AddRange(GetRemovingHistoryFolders(project, ot));
            }

            return folders;
        }

        /// <summary>
        /// Passing the project as the entity being deleted lets a structure linked to any structure
        /// in the same project have its model folder removed too.
        /// </summary>
        private IEnumerable<string> GetRemovingFolders(Project project)
        {
            var folders = new List<string>();

            if (project != null)
            {
                folders.AddRange(project.OrderTransactions.SelectMany(ot => GetRemovingFolders(ot, project).ToList()));
                folders.Add(project.AttachmentPath.FullPath);
            }

            return folders;
        }

        /// <summary>
        /// Returns directories under the project's history root, at any depth, named after the
        /// reference of each transaction that GetVersionedTransactions returns. It returns nothing
        /// when the root does not exist or either argument is null.
        /// </summary>
        private IEnumerable<string> GetRemovingHistoryFolders(Project project, OrderTransaction ot)
        {
            var folders = new List<string>();

            if (project != null && ot != null)
            {
                var rootHistoryPath = _filepathService.GetHistoryRootPath(project);
                if (FileSystemLogger.Directory.Exists(rootHistoryPath, nameof(GetRemovingHistoryFolders)))
                {
                    var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    var allTransactions = orderTransactionManagerBC.GetVersionedTransactions(ot);
                    foreach (OrderTransaction orderTransaction in allTransactions)
                    {
                        var modelPaths = FileSystemLogger.Directory.GetDirectories(rootHistoryPath, orderTransaction.Reference, 
                            SearchOption.AllDirectories, nameof(GetRemovingHistoryFolders));

                        folders.AddRange(modelPaths);
                    }
                }
            }
            
            return folders;
        }

        /// <summary>
        /// Attachment and export folders are always collected. A structure's model folder is
        /// collected only when the structure is not linked, or when its linked partner is also
        /// being deleted. This keeps a model folder whose structure is still linked to one that
        /// survives the delete.
        /// </summary>
        private IEnumerable<string> GetRemovingStructureFolders(IEnumerable<Structure> structures, object entityToDelete)
        {
            var folders = new List<string>();

            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            foreach (var structure in structures)
            {
                folders.Add(structure.AttachmentPath.FullPath);

                if (structureManagerBC.GetStructuresLinkStatusByStructureID(structure.DatabaseId.Value) == StructureLinkStatus.NotLinked ||
                    LinkedStructureIsChildOfEntityBeingDeleted(entityToDelete, structure))
                {
                    folders.Add(ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value).FullPath);
                }

                folders.Add(structure.ExportPath.FullPath);
            }

            return folders;
        }

        /// <summary>
        /// True when the structure's linked partner id matches a structure inside the transaction
        /// or project being deleted. For any other entity, such as a single structure, it is false.
        /// </summary>
        private bool LinkedStructureIsChildOfEntityBeingDeleted(object entityToDelete, Structure structure)
        {
            var orderTransaction = entityToDelete as OrderTransaction;
            var isOTLinkedStructureOfChild = orderTransaction == null ? false : orderTransaction.Structures
                .Select(s => s.Id).Cast<Guid?>()
                .Contains(structure.LinkedStructureId);

            var project = entityToDelete as Project;
            var isLinkedStructureOfProjectChild = project == null ? false : project.OrderTransactions
                .SelectMany(o => o.Structures)
                .Select(s => s.Id).Cast<Guid?>()
                .Contains(structure.LinkedStructureId);

            return isOTLinkedStructureOfChild || isLinkedStructureOfProjectChild;
        }

        /// <summary>
        /// Deletes each non-blank folder relative to the project's shared root. A folder counts as
        /// failed when DeleteDirectory returns anything or throws, and all failed paths are listed
        /// in one error message.
        /// </summary>
        private void RemoveStructureFolders(IEnumerable<string> folders, Project project)
        {
            if (folders != null && folders.Any())
            {
                var rootPath = _filepathService.GetSharedRootPathForFolderLocations(project);

                var editedErrors = folders.Where(folder => !string.IsNullOrWhiteSpace(folder))
                    .Where(folder =>
                    {
                        try
                        {
                            if (_filepathService.DeleteDirectory(folder, rootPath).Any())
                                return true;
                        }
                        catch
                        {
                            return true;
                        }

                        return false;
                    })
                    .ToList();

                if (editedErrors.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.DeletingStructure_ErrorDeletingFolders, editedErrors);
                }
            }
        }
    }
}
