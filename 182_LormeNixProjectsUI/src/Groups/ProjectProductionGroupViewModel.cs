using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// Defines the ViewModel related to the production group within the project production group view
    /// </summary>
    public sealed class ProjectProductionGroupViewModel : ProjectGroupViewModel
    {
        /// <summary>
        /// Do the current user have the right to see the price
        /// </summary>
        private readonly bool _isPriceChoosable;

        /// <summary>
        /// Do the current user have the right to see the cost
        /// </summary>
        private readonly bool _isCostChoosable;

        /// <summary>
        /// Do the current user have the right to see the shipping volume
        /// </summary>
        private readonly bool _isShippingVolumeChoosable;

        /// <summary>
        /// Private collection holding the data to display labor work types
        /// </summary>
        private readonly ObservableCollection<Tuple<string, object>> _laborWorkTypesColumnData = 
            new ObservableCollection<Tuple<string, object>>();

        /// <summary>
        /// Private collection holding the project production group items
        /// </summary>
        private ObservableCollection<GroupItemModel> _projectProductionGroupItems = 
            new ObservableCollection<GroupItemModel>();

        /// <summary>
        /// ProjectProductionGroupViewModel constructor
        /// </summary>
        /// <param name="controller">ProjectsController object</param>
        /// <param name="structureService">structure service class</param>
        /// <param name="eventAggregator">event aggregator class</param>
        /// <param name="commonDialogService">dialog for services</param>
        /// <param name="projectsDialogService">dialog service class containing all projects specific dialogs</param>
        /// <param name="newService">NewService object</param>
        /// <param name="schedulingDetailsGridUCViewModel">SchedulingDetailsGridUCViewModel object</param>
        /// <param name="userDefinedValuesHelper">UserDefinedValuesHelper object</param>
        /// <param name="groupService">group service class</param>
        /// <param name="auditManager">The audit object to be passed in AuditLog constructor</param>
        /// <param name="trackingPointMessenger">The default tracking point messenger object</param>
        public ProjectProductionGroupViewModel(IProjectsController controller, IStructureService structureService,
            IEventAggregator eventAggregator, ICommonDialogService commonDialogService, IProjectsDialogService projectsDialogService,
            NewService newService, SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
            UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService,
            AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger)
            : base(controller, structureService, eventAggregator, commonDialogService,projectsDialogService, newService, schedulingDetailsGridUCViewModel, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
        {
            Facility currentBusinessOrg = controller.CachedCurrentProject.Facility;

            var permission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectJob_Price_View, currentBusinessOrg);
            // A right counts only when the PrivilegeChoosable flag is set. Other flags returned
            // for the same permission do not grant it.
            _isPriceChoosable = (permission & LormeNix.Infrastructure.Entity.Privilege.Execute) == LormeNix.Infrastructure.Entity.Privilege.Execute;

            permission = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectJob_Cost_View, currentBusinessOrg);
            _isCostChoosable = (permission & LormeNix.Infrastructure.Entity.Privilege.Execute) == LormeNix.Infrastructure.Entity.Privilege.Execute;

            // Shipping volume depends on the facility setting, not on a user privilege.
            _isShippingVolumeChoosable = currentBusinessOrg.CalculateVolumePerItem;

            // The as cast gives null if GetAllItems returns something that is not an IList, and
            // the Select on the next line would then throw.
            var laborWorkTypes = ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetAllItems() as IList<LaborWorkType>;
            // Each entry pairs the work type's name with the work type itself. This replaces the
            // collection created by the field initializer.
            _laborWorkTypesColumnData = new ObservableCollection<Tuple<string, object>>(laborWorkTypes.Select(lwt => new Tuple<string, object>(lwt.Name, lwt)));
        }

        /// <summary>
        /// Public collection of project production group items
        /// </summary>
        public ObservableCollection<GroupItemModel> ProjectProductionGroupItems
        {
            get { return _projectProductionGroupItems; }
        }

        /// <summary>
        /// The name of the group item column
        /// </summary>
        public string AssociatedGroupHeader
        {
            get
            {
                return Resource.Header_ProductionGroupColumn;
            }
        }

        /// <summary>
        /// Do the user have the right to see the price on job packages
        /// </summary>
        public bool IsPriceChoosable
        {
            get { return _isPriceChoosable; }
        }

        /// <summary>
        /// Do the user have the right to see the cost on job packages
        /// </summary>
        public bool IsCostChoosable
        {
            get { return _isCostChoosable; }
        }

        /// <summary>
        /// Do the user have the right to view the shipping volume
        /// </summary>
        public bool IsShippingVolumeChoosable
        {
            get { return _isShippingVolumeChoosable; }
        }

        /// <summary>
        /// Collection holding the data for the labor work types columns
        /// </summary>
        public ObservableCollection<Tuple<string, object>> LaborWorkTypesColumnData
        {
            get { return _laborWorkTypesColumnData; }
        }

        /// <summary>
        /// Handle the assigned items column sorting event.
        /// Changes the order of items within the project production group based on the sorting that was done.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the routed event arguments</param>
        public void OnAssignedItemsGridColumnSorted(object sender, RoutedEventArgs e)
        {
            var source = sender as GridControl;

            // The order is renumbered only when the grid has items bound. It follows the
            // collection's order at the time the event fires.
            if (source?.ItemsSource != null)
            {
                RefreshProjectGroupItemOrder();
            }
        }


        /// <summary>
        /// Post shell save event
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="saveResult">the result of saving</param>
        protected override void PostShellSave(object sender, ResultInfo saveResult)
        {
            base.PostShellSave(sender, saveResult);

            if (!saveResult.HasError)
            {
                // The cache is read only after a save without errors. Each clone then takes the
                // saved TimeStamp and order values, so the next save does not carry stale stamps.
                EntityCache<StructureGroup> cache = EntityCacheFactory.Instance.GetCache<StructureGroup>();
                foreach (StructureGroup cloneStructureGroup in Group.GroupItems.Cast<StructureGroup>())
                {
                    // Lookup is by the clone's Id. A group missing from the cache would give
                    // UpdateCloneGroupItems a cachedStructureGroup it then dereferences.
                    StructureGroup cachedStructureGroup = cache.GetValue(cloneStructureGroup.Id);

                    UpdateCloneGroupItems(cloneStructureGroup, cachedStructureGroup);
                }
            }
        }

        /// <summary>
        /// Update the clone group items after a save occurs
        /// </summary>
        /// <param name="clonedStructureGroup">the cloned structure group</param>
        /// <param name="cachedStructureGroup">the cached structure group</param>
        private void UpdateCloneGroupItems(StructureGroup clonedStructureGroup, StructureGroup cachedStructureGroup)
        {
            var clonedItems = clonedStructureGroup.GroupItems.OfType<GroupItem>();
            // The group stamp is copied, then each item's stamp and order. Items that exist only
            // on one side are left as they are.
            clonedStructureGroup.TimeStamp = cachedStructureGroup.TimeStamp;

            foreach (GroupItem cachedGroupItem in cachedStructureGroup.GroupItems.OfType<GroupItem>())
            {
                // clonedItems is a deferred query, so it is enumerated again for each cached item.
                var clonedStructureGroupItem = clonedItems.FirstOrDefault(x => x.Id == cachedGroupItem.Id);

                if (clonedStructureGroupItem != null)
                {
                    clonedStructureGroupItem.ProjectGroupItemOrder = cachedGroupItem.ProjectGroupItemOrder;
                    clonedStructureGroupItem.TimeStamp = cachedGroupItem.TimeStamp;
                }
            }
        }

        /// <summary>
        /// Refreshes project child controls once an item is added or removed from a project group
        /// </summary>
        protected override void RefreshChildControls()
        {
            SetUpLooseItemsGrid();
        }

        /// <summary>
        /// Add a structure group to an assigned group
        /// </summary>
        /// <param name="groupAndIndex">pair that holds a structure group and an index</param>
        /// <remarks>Adds GroupItems and new GroupModels</remarks>
        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            // The structure group is cloned before it is inserted. Edits to order then stay on the
            // clone until PostShellSave copies the saved values back from the cache.
            StructureGroupWrapper groupToAdd = (StructureGroupWrapper)groupAndIndex.Item1;
            StructureGroup cloneStructureGroup = (StructureGroup)groupToAdd.StructureGroup.Clone();
            Group.GroupItems.Insert(groupAndIndex.Item2, cloneStructureGroup);

            GroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            // Each returned item is tagged with the clone's reference and added to the end of the
            // list. The renumbering that follows places new items after the existing ones.
            var items = groupManagerBC.GetAvailableAndAssignedGroupItems(cloneStructureGroup, false, true);
            Array.ForEach(items.Value, v => { v.StructureGroupReference = cloneStructureGroup.Reference; _projectProductionGroupItems.Add(v); });
            RefreshProjectGroupItemOrder();

            // The items are added and the group is inserted before this existence check. When the
            // check fails, the wrapper leaves AssignedGroups, and the clone and its items are
            // taken back out of Group.GroupItems and the list.
            if (!groupManagerBC.ValidateExistenceForGroup(cloneStructureGroup))
            {
                AssignedGroups.Remove(groupToAdd);
                Group.GroupItems.Remove(cloneStructureGroup);
                Array.ForEach(items.Value, v => _projectProductionGroupItems.Remove(v));
                RefreshProjectGroupItemOrder();
                return;
            }

            var projectProductionGroup = Group as ProjectProductionGroup;
            var structureProductionGroup = cloneStructureGroup as StructureProductionGroup;
            // The workstations of the first structure group added are copied onto the project
            // group only when the project group has none yet. Adding later groups never overwrites
            // a value already set.
            if (Group.GroupItems.Count == 1 && projectProductionGroup != null && projectProductionGroup.WorkStationsId == null && structureProductionGroup != null && structureProductionGroup.WorkStationsId != null)
            {
                projectProductionGroup.WorkStationsId = structureProductionGroup.WorkStationsId;
            }
        }

        /// <summary>
        /// Remove a structure group from an assigned group
        /// </summary>
        /// <param name="o">the selected item being removed</param>
        /// <remarks>Removes GroupItems and GroupModels</remarks>
        protected override void RemoveFromAssignedGroup(object o)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            StructureGroupWrapper groupToRemove = o as StructureGroupWrapper;
            StructureGroup structureGroup = groupToRemove.StructureGroup;
            StructureGroup structureGroupWithGroupItems = null;

            // The match is by Id, not by reference, because Group.GroupItems holds clones rather
            // than the wrapper's own StructureGroup.
            foreach (StructureGroup targetGroup in Group.GroupItems)
            {
                if (targetGroup.Id == structureGroup.Id)
                {
                    structureGroupWithGroupItems = targetGroup;
                    break;
                }
            }


            if (structureGroupWithGroupItems != null)
            {
                Group.GroupItems.Remove(structureGroupWithGroupItems);
                // Plain items are matched on their Id, while packages are matched on SetsId. When
                // no model matches, FirstOrDefault gives null, and the Remove call then removes
                // nothing.
                foreach (GroupItem groupItem in structureGroupWithGroupItems.GroupItems.OfType<GroupItem>())
                {
                    _projectProductionGroupItems.Remove(_projectProductionGroupItems.FirstOrDefault(i => i.GroupItemId == groupItem.Id));
                }
                foreach (GroupPackage groupPackage in structureGroupWithGroupItems.GroupItems.OfType<GroupPackage>())
                {
                    _projectProductionGroupItems.Remove(_projectProductionGroupItems.FirstOrDefault(x => x.GroupItemId == groupPackage.SetsId));
                }
            }

            // The order is renumbered even when no matching group was found. A removal therefore
            // always leaves the order values contiguous.
            RefreshProjectGroupItemOrder();

            // The check runs on the wrapper's group, not on the clone. When that group is gone, it
            // is dropped from AvailableGroups and an error lists its reference.
            if (!ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().ValidateExistenceForGroup(structureGroup))
            {
                AvailableGroups.Remove(groupToRemove);
                brokenRules.Add(new GroupsValidationBrokenRule(string.Format(Resource.MultiUser_StructureDeliveryGroup_Deleted, structureGroup.Reference)));
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRules);
            }
        }

        /// <summary>
        /// Move the order of an item
        /// </summary>
        /// <param name="moveIndexes">pair that holds the indexes of when an item is clicked and released</param>
        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
            // The move indexes are not used here. Only the list order already in place is written
            // back as the item order.
            RefreshProjectGroupItemOrder();
        }

        /// <summary>
        /// Refresh order of each items within the project production group tree grid
        /// </summary>
        private void RefreshProjectGroupItemOrder()
        {
            // Order values are the list positions, so they run 0..Count-1 with no gaps. With three
            // items in the grid they become 0, 1 and 2, in the order the grid currently holds
            // them.
            for (int i = 0; i < _projectProductionGroupItems.Count; i++)
            {
                _projectProductionGroupItems[i].ProjectGroupItemOrder = i;
            }

            // Copies each model's order back onto the matching GroupItem of the cloned structure
            // groups, which are what gets saved. A GroupItem with no model in the list keeps its
            // old order.
            foreach (StructureGroup structureGroup in Group.GroupItems.Cast<StructureGroup>())
            {
                foreach (GroupItem groupItem in structureGroup.GroupItems.OfType<GroupItem>())
                {
                    var groupItemModel = _projectProductionGroupItems.FirstOrDefault(i => i.GroupItemId == groupItem.Id);
                    if (groupItemModel != null) groupItem.ProjectGroupItemOrder = groupItemModel.ProjectGroupItemOrder;
                }
            }

            // Every renumbering marks the view model dirty, even when no order value changed, so a
            // sort or a drag alone counts as an edit.
            HasChanges = true;
        }

        /// <summary>
        /// Set up the project production group items grid
        /// </summary>
        private void SetUpLooseItemsGrid()
        {
            List<GroupItemModel> looseItems = new List<GroupItemModel>();
            GroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            // The loop variable is typed StructureProductionGroup, so every entry in
            // Group.GroupItems must be one, or the cast throws.
            foreach (StructureProductionGroup structureGroup in Group.GroupItems)
            {
                var items = groupManagerBC.GetAvailableAndAssignedGroupItems(structureGroup, false, true);
                Array.ForEach(items.Value, v => { v.StructureGroupReference = structureGroup.Reference; looseItems.Add(v); });
            }

            // The list is cleared and refilled in place rather than replaced, so the grid bound to
            // ProjectProductionGroupItems keeps the same collection instance.
            _projectProductionGroupItems.Clear();

            // Sorting on the stored ProjectGroupItemOrder restores the saved sequence across all
            // structure groups. OrderBy is stable, so equal values keep the fetch order.
            foreach (var i in looseItems.OrderBy(x => x.ProjectGroupItemOrder))
            {
                _projectProductionGroupItems.Add(i);
            }
        }
    }
}
