using DevExpress.Mvvm.POCO;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.ViewModel.Interfaces;
using LormeNix.Common.UI.Views.FacilityConfig.Scheduling;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Utility;
using LormeNix.Foundation.UI.ViewModel;
using System.Threading.Tasks;
using System.Linq;
using System;
using LormeNix.Foundation.UI.Utility.ComponentModel;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
	public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>, IViewModel
	{
		#region Custom functions

		/// <summary>
		/// Returns true, after showing an error, when a production schedule in a checked facility
		/// still refers to this point.
		/// </summary>
		private bool IsTrackingPointUsedForProductionScheduleTrackingPoint(TrackingPointDefinition trackingPointDef, bool isChecked, bool checkCurrentFacilityOnly, string singleFacilityErrorMsg, string multiFacilityErrorMsg)
		{
			bool isExistingInOtherFacilities = false;
			// The usage check only applies when deactivating a point. Activating a point always
			// passes.
			if (!isChecked)
			{
				List<String> inaccessibleFacilities = new List<String>();
				foreach (Facility facility in _facilities)
				{
					// When limited to the current facility, every other facility is skipped, so
					// the single-facility message is used.
					if (checkCurrentFacilityOnly && (facility.Id == _facility.Id) == false)
					{
						continue;
					}

					if (facility.ProductionScheduleTrackingPoints.FirstOrDefault(pstp => pstp.TrackingPointDefinitionId == trackingPointDef.Id) != null)
					{
						inaccessibleFacilities.Add(facility.Name);
					}
				}

				if (inaccessibleFacilities.Any())
				{
					string errorMessage;
					// With one facility, naming the facility adds nothing, so the message that
					// only carries the point name is used.
					if (_facilities.Count == 1 || checkCurrentFacilityOnly)
					{
						errorMessage = string.Format(singleFacilityErrorMsg,
							trackingPointDef.Name);
					}
					else
					{
						errorMessage = string.Format(multiFacilityErrorMsg,
							trackingPointDef.Name, string.Join(", ", inaccessibleFacilities)); 
					}

					MessageBoxEx.ShowErrorMessage(errorMessage);
					isExistingInOtherFacilities = true;
				}
			}

			return isExistingInOtherFacilities;
		}

		// Find the initial group in a heirarchy by navigating up the heirarchy of parents.
		private TrackingPointDefinitionGroup GetRootGroup(TrackingPointDefinitionGroup groupChanged)
		{
			// Returns the instance held in TrackingPointGroups, not the one passed in. The
			// recursion relies on every non-root group having Parent set.
			if (groupChanged.ParentId == null)
			{
				return TrackingPointGroups.First(tpdg => groupChanged.Id == tpdg.Id);
			}
			return GetRootGroup(groupChanged.Parent);
		}

		/// <summary> Used when changing the isActive state of a tracking point. Sets all tpd's and group pieces to checked or unchecked </summary>
		private void RebuildCheckStateDictionary(TrackingPointDefinitionGroup group)
		{
			if (group.Parent != null)
			{
				group = GetRootGroup(group);
			}
			// The root's state is rebuilt from the root of the hierarchy, so a change deep in a
			// subgroup also refreshes its siblings and the top group.
			bool? current = BuildCheckedGroupsList(group, _facility);
			List<bool?> newValues = new List<bool?>();
			foreach (TrackingPointDefinitionGroup subGroup in group.SubGroups)
			{
				bool? newGroupCheck = BuildCheckedGroupsList(subGroup, _facility);
				StoreActiveCheckState(subGroup.Id, newGroupCheck);
				newValues.Add(newGroupCheck);
			}

			if (current != null)
			{
				// Any indeterminate subgroup, or any subgroup whose state differs from the root's
				// own points, makes the root indeterminate. The HasValue test runs first, so
				// s.Value is only read on non-null entries.
				if (newValues.Any(s => !s.HasValue) || newValues.Any(s => s.Value != current.Value))
				{
					current = null;
				}

				// Handle edge case where only subgroup has trackingPointDefinitions set to active and all of those tpd are active then set top group to be active
				if (!group.TrackingPointDefinitions.Any() && newValues.All(s => s == true))
				{
					current = true;
				}
			}
			StoreActiveCheckState(group.Id, current);
			OnPropertyChanged(() => TrackingPointActiveStateDictionary);
		}

		private bool CanMoveItem(ITrackingDefinition trackingDefinition, bool moveUp)
		{
			bool canMove = false;
			if (trackingDefinition != null)
			{
				if (trackingDefinition is TrackingPointDefinition trackingPointDef)
				{
					TrackingPointDefinitionGroup currentGroup = _trackingPointDefinitionManagerBC.GetTrackingPointDefinitionGroup(trackingPointDef, _clonedGroups);
					canMove = CanMoveTrackingPoint(trackingPointDef, currentGroup, moveUp);
				}
				else if (trackingDefinition is TrackingPointDefinitionGroup group)
				{
					if (group.ParentId == null)
					{
						canMove = CanMoveGroup(group, _trackingPointGroups, moveUp);
					}
					else
					{
						// A subgroup moves only among its siblings. The parent is looked up among
						// the top-level groups, so this handles a single level of nesting only.
						canMove = CanMoveGroup(group, (_trackingPointGroups.Single(x => x.Id == group.ParentId)).SubGroups, moveUp);
					}
				}
			}

			return canMove;
		}
		
		private void MoveItem(ITrackingDefinition trackingDefinition, bool moveUp)
		{
			if (trackingDefinition is TrackingPointDefinition trackingPointDef)
			{
				TrackingPointDefinitionGroup currentGroup = _trackingPointDefinitionManagerBC.GetTrackingPointDefinitionGroup(trackingPointDef, _clonedGroups);
				MoveTrackingPoint(trackingPointDef, currentGroup, moveUp);
				// The point is re-applied with its own IsActive value so its active state follows
				// it into the new group before the group check states are rebuilt.
				CheckBoxCheckChanged(new object[] { trackingPointDef, trackingPointDef.IsActive });
				RebuildCheckStateDictionary(currentGroup);
			}
			else if (trackingDefinition is TrackingPointDefinitionGroup group)
			{
				if (group.ParentId == null)
				{
					MoveGroup(group, _trackingPointGroups, moveUp);
				}
				else
				{
					MoveGroup(group, (_trackingPointGroups.Single(x => x.Id == group.ParentId)).SubGroups, moveUp);
				}
			}

			UpdateCommands();
		}

		private bool CanMoveTrackingPoint(TrackingPointDefinition currentTrackingPointDefinition, TrackingPointDefinitionGroup currentGroup, bool moveUp)
		{
			// If tracking point can't be moved within its group, we need to find the previous/next group.
			if (!CanMoveTrackingPointWithinGroup(currentTrackingPointDefinition, currentGroup, moveUp))
			{
				TrackingPointDefinitionGroup nextGroup = GetNextGroup(currentGroup, moveUp);
				// A move across groups is only offered when the neighbouring group in the tree
				// also resolves through the group manager by its Id.
				TrackingPointDefinitionGroup targetGroup = nextGroup != null ? _tpdgManagerBC.Get(GetNextGroup(currentGroup, moveUp).Id) : null;
				return targetGroup != null;
			}

			return true;
		}

		private void MoveTrackingPoint(TrackingPointDefinition currentTrackingPointDefinition, TrackingPointDefinitionGroup currentGroup, bool moveUp)
		{
			if (CanMoveTrackingPointWithinGroup(currentTrackingPointDefinition, currentGroup, moveUp))
			{
				MoveTrackingPointWithinGroup(currentTrackingPointDefinition, currentGroup, moveUp);
			}
			else
			{
				// Have to resync to have a complete picture of tpd location throughout the tree. Go down the branch of the tree that the tpd is going.
				_trackingPointDefinitionManagerBC.SynchronizeRelatedTrackingPointDefinitionsAtDifferentLevels(_clonedGroups, false);
				TrackingPointDefinitionGroup nextGroup = GetNextGroup(currentGroup, moveUp);
				_tpdgManagerBC.ChangeGroupForTrackingPointDefinition(_clonedGroups, currentGroup, nextGroup, currentTrackingPointDefinition, moveUp);
				View.ExpandGroup(nextGroup);
			}

			// This flag is set even for a move within a group, unlike MoveGroup, which only sets
			// HasChanges.
			_isTrackingPointMoved = true;
			View.SetSelectedItem(currentTrackingPointDefinition);
			HasChanges = true;
		}

		private bool CanMoveTrackingPointWithinGroup(TrackingPointDefinition trackingPointToMove, TrackingPointDefinitionGroup group, bool moveUp)
		{
			bool canMove = false;
			// Get Position in Group. This is used if there is a tracking point in the group to swap it with
			int idx = group.TrackingPointDefinitions.IndexOf(trackingPointToMove);
			if (idx >= 0)
			{
				// For a move up, the neighbour index is idx - 1, so the first item cannot move up.
				// For a move down, it is idx + 1, so the last item cannot move down. A point that
				// is not in the group (idx -1) cannot move at all.
				int newIdx = moveUp ? idx - 1 : idx + 1;
				if (newIdx >= 0 && newIdx < group.TrackingPointDefinitions.Count)
				{
					canMove = true;
				}
			}

			return canMove;
		}

		private void MoveTrackingPointWithinGroup(TrackingPointDefinition trackingPointToMove, TrackingPointDefinitionGroup group, bool moveUp)
		{
			// Get Position in Group. This is used if there is a tracking point in the group to swap it with
			int idx = group.TrackingPointDefinitions.IndexOf(trackingPointToMove);

			// get the neighbor in the direction of the move
			int newIdx = moveUp ? idx - 1 : idx + 1;

			// swap the values of the Local Order List value
			byte temp = group.TrackingPointDefinitions[newIdx].ListOrder;
			// ListOrder values are swapped rather than renumbered, so the set of orders in the
			// group stays the same. For example, orders 3 and 4 become 4 and 3.
			group.TrackingPointDefinitions[newIdx].ListOrder = trackingPointToMove.ListOrder;
			trackingPointToMove.ListOrder = temp;

			// physically move them in the group
			group.TrackingPointDefinitions.Move(idx, newIdx);
		}

		/// <summary>
		/// This walks the tree in display order. Moving up from a top-level group goes to the last
		/// subgroup of the previous top-level group, if it has one. Moving up from the first
		/// subgroup goes to its parent. Moving down from a top-level group goes to its first
		/// subgroup. Moving down from the last subgroup goes to the next top-level group. The
		/// method returns null at either end of the tree.
		/// </summary>
		private TrackingPointDefinitionGroup GetNextGroup(TrackingPointDefinitionGroup currentGroup, bool moveUp)
		{
			TrackingPointDefinitionGroup nextGroup = null;
			// Use this instead of .nextGroup since this handles parent groups and subgroups. The manager function only returns subgroups.
			if (moveUp)
			{
				if (currentGroup.ParentId == null)
				{
					int idx = _trackingPointGroups.IndexOf(currentGroup) - 1;
					if (idx >= 0)
					{
						nextGroup = _trackingPointGroups[idx];
						if (nextGroup.SubGroups.Any())
						{
							// The group is expanded here, while looking for the target, so the
							// point is visible once it lands in the nested subgroup.
							View.ExpandGroup(nextGroup);
							nextGroup = nextGroup.SubGroups.Last();
						}
					}
				}
				else
				{
					TrackingPointDefinitionGroup parentGroup = _trackingPointGroups.Single(x => x.Id == currentGroup.ParentId);
					int idx = parentGroup.SubGroups.IndexOf(currentGroup) - 1;
					if (idx >= 0)
					{
						nextGroup = parentGroup.SubGroups[idx];
					}
					else
					{
						// move to the parent and expand it to access the TrackingPoints within
						nextGroup = parentGroup;
					}
				}
			}
			else
			{
				if (currentGroup.ParentId == null)
				{
					nextGroup = currentGroup.SubGroups.FirstOrDefault();
					if (nextGroup == null)
					{
						int idx = _trackingPointGroups.IndexOf(currentGroup) + 1;
						if (idx < _trackingPointGroups.Count)
						{
							nextGroup = _trackingPointGroups[idx];
						}
					}
				}
				else
				{
					TrackingPointDefinitionGroup parentGroup = _trackingPointGroups.Single(x => x.Id == currentGroup.ParentId);
					int idx = parentGroup.SubGroups.IndexOf(currentGroup) + 1;
					if (idx < parentGroup.SubGroups.Count)
					{
						nextGroup = parentGroup.SubGroups[idx];
					}
					else
					{
						idx = _trackingPointGroups.IndexOf(parentGroup) + 1;
						if (idx < _trackingPointGroups.Count)
						{
							nextGroup = _trackingPointGroups[idx];
						}
					}
				}
			}

			return nextGroup;
		}

		private bool CanMoveGroup(TrackingPointDefinitionGroup groupToMove, ObservableCollection<TrackingPointDefinitionGroup> groups, bool moveUp)
		{
			bool canMove = false;
			// Get Position in Enumerable
			int idx = groups.IndexOf(groupToMove);
			if (idx >= 0)
			{
				int newIdx = moveUp ? idx - 1 : idx + 1;
				if (newIdx >= 0 && newIdx < groups.Count)
				{
					canMove = true;
				}
			}

			return canMove;
		}

		private void MoveGroup(TrackingPointDefinitionGroup groupToMove, ObservableCollection<TrackingPointDefinitionGroup> groups, bool moveUp)
		{
			// Get Position in Enumerable
			int idx = groups.IndexOf(groupToMove);

			// get the neighbor in the direction of the move
			int newIdx = moveUp ? idx - 1 : idx + 1;

			// swap the values of the Listorder list value
			byte tempOrder = groups[newIdx].ListOrder;
			groups[newIdx].ListOrder = groupToMove.ListOrder;
			groupToMove.ListOrder = tempOrder;

			// physically move them in the collection
			groups.Move(idx, newIdx);

			View.SetSelectedItem(groupToMove);

			HasChanges = true;
		}

		private bool IsSavedTrackingPointGroup(TrackingPointDefinitionGroup group)
		{
			bool result = false;
			// A group counts as saved only if it is in the top-level list or is a direct subgroup
			// of a top-level group.
			if (group.Parent == null)
			{
				result = TrackingPointGroups.Contains(group);
			}
			else
			{
				result = TrackingPointGroups.Any(x => x.SubGroups.Contains(group));
			}

			return result;
		}

		private void SwitchModeForNewEntity()
		{
			HasChanges = true;
			_isAddingNewEntity = true;
			Mode = Mode.Edit;
		}

		private void RefreshParentsView()
		{
			// This prevents the next search from finding stale data
			_parentTrackingPointDefinitions.Clear();
			// Perform Lookup
			if (SelectedTrackingPointDefinition != null)
			{
				// Find all tracking point definitions that are in the tree structure already
				IEnumerable<TrackingPointDefinition> treeStructureTrackingPoints = ClonedGroups.SelectMany(x => x.TrackingPointDefinitions)
					.Union(ClonedGroups.SelectMany(x => x.SubGroups).SelectMany(x => x.TrackingPointDefinitions));
				// If we already have the parents, just re-use them
				foreach (Guid id in SelectedTrackingPointDefinition.ParentsIds)
				{
					TrackingPointDefinition tpd = treeStructureTrackingPoints.FirstOrDefault(x => x.Id == id);
					if (tpd != null)
					{
						// Add a found tracking point to parent list
						_parentTrackingPointDefinitions.Add(tpd);
					}
				}
			}
		}

        /// <summary> Promptly asks the user if they would like to save their changes if it has been edited, returns true if their changes are complete </summary>
        /// <returns>returns true if changes are complete</returns>
        private async Task<bool> ExecuteCancelChanges()
        {
            bool cancelComplete = false;
            // A new, unsaved entity, or an entity with no edits, returns false without prompting.
            if (_isAddingNewEntity == false && HasChanges)
            {
                cancelComplete = await CancelChanges();
            }

            return cancelComplete;
        }

		/// <summary>
		/// Walks the predecessor graph, or the independent graph when checkPredecessors is false,
		/// from candidatePredecessor and returns true if trackingPointDefinition is reachable, so
		/// linking them would close a loop. The walk does not stop at the first hit and keeps no
		/// visited set.
		/// </summary>
		private bool IsPredecessorCircle(TrackingPointDefinition trackingPointDefinition, TrackingPointDefinition candidatePredecessor, bool checkPredecessors)
		{
			bool isCircle = false;
			foreach (TrackingPointDefinition tpd in checkPredecessors ? candidatePredecessor.PredecessorTrackingPointDefinitions : candidatePredecessor.IndependentTrackingPointDefinitions)
			{
				if (tpd.Id == trackingPointDefinition.Id)
				{
					isCircle = true;
				}
				else
				{
					bool result = IsPredecessorCircle(trackingPointDefinition, tpd, checkPredecessors);
					if (result)
					{
						isCircle = result;
					}
				}
			}
			return isCircle;
		}

		private TrackingPointDefinition GetCloneTrackingPoint(
			TrackingPointDefinition trackingPointDefinition)
		{
			// We ONLY clone the data in _clonedGroups
			return _clonedGroups.SelectMany(x => x.TrackingPointDefinitions)
				.Concat(_clonedGroups.SelectMany(x => x.SubGroups)
					.SelectMany(x => x.TrackingPointDefinitions)).Single(x => x.Id == trackingPointDefinition.Id);
		}
		#endregion
	}
}
