/*
 * Base view model for a project group's structure-group membership, kept as two observable lists
 * (available and assigned) of wrappers that pair each structure group with its related data from
 * the group manager. Refresh reloads both lists and then runs a hook for derived classes.
 * RefreshView instead reloads only the available list, pruning the group's own items against it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Projects.UI.Shared;
using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Groups
{
	public abstract class ProjectGroupViewModel : SchedulableGroupViewModel
	{
		/// <summary>
		/// Both lists are readonly and only refilled by Clear and Add, so anything bound to them
		/// keeps the same collection instance.
		/// </summary>
		private readonly ObservableCollection<StructureGroupWrapper> _availableGroups = new ObservableCollection<StructureGroupWrapper>();
		private readonly ObservableCollection<StructureGroupWrapper> _assignedGroups = new ObservableCollection<StructureGroupWrapper>();

		public ProjectGroupViewModel(IProjectsController controller, IStructureService structureService, IEventAggregator eventAggregator,
			ICommonDialogService commonDialogService, IProjectsDialogService projectsDialogService, NewService newService, SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
			UserDefinedValuesHelper userDefinedValuesHelper, GroupService groupService, AuditManager auditManager, DefaultTrackingPointMessenger trackingPointMessenger)
			: base(controller, structureService, eventAggregator, commonDialogService, projectsDialogService, newService, schedulingDetailsGridUCViewModel, Resource.DeliveryGroups_AvailableGroupsHeader,
				   Resource.DeliveryGroups_AssignedGroupsHeader, userDefinedValuesHelper, groupService, auditManager, trackingPointMessenger)
		{
		}

		public ObservableCollection<StructureGroupWrapper> AvailableGroups
		{
			get { return _availableGroups; }
		}

		public ObservableCollection<StructureGroupWrapper> AssignedGroups
		{
			get { return _assignedGroups; }
		}

		/// <summary>
		/// Grids are filled before the child-control hook runs, so overrides see current lists.
		/// </summary>
		public override void Refresh()
		{
			SetDataSourceForGrids();
			RefreshChildControls();
		}

		protected override void RefreshView()
		{
			IList<KeyValuePair<StructureGroup, RelatedGroupData>> availableStructureGroups = GetAvailableGroupsFromDatabase();

			// With no cached entry, every assigned item goes through the check below.
			ProjectGroup cachedProjGroup = (ProjectGroup) EntityCacheFactory.Instance.GetCache<ProjectGroup>().GetValue(Group.Id);

			// Iterates backwards because items may be removed from Group.GroupItems inside the
			// loop; a forward loop would skip the element after each removal.
			for (int i = Group.GroupItems.Count - 1; i >= 0; i--)
			{
				StructureGroup assignedGroup = Group.GroupItems[i] as StructureGroup;

				// Items already in the cached group are skipped and stay in the available list.
				// Example: group holds A and B, cache holds A, database offers B and C; A is
				// skipped, B is taken out of the offered list, and only C is shown as available.
				if (cachedProjGroup == null || (cachedProjGroup != null && !cachedProjGroup.GroupItems.Contains(assignedGroup)))
				{
					// Matching is by EntityId, not by reference, so separately loaded instances of
					// the same group still match.
					StructureGroup availableGroup = availableStructureGroups.FirstOrDefault(avg => avg.Key.EntityId == assignedGroup.EntityId).Key;
					if (availableGroup == null)
					{
						// An assigned item the database no longer offers is dropped from the group
						// itself.
						Group.GroupItems.Remove(assignedGroup);
						continue;
					}

					availableStructureGroups.Remove(availableStructureGroups.FirstOrDefault(kvp => kvp.Key.EntityId == availableGroup.EntityId));
				}
			}

			PopulateAvailableGroups(availableStructureGroups);
		}

		protected void SetDataSourceForGrids()
		{
			IList<KeyValuePair<StructureGroup, RelatedGroupData>> availableStructureGroups = GetAvailableGroupsFromDatabase();
			PopulateAvailableGroups(availableStructureGroups);

			// Related data for assigned groups comes from a separate manager call than the
			// available list.
			IList<RelatedGroupData> assignedGroupsData = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetRelatedGroupOnlyDataForProjectGroup(Group as ProjectGroup);
			PopulateAssignedGroups((IList<StructureGroup>)Group.GroupItems, assignedGroupsData);
		}

		/// <summary>
		/// Empty by default; derived classes override it to refresh their own controls after the
		/// grids.
		/// </summary>
		protected virtual void RefreshChildControls()
		{

		}

		protected IList<KeyValuePair<StructureGroup, RelatedGroupData>> GetAvailableGroupsFromDatabase()
		{
			IList<KeyValuePair<StructureGroup, RelatedGroupData>> availableStructureGroups =
				ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetAvailableStructureGroups(Group);

			return availableStructureGroups;
		}

		protected void PopulateAssignedGroups(IList<StructureGroup> structureGroups, IList<RelatedGroupData> relatedGroupData)
		{
			_assignedGroups.Clear();
			foreach (StructureGroup structureGroup in structureGroups)
			{
				// When no related data matches the group's EntityId, the wrapper is built with
				// null.
				RelatedGroupData gData = relatedGroupData.FirstOrDefault(relData => relData.StructureGroupId == structureGroup.EntityId);
				_assignedGroups.Add(new StructureGroupWrapper(structureGroup, gData));
			}
		}

		/// <summary>
		/// Wrappers are added in the input order, so the list mirrors the manager's ordering.
		/// </summary>
		protected void PopulateAvailableGroups(IList<KeyValuePair<StructureGroup, RelatedGroupData>> structureGroupsWithRelatedData)
		{
			_availableGroups.Clear();
			foreach (KeyValuePair<StructureGroup, RelatedGroupData> keyValPair in structureGroupsWithRelatedData)
				_availableGroups.Add(new StructureGroupWrapper(keyValPair.Key, keyValPair.Value));
		}


	}
}
