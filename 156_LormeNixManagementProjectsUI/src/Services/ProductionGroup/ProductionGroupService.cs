/*
 * Manages the production groups of one structure for a UI shell. It loads the groups into an
 * observable collection, tracks the selected group, and applies item moves to a repository held by
 * a per-reload unit of work. Additions and removals are also queued with the target, source,
 * facility, order transaction and order they need, so that after the unit of work is saved their
 * tracking points can be updated through the group and tracking point managers. The unit of work
 * exists only after ReloadService has run, so a reload has to come before edits and saves.
 * Changing the selection saves pending changes first, and a shell reload rebuilds the groups for
 * the selected group's structure.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.BaseModels;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Config.Entities.Enumerations;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    /// <summary>
    /// Builds on the base tracking point service: its HasChanges and Save are combined with this
    /// class's own queues and change flag.
    /// </summary>
    public sealed class ProductionGroupService : TrackingPointService, IProductionGroupService
    {
        /// <summary>
        /// Pending additions, matched by the group item id the repository assigned; cleared on save
        /// and on structure or group reloads, and filtered per group on delete.
        /// </summary>
        private readonly List<GroupItemsToAdd> _itemsToAdd = new List<GroupItemsToAdd>();
        /// <summary>
        /// Pending removals, at most one entry per item id through RemoveItemFromGroup; a repeated
        /// removal only updates the entry's target group.
        /// </summary>
        private readonly List<GroupItemsToAdd> _itemsToRemove = new List<GroupItemsToAdd>();
        /// <summary>
        /// Maps a structure database id to the production group database id last selected in it, so
        /// ResolveStructure can restore that selection after a reload.
        /// </summary>
        private readonly Dictionary<long, long> _structureToProductionGroupDatabaseIdMap = new Dictionary<long, long>();
        private readonly IAutoGroupService _autoGroupService;
        private readonly IEntityCacheFactory _entityCacheFactory;
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly INavigationSelectionService _selectionService;
        private readonly ITrackingPointBC _trackingPointBC;
        private readonly IPermissionsService _permissionsService;
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly INewService _newService;
        private readonly ICommonDialogService _dialogService;
        private readonly IEventAggregator _eventAggregator;

        private ProductionGroupDisplayModel _selectedGroup;
        /// <summary>
        /// Set by removals, moves within a group and FlagChanges, and reset at the start of
        /// SaveQueuedGroupItemChanges; it makes HasChanges true even when both queues are empty.
        /// </summary>
        private bool _groupItemChangesFlag;

        /// <summary>
        /// Replaced on each reload through ResetUnitOfWork; while null, Save does nothing and the
        /// repository-backed methods cannot be used.
        /// </summary>
        private ProductionGroupUnitOfWork _unitOfWork;

        public ProductionGroupService(ReportingContextBuilder reportingContextBuilder,
                                      AuditManager auditManager, 
                                      Reporting.UI.SelectionAPI.IReportingSelectionApi reportingSelectionApi,
                                      ISaveAndLoadService saveAndLoadService,
                                      TrackingPointMessenger trackingPointMessenger,
                                      IUnitOfWorkFactory unitOfWorkFactory,
                                      INewService newService,
                                      IAutoGroupService autoGroupService,
                                      IOrderTransactionManagerBC orderTransactionManagerBC,
                                      IFacilityManagerBC facilityManagerBC,
                                      IGroupManagerBC groupManagerBC,
                                      IProjectManagerBC projectManagerBC,
                                      ITrackingPointManagerBC trackingPointManagerBC,
                                      IEntityCacheFactory entityCacheFactory,
                                      INavigationSelectionService selectionService,
                                      IAuditService auditService,
                                      ITrackingPointBC trackingPointBC,
                                      ICommonDialogService dialogService,
                                      IPermissionsService permissionsService)
            : base(reportingContextBuilder, auditManager, reportingSelectionApi, saveAndLoadService, trackingPointMessenger, unitOfWorkFactory, selectionService, trackingPointManagerBC, orderTransactionManagerBC, groupManagerBC, entityCacheFactory, auditService, permissionsService)
        {
            _autoGroupService = autoGroupService;
            _selectionService = selectionService;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _projectManagerBC = projectManagerBC;
            _entityCacheFactory = entityCacheFactory;
            _facilityManagerBC = facilityManagerBC;
            _groupManagerBC = groupManagerBC;
            _unitOfWorkFactory = unitOfWorkFactory;
            _newService = newService;
            _trackingPointBC = trackingPointBC;
            _trackingPointManagerBC = trackingPointManagerBC;
            _dialogService = dialogService;
            _permissionsService = permissionsService;

            // The handler reloads the selected group's structure whenever the shell reloads.
            saveAndLoadService.OnReload += SaveAndLoadService_OnReload;

            // Null when no messenger is passed, and then passed on as null to auto grouping and to
            // the tracking point messenger built during save.
            _eventAggregator = trackingPointMessenger?.EventAggregator;
        }

        /// <summary>
        /// The queue processing already saves the unit of work and calls base.Save before its
        /// tracking point updates, so base.Save runs twice per call: once there and once here
        /// afterwards.
        /// </summary>
        protected override void Save()
        {
            if (_unitOfWork != null)
            {
                SaveQueuedGroupItemChanges();

                base.Save();
            }
        }

        public EnhancedObservableCollection<ProductionGroupDisplayModel> Groups { get; set; } = new EnhancedObservableCollection<ProductionGroupDisplayModel>();

        /// <summary>
        /// True when an addition or removal is queued, the change flag is set, or the base service
        /// reports changes.
        /// </summary>
        public override bool HasChanges => _itemsToAdd.Any() || _itemsToRemove.Any() || _groupItemChangesFlag || base.HasChanges;

        public ProductionGroupDisplayModel SelectedGroup
        {
            get => _selectedGroup;
            set
            {
                // Captured before Set replaces the field, so the old group's structure entry can
                // be removed from the map when the selection becomes null.
                var previousSelection = _selectedGroup;
                // Set returns false for the same value, and then nothing below runs, so
                // reselecting the current group neither saves nor reloads tracking points.
                if (Set(ref _selectedGroup, value))
                {
                    // The field already holds the new group here, but the queued changes being
                    // saved carry their own group references.
                    if (HasChanges)
                    {
                        Save();
                    }

                    if (_selectedGroup != null)
                    {
                        // Loads the tracking points of the newly selected group, then records it
                        // as the remembered group of its structure and publishes it to navigation.
                        ResolveTrackingPoints(_selectedGroup.DatabaseId, BusinessObjectType.ProductionGroup);
                        _structureToProductionGroupDatabaseIdMap[_selectedGroup.StructureDatabaseId] = _selectedGroup.DatabaseId;
                        _selectionService.SelectedProductionGroup = _selectedGroup.ProductionGroup;
                    }
                    else
                    {
                        // With no selection, tracking points are cleared and the structure stops
                        // remembering the previous group.
                        ClearTrackingPoints();

                        if (previousSelection != null)
                        {
                            _structureToProductionGroupDatabaseIdMap.Remove(previousSelection.StructureDatabaseId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Discards queued changes and rebuilds Groups for the structure; unsaved edits in the old
        /// unit of work are dropped along with it.
        /// </summary>
        public void Refresh(long structureDatabaseId)
        {
            ReloadService(null, structureDatabaseId, BusinessObjectType.Structure);
        }

        public void AddItemToGroup(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, 
                                   Guid sourceGroupId, Guid facilityId, long otDbId, Guid otId, int order)
        {
            // If adding new data was queued for deletion then remove deletion 
            _itemsToRemove.RemoveAll(x => x.GroupItemWrapper.Item.Id == groupItemWrapper.Item.Id && x.SourceGroupDatabaseId.HasValue && x.SourceGroupDatabaseId == targetGroup.DatabaseId);

            // Need to add item before querying addition because we need the new id for the queue verification
            groupItemWrapper.GroupItem = _unitOfWork.ProductionGroupItemRepository.AddItemToGroup(groupItemWrapper.Item, targetGroup, (int)groupItemWrapper.Quantity, order);

            // The repository call above has just assigned the group item, so this lookup finds an
            // entry only when the same group item was already queued; that entry is updated in
            // place instead of being queued twice.
            var existingCommand = _itemsToAdd.FirstOrDefault(x => x.GroupItemWrapper.GroupItem.Id == groupItemWrapper.GroupItem.Id);

            if (existingCommand != null)
            {
                // If the command already exist then update the command.
                existingCommand.TargetGroup = targetGroup;
                existingCommand.FacilityId = facilityId;
                existingCommand.OtDbId = otDbId;
                existingCommand.OtId = otId;
                existingCommand.Order = order;
            }
            else
            {
                // A full entry keeps the facility, order transaction and order, which
                // SaveQueuedGroupItemChanges needs to update tracking points after saving.
                _itemsToAdd.Add(new GroupItemsToAdd(groupItemWrapper, targetGroup, sourceGroupDatabaseId, sourceGroupId, facilityId, otDbId, otId, order));
            }
        }

        /// <summary>
        /// Drops any queued addition for the item, removes the group item from the repository at
        /// once, and queues a removal that records the source group and the target group.
        /// </summary>
        public void RemoveItemFromGroup(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, Guid sourceGroupId)
        {
            // If adding new data was queued for creation then remove creation queue
            _itemsToAdd.RemoveAll(x => x.GroupItemWrapper.Item.Id == groupItemWrapper.Item.Id);

            _itemsToAdd.RemoveAll(x => x.GroupItemWrapper.Item.Id == groupItemWrapper.Item.Id && x.SourceGroupDatabaseId.HasValue && x.SourceGroupDatabaseId == targetGroup.DatabaseId);

            _unitOfWork.ProductionGroupItemRepository.RemoveItemFromGroup(groupItemWrapper.GroupItem);
            // The wrapper loses its group item here; a later AddItemToGroup assigns the new one
            // returned by the repository.
            groupItemWrapper.GroupItem = null;

            _groupItemChangesFlag = true;

            // When the item is already queued for removal, only the target changes and the first
            // source is kept. Example: removed from group 1 toward 2, then from 2 toward 3, the
            // entry keeps source 1 with target 3.
            if (_itemsToRemove.Where(x => x.GroupItemWrapper.Item.Id == groupItemWrapper.Item.Id).Any())
            {
                _itemsToRemove.First(x => x.GroupItemWrapper.Item.Id == groupItemWrapper.Item.Id).TargetGroup = targetGroup;
            }
            else
            {
                // Removal entries use the short constructor, so their facility, order transaction
                // and order stay at defaults.
                _itemsToRemove.Add(new GroupItemsToAdd(groupItemWrapper, targetGroup, sourceGroupDatabaseId, sourceGroupId));
            }
        }

        /// <summary>
        /// Reordering is written straight to the repository and only raises the change flag;
        /// nothing is queued, so no tracking point update follows.
        /// </summary>
        public void MoveItemWithinGroup(ProductionGroupItemWrapper groupItemWrapper, int targetIndex, int previousIndex, IEnumerable<long> droppedIndexes)
        {
            _unitOfWork.ProductionGroupItemRepository.MoveGroupItemOrderWithinGroup(groupItemWrapper.GroupItem, targetIndex, previousIndex, droppedIndexes);

            _groupItemChangesFlag = true;
        }

        /// <summary>
        /// Lets callers mark edits made directly on loaded models so HasChanges becomes true and
        /// the next selection change saves.
        /// </summary>
        public void FlagChanges()
        {
            _groupItemChangesFlag = true;
        }

        /// <summary>
        /// This lookup and the ones below read through the current unit of work, so they need a
        /// prior reload.
        /// </summary>
        public IEnumerable<ApplicationSelectionListModel> GetAvailableProductionGroupTypes()
        {
            return _unitOfWork.ProductionGroupRepository.GetAvailableProductionGroupTypes();
        }

        public ApplicationSelectionListModel GetApplicationSelectionListItem(Guid itemId)
        {
            return _unitOfWork.ProductionGroupRepository.GetApplicationSelectionListItem(itemId);
        }

        public IEnumerable<WorkstationFacilityModel> GetWorkstationsForFacility(Guid facilityId)
        {
            return _unitOfWork.ProductionGroupRepository.GetWorkstationsForFacility(facilityId);
        }

        public IEnumerable<CuttingSchemesModel> GetCuttingScheme()
        {
            return _unitOfWork.ProductionGroupRepository.GetCuttingSchemes();
        }
        public IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long groupDatabaseId)
        {
            return _unitOfWork.ProductionGroupRepository.GetSchedulingUnits(groupDatabaseId);
        }

        /// <summary>
        /// Persists only the unit of work: the queues are not processed and base.Save is not
        /// called; before the first reload nothing happens.
        /// </summary>
        public void SaveGroupItemChanges()
        {
            _unitOfWork?.SaveChanges();
        }

        /// <summary>
        /// The group is created through the new-item service from entities read from the managers,
        /// not through the unit of work; Single throws unless exactly one structure of the order
        /// transaction has the given database id.
        /// </summary>
        public ProductionGroupModel CreateNewProductionGroup(long otDbId, Guid otId, long structureId, Guid projectId)
        {
            var ot = _orderTransactionManagerBC.Get(otId, otDbId);
            var project = _projectManagerBC.Get(ot.ProjectId, ot.ProjectDbId);
            var structure = ot.Structures.Single(s => s.DatabaseId == structureId);

            var productionGroupDatabaseId = _newService.CreateNewGroup(GroupType.Production, project, structure, ot);

            // Both cache entries are removed before the null check, so they are dropped even when
            // no group was created.
            _entityCacheFactory.GetCache<Project>().Remove(projectId);

            _entityCacheFactory.GetCache<OrderTransaction>().Remove(otId);

            if (!productionGroupDatabaseId.HasValue)
            {
                return null;
            }

            // Reads the created group back through the current unit of work as a
            // ProductionGroupModel.
            return _unitOfWork.ProductionGroupRepository.GetProductionGroupByDatabaseId(productionGroupDatabaseId.Value);
        }

        /// <summary>
        /// Queued additions into a deleted group and queued removals out of it are dropped first,
        /// so a later save skips them; the repository deletion then happens in the unit of work.
        /// </summary>
        public void DeleteProductionGroups(List<ProductionGroupModel> productionGroups, Guid projectId, Guid otId)
        {
            foreach (var productionGroup in productionGroups)
            {
                _itemsToAdd.RemoveAll(toAdd => toAdd.TargetGroup.Id == productionGroup.Id);
                _itemsToRemove.RemoveAll(toRemove => toRemove.SourceGroupId == productionGroup.Id);
            }

            _unitOfWork.ProductionGroupRepository.DeleteProductionGroups(productionGroups);

            _entityCacheFactory.GetCache<Project>().Remove(projectId);

            _entityCacheFactory.GetCache<OrderTransaction>().Remove(otId);
        }

        /// <summary>
        /// Passes a clone of the order transaction returned by the manager; Single throws unless
        /// exactly one of its structures has the given database id.
        /// </summary>
        public void AutoGroup(SortScheme sortScheme, long structureDbId, long otDbId, Guid otId, Guid facilityId)
        {
            var ot = (OrderTransaction)_orderTransactionManagerBC.Get(otId, otDbId).Clone();
            var dbStructure = ot.Structures.Single(s => s.DatabaseId == structureDbId);
            var facility = _facilityManagerBC.Get(facilityId);

            _autoGroupService.AutoGroup(new SortSchemeData(sortScheme), dbStructure, ot, facility, _eventAggregator, Guid.Empty);
        }

        /// <summary>
        /// ToList evaluates at once, so each wrapper's available quantity is computed against
        /// Groups as currently loaded.
        /// </summary>
        public IEnumerable<ProductionGroupItemWrapper> GetLooseItems(long structureDbId)
        {
            return _unitOfWork.ProductionGroupItemRepository.GetLooseItemsForStructure(structureDbId)
                              .Select(x => new ProductionGroupItemWrapper(x, GetAvailableLooseItemQuantity(x)))
                              .ToList();
        }

        /// <summary>
        /// The previous unit of work is disposed before a new one is created, so anything it held
        /// that was not saved is lost.
        /// </summary>
        protected override void ResetUnitOfWork()
        {
            base.ResetUnitOfWork();

            _unitOfWork?.Dispose();

            _unitOfWork = _unitOfWorkFactory.Create<ProductionGroupUnitOfWork>();
        }

        /// <summary>
        /// The unit of work is reset on every call; queues are cleared and groups rebuilt only when
        /// a database id comes with a Structure or ProductionGroup type, and other calls only reset
        /// the unit of work.
        /// </summary>
        protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            ResetUnitOfWork();

            if (databaseId.HasValue && type.HasValue && type == BusinessObjectType.Structure)
            {
                _itemsToAdd.Clear();
                _itemsToRemove.Clear();

                ResolveStructure(databaseId.Value);

                ServiceReloaded?.Invoke(this, EventArgs.Empty);
            }

            // For a ProductionGroup reload the given database id is not used; the selected group's
            // structure is reloaded instead.
            if (databaseId.HasValue && type.HasValue && type.Value == BusinessObjectType.ProductionGroup)
            {
                _itemsToAdd.Clear();
                _itemsToRemove.Clear();

                // There's a chance that new production instructions can add to or add a new group so in this 
                //  case we need to refresh the data otherwise we'll get an error about the group not existing.
                ResolveStructure(_selectedGroup.StructureDatabaseId);

                ServiceReloaded?.Invoke(this, EventArgs.Empty);
            }

            return Task.CompletedTask;
        }

        public event EventHandler ServiceReloaded;

        /// <summary>
        /// Replaces Groups with new display models. A remembered group for this structure is
        /// reselected through the setter, which may save and reload tracking points; if its id is
        /// no longer among the groups, null is assigned through the setter instead.
        /// </summary>
        private void ResolveStructure(long id)
        {
            var groups = _unitOfWork.ProductionGroupRepository.GetProductionGroupsForStructure(id);

            Groups.Reset(groups.Select(p => new ProductionGroupDisplayModel(p)));

            if (_structureToProductionGroupDatabaseIdMap.TryGetValue(id, out var productionGroupDatabaseId))
            {
                SelectedGroup = Groups.FirstOrDefault(x => x.DatabaseId == productionGroupDatabaseId);
            }
            else
            {
                // Clears the field without the setter, so there is no save, no tracking point
                // clearing and no map update, only a change notification.
                _selectedGroup = null;
                OnPropertyChanged(nameof(SelectedGroup));
            }
        }

        /// <summary>
        /// Without a selection nothing reloads. Otherwise the selected group's structure is
        /// reloaded, then its groups are read again and Groups is reset a second time with fresh
        /// display models.
        /// </summary>
        private void SaveAndLoadService_OnReload(object sender, ReloadShellEventArgs e)
        {
            if (_selectedGroup == null)
            {
                return;
            }

            ReloadService(null, _selectedGroup.StructureDatabaseId, BusinessObjectType.Structure);

            var productionGroups =  _unitOfWork.ProductionGroupRepository.GetProductionGroupsForStructure(_selectedGroup.StructureDatabaseId);

            Groups.Reset(productionGroups.Select(p => new ProductionGroupDisplayModel(p)));
        }

        /// <summary>
        /// Works in phases: resolve each queued addition into a group item model, its target group
        /// and the entry; save the unit of work and base state; update tracking points for the
        /// resolved additions, then for every removal; finally clear both queues.
        /// </summary>
        private void SaveQueuedGroupItemChanges()
        {
            _groupItemChangesFlag = false;

            var groupsToTrackingChangeFor = new List<(GroupItemModel, Group, GroupItemsToAdd)>();
            // These keep the values of the last queued addition only, so every addition is
            // processed with that entry's facility and order transaction. Example: additions with
            // facilities F1 then F2 all use F2.
            Guid? openedOTId = null;
            long? openedOTDbId = null;
            Facility facility = null;

            foreach (var addedGroupItem in _itemsToAdd)
            {
                var targetGroup = _groupManagerBC.Get(addedGroupItem.TargetGroup.Id, addedGroupItem.TargetGroup.DatabaseId);
                var facility1 = addedGroupItem.FacilityId;

                Group sourceGroup;
                if (addedGroupItem.SourceGroupDatabaseId.HasValue)
                {
                    sourceGroup = _groupManagerBC.Get(addedGroupItem.SourceGroupId, addedGroupItem.SourceGroupDatabaseId);
                }
                else
                {
                    // An addition without a source database id is looked up in its own target
                    // group.
                    sourceGroup = targetGroup;
                }

                facility = _facilityManagerBC.Get(facility1);
                var availableAndAssignedGroupItems = _groupManagerBC.GetAvailableAndAssignedGroupItems(sourceGroup);
                // Moves from another group search the Value part of the pair and new additions
                // search the Key part, both by item id.
                var groupItemModelToMove = (addedGroupItem.SourceGroupDatabaseId.HasValue ? availableAndAssignedGroupItems.Value : availableAndAssignedGroupItems.Key).FirstOrDefault(gi => gi.ItemId == addedGroupItem.GroupItemWrapper.Item.Id);
                openedOTId = addedGroupItem.OtId;
                openedOTDbId = addedGroupItem.OtDbId;

                // Additions whose item is not found get no tracking point update.
                if (groupItemModelToMove != null)
                {
                    groupsToTrackingChangeFor.Add((groupItemModelToMove, targetGroup, addedGroupItem));
                }
            }

            // All persistence happens before any tracking point work below.
            _unitOfWork?.SaveChanges();

            base.Save();

            // Skipped when nothing was queued for addition, because the facility stays null.
            if (openedOTId.HasValue && openedOTDbId.HasValue && facility != null)
            {
                foreach (var groupItemModelToMovePair in groupsToTrackingChangeFor)
                {
                    // The target group's cache entry is removed both before the Get and clone
                    // below and again after the update.
                    _entityCacheFactory.GetCache<Group>().Remove(groupItemModelToMovePair.Item2.Id);

                    // We don't want to actually clone anything here, but merely returns a clean referenced instance to then clone.
                    // This is so that updating the tracking point with a regenerated tree isn't altering the referenced manager's
                    // cached data. The logic for updating the tracking point tree should be mindful not to alter this cloned group
                    // and its cloned child references. The cloned group is used to detect regenerated nodes as new instances and
                    // force their corresponding tracking points to be recreated in the database (as it should be, considering they
                    // are new instances).
                    var groupToUpdatedTrackingPointTree = (Group)_groupManagerBC.Get(groupItemModelToMovePair.Item2.Id, groupItemModelToMovePair.Item2.DatabaseId).Clone();

                    if (groupToUpdatedTrackingPointTree != null)
                    {
                        var ot = _orderTransactionManagerBC.GetClonedOrderTransaction(openedOTDbId.Value, out var _, default);

                        _groupManagerBC.UpdateGroupItemTrackingPointsToParents(new List<GroupItemModel> { groupItemModelToMovePair.Item1 }, new DefaultTrackingPointMessenger(_dialogService, _trackingPointManagerBC, _eventAggregator), facility, groupItemModelToMovePair.Item2);
                        // Only group items whose ItemOrder equals the queued Order are passed as
                        // added. Example: a queued Order of 3 passes just the group items with
                        // ItemOrder 3.
                        _trackingPointBC.UpdateParentTrackingPointDetails(groupToUpdatedTrackingPointTree.GroupItems.Cast<GroupItem>().Where(gi => gi.ItemOrder == groupItemModelToMovePair.Item3.Order).ToList(), new List<GroupItem>(), groupToUpdatedTrackingPointTree, BusinessObjectType.ProductionGroup);
                        _entityCacheFactory.GetCache<Group>().Remove(groupItemModelToMovePair.Item2.Id);
                    }
                }

                // The order transaction cache entry is removed once, after all additions.
                _entityCacheFactory.GetCache<OrderTransaction>().Remove(openedOTId.Value);
            }

            // Runs whether or not there were additions; each removal uses a clone of its source
            // group as the tree to update.
            foreach (var removedGroupItem in _itemsToRemove)
            {
                // We don't want to actually clone anything here, but merely returns a clean referenced instance to then clone.
                // This is so that updating the tracking point with a regenerated tree isn't altering the referenced manager's
                // cached data. The logic for updating the tracking point tree should be mindful not to alter this cloned group
                // and its cloned child references. The cloned group is used to detect regenerated nodes as new instances and
                // force their corresponding tracking points to be recreated in the database (as it should be, considering they
                // are new instances).
                var groupToUpdatedTrackingPointTree = (Group)_groupManagerBC.Get(removedGroupItem.SourceGroupId, removedGroupItem.SourceGroupDatabaseId).Clone();

                // A removal with a target group passes the matching group item from a clone of the
                // target, found by item id in the Value part and then by ItemDbId.
                if (removedGroupItem.TargetGroup != null)
                {
                    var targetGroup = (Group)_groupManagerBC.Get(removedGroupItem.TargetGroup.Id, removedGroupItem.TargetGroup.DatabaseId).Clone();
                    var availableAndAssignedGroupItems = _groupManagerBC.GetAvailableAndAssignedGroupItems(targetGroup);

                    var groupItemToMove = availableAndAssignedGroupItems.Value.FirstOrDefault(gi => gi.ItemId == removedGroupItem.GroupItemWrapper.Item.Id);

                    _trackingPointBC.UpdateParentTrackingPointDetails(new List<GroupItem>(), 
                        new List<GroupItem>() { 
                            targetGroup.GroupItems.Cast<GroupItem>().SingleOrDefault(gi => gi.ItemDbId == groupItemToMove.ItemDbId) }, 
                        groupToUpdatedTrackingPointTree, 
                        BusinessObjectType.ProductionGroup);
                }
                else
                {
                    // Without a target group the item is looked up in the source's Key part and
                    // rebuilt with Guid.Empty and 0 as its group ids before being passed as
                    // removed.
                    var availableAndAssignedGroupItems = _groupManagerBC.GetAvailableAndAssignedGroupItems(groupToUpdatedTrackingPointTree);
                    var groupItemToMove = availableAndAssignedGroupItems.Key.FirstOrDefault(gi => gi.ItemId == removedGroupItem.GroupItemWrapper.Item.Id);
                    // Groups don't declare a parent group ID or a parent group database ID so we can't derive what a new group DB ID will be
                    // before the groups themselves have been updated in the database (because then we can pull the associated group item to see
                    // which group ID that belongs to) or we can detect which tracking point was deleted and have the tracking point also mark
                    // we need to use its selected group's ID as a new parent.
                    var groupItem = new GroupItem(groupItemToMove.GroupItemId, groupItemToMove.GroupItemDbId, 
                                                  Guid.Empty, 0, groupItemToMove.ItemId, groupItemToMove.ItemDbId);

                    _trackingPointBC.UpdateParentTrackingPointDetails(new List<GroupItem>(), 
                        new List<GroupItem>() { groupItem }, 
                        groupToUpdatedTrackingPointTree, 
                        BusinessObjectType.ProductionGroup);
                }
            }

            // The queues are cleared only after every entry is processed; an exception before this
            // point leaves them queued after the unit of work was already saved.
            _itemsToAdd.Clear();
            _itemsToRemove.Clear();
        }

        /// <summary>
        /// The item's total minus the quantities assigned to it across all loaded groups, matched
        /// by database id. Example: total 10, with 3 in one group and 4 in another, gives 3.
        /// </summary>
        private float GetAvailableLooseItemQuantity(ItemModel item)
        {
            return item.TotalQuantity - Groups.SelectMany(y => y.AssignedItems).Where(y => y.Item.DatabaseId == item.DatabaseId).Sum(y => y.Quantity);
        }

        /// <summary>
        /// Entry type for both the addition and the removal queue.
        /// </summary>
        private class GroupItemsToAdd
        {
            public GroupItemsToAdd(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, Guid sourceGroupId, Guid facilityId, long otDbId, Guid otId, int order)
            {
                GroupItemWrapper = groupItemWrapper;
                TargetGroup = targetGroup;
                SourceGroupDatabaseId = sourceGroupDatabaseId;
                SourceGroupId = sourceGroupId;
                FacilityId = facilityId;
                OtDbId = otDbId;
                OtId = otId;
                Order = order;
            }

            /// <summary>
            /// Used for removals; FacilityId, OtId stay Guid.Empty and OtDbId, Order stay 0.
            /// </summary>
            public GroupItemsToAdd(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, Guid sourceGroupId)
            {
                GroupItemWrapper = groupItemWrapper;
                TargetGroup = targetGroup;
                SourceGroupDatabaseId = sourceGroupDatabaseId;
                SourceGroupId = sourceGroupId;
            }

            public ProductionGroupItemWrapper GroupItemWrapper { get; set; }
            public ProductionGroupModel TargetGroup { get; set; }
            public long? SourceGroupDatabaseId { get; set; }
            public Guid SourceGroupId { get; set; }
            public Guid FacilityId { get; set; }
            public long OtDbId { get; set; }
            public Guid OtId { get; set; }
            public int Order { get; set; }
        }
    }
}
