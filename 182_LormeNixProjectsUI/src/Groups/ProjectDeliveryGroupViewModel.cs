/*
 * Keeps a delivery group's GroupItems in step with the structure group wrappers the window shows
 * as assigned. Adding inserts the structure group at the drop index and then asks GroupManagerBC
 * whether it still exists; if it no longer exists, the add is undone and an error is shown.
 * Removing takes the group out of GroupItems and, if it no longer exists, also out of the
 * available list. Moving or sorting rebuilds GroupItems from the order of AssignedGroups.
 */
namespace LormeNix.Projects.UI.Groups
{
    #region Using Directives

    using LormeNix.Common.UI.Services;
    using LormeNix.Foundation.Validation;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessLogic.Groups;
    using LormeNix.ProjectManagement.BusinessManagers.Groups;
    using LormeNix.ProjectManagement.Resources;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Shared;
    using LormeNix.Projects.UI.Shared.Tracking;
    using Prism.Events;
    using System;
    using System.Collections.Generic;

    #endregion

    #region Using Statements

    #endregion

    /// <summary>
    /// ViewModel for Project Delivery Group Window.
    /// </summary>
    public sealed class ProjectDeliveryGroupViewModel : ProjectGroupViewModel
    {

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the ProjectDeliveryGroupViewModel class.
        /// </summary>
        /// <param name="controller">The project controller.</param>
        /// <param name="structureService">The structure service.</param>
        /// <param name="eventAggregator"></param>
        /// <param name="commonDialogService"></param>
        /// <param name="projectsDialogService"></param>
        /// <param name="newService"></param>
        /// <param name="schedulingDetailsGridUCViewModel"></param>
        /// <param name="userDefinedValuesHelper"></param>
        /// <param name="groupService"></param>
        public ProjectDeliveryGroupViewModel(IProjectsController controller,
                                             IStructureService structureService,
                                             IEventAggregator eventAggregator,
                                             ICommonDialogService commonDialogService,
                                             IProjectsDialogService projectsDialogService,
                                             NewService newService, SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
                                             UserDefinedValuesHelper userDefinedValuesHelper,
                                             GroupService groupService, AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger)
            : base(controller, structureService, eventAggregator, commonDialogService, projectsDialogService, newService, schedulingDetailsGridUCViewModel, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
        {
        }

        /// <summary>
        /// To be call whenever the assigned groups' column is sorted.
        /// </summary>
        public void OnAssignedItemsGridColumnSorted()
        {
            // Sorting changes the order of AssignedGroups; MoveWithinGroup ignores its indexes and
            // rebuilds from that order, so null is enough.
            MoveWithinGroup(null);
        }

        /// <summary>
        /// Item1 must be a StructureGroupWrapper, because the direct cast throws otherwise; Item2
        /// is the position in GroupItems where the group is inserted.
        /// </summary>
        protected override void AddToAssignedGroup(Tuple<object, int> groupAndIndex)
        {
            var groupWrapper = (StructureGroupWrapper)groupAndIndex.Item1;
            var group = groupWrapper.StructureGroup;

            // The item is inserted at the drop index before the existence check. If the group was
            // deleted meanwhile, it leaves the group items and AssignedGroups and is reported.
            Group.GroupItems.Insert(groupAndIndex.Item2, group);

            // The check goes through GroupManagerBC, so a group deleted by another user is caught
            // even though it is still shown locally.
            if (!ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().ValidateExistenceForGroup(group))
            {
                Group.GroupItems.Remove(group);
                AssignedGroups.Remove(groupWrapper);
                var brokenRuleCollection = new List<BrokenRule>();
                brokenRuleCollection.Add(new GroupsValidationBrokenRule(string.Format(LormeNix.ProjectManagement.Resources.Resource.MultiUser_StructureDeliveryGroup_Deleted, group.Reference)));
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRuleCollection);
            }
        }

        /// <summary>
        /// The group leaves GroupItems whether or not it still exists, and HasChanges is set in
        /// both cases.
        /// </summary>
        protected override void RemoveFromAssignedGroup(object o)
        {
            var brokenRuleCollection = new List<BrokenRule>();
            var groupWrapper = o as StructureGroupWrapper;
            var group = groupWrapper.StructureGroup;
            Group.GroupItems.Remove(group);

            if (!ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().ValidateExistenceForGroup(group))
            {
                // A deleted group is also dropped from the available list so it cannot be assigned
                // again, and the error names its reference.
                AvailableGroups.Remove(groupWrapper);
                brokenRuleCollection.Add(new GroupsValidationBrokenRule(string.Format(LormeNix.ProjectManagement.Resources.Resource.MultiUser_StructureDeliveryGroup_Deleted, group.Reference)));
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRuleCollection);
            }

            HasChanges = true;
        }

        /// <summary>
        /// Ignores moveIndexes: GroupItems is cleared and refilled in AssignedGroups order, so the
        /// stored order always follows the displayed assigned list.
        /// </summary>
        protected override void MoveWithinGroup(Tuple<int, int> moveIndexes)
        {
            Group.GroupItems.Clear();
            foreach (var groupWrapper in AssignedGroups)
            {
                Group.GroupItems.Add(groupWrapper.StructureGroup);
            }
            HasChanges = true;
        }


        #endregion

    }
}
