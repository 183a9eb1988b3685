/*
 * Covers the scheduling and optimization side of tracking-point configuration. It counts
 * non-banding-pack children, loads the active selection-list items for a category, and assigns a
 * scheduled date to the selected facility tracking point, prompting when another entry already
 * holds that date. It also caps how many definitions may be flattened. CheckShouldSave compares
 * the edited groups in _clonedGroups with freshly loaded copies, asks the user to confirm
 * flattening and job-restrictor changes, and leaves the changed restrictor Ids in
 * _restrictorTPsTurnedOn and _restrictorTPsTurnedOff. Definitions are reached through top-level
 * groups and one level of sub-groups.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.UI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using AdministrationResource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling;

public sealed partial class ConfigureTrackingPointsViewModel : AsyncSavableBaseViewModel, ISyncOnDemand, IAdminLockable, IViewAware<IConfigureTrackingPoints>, IViewModel
{
	private int CountChildrenWithoutBandingPack(TrackingPointDefinition parent)
	{
		// Result is the child count minus children whose Id is also a BandingPack-level
		// definition; e.g. 5 children with 2 banding packs gives 3.
		int num = parent.Children.Count;
		IEnumerable<TrackingPointDefinition> enumerable = _trackingPointDefinitionManagerBC.GetTrackingPointDefinitionsForLevel(BusinessObjectType.BandingPack);
		// Intersect yields distinct Ids, so a repeated child Id is subtracted only once.
		IEnumerable<Guid> enumerable2 = parent.Children.Select((TrackingPointDefinition x) => x.Id).Intersect(enumerable.Select((TrackingPointDefinition z) => z.Id));
		if (enumerable2.Any())
		{
			num -= enumerable2.Count();
		}
		return num;
	}

	private void SelectionListCategoryChanged(object param)
	{
		if (param != null)
		{
			// The command parameter is expected to be the category's Guid.
			Guid categoryTypeId = (Guid)param;
			// Only active items are offered, in their configured ItemOrder.
			SelectionListItems = (from item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(categoryTypeId)
				where item.IsActive
				orderby item.ItemOrder
				select item).ToList();
			// Raised so bindings on the selected facility entry re-read after the list is
			// replaced.
			OnPropertyChanged(() => SelectedTrackingPointFacility);
		}
	}

	private void ScheduledDateChanged(ApplicationSelectionListItem item)
	{
		// A null item or one with an empty Id is ignored, as is re-choosing the date already held.
		if (item != null && item.Id != Guid.Empty)
		{
			Guid id = item.Id;
			Guid? scheduledDateId = _selectedTrackingPointFacility.ScheduledDateId;
			if (!scheduledDateId.HasValue || id != scheduledDateId.GetValueOrDefault())
			{
				bool flag = true;
				// Looks for another facility entry that already holds this date; only the first
				// match is handled because both branches break.
				foreach (TrackingPointFacility trackingPointFacility in _facility.TrackingPointFacilities)
				{
					scheduledDateId = trackingPointFacility.ScheduledDateId;
					id = item.Id;
					if (scheduledDateId.HasValue && scheduledDateId.GetValueOrDefault() == id && trackingPointFacility.Id != _selectedTrackingPointFacility.Id)
					{
						// Yes takes the date from the other entry by setting it to Guid.Empty; No
						// leaves flag false, so the selected entry keeps its old date.
						if (MessageBoxEx.ShowSaveMessageAndYesNoConfirmation(string.Format(Resource.ProjectPlanner_ScheduledDate, item.Value, trackingPointFacility.TrackingPointDefinition.Name, _selectedTrackingPointFacility.TrackingPointDefinition.Name)) == MessageBoxEx.ResultValue.Yes)
						{
							trackingPointFacility.ScheduledDateId = Guid.Empty;
							break;
						}
						flag = false;
						break;
					}
				}
				if (flag)
				{
					_selectedTrackingPointFacility.ScheduledDateId = item.Id;
					base.HasChanges = true;
				}
				// Raised even when the user declined, so the bound control shows the unchanged
				// value again.
				OnPropertyChanged(() => ScheduledDateId);
			}
		}
	}

	private void ViewTrackingPointUsage()
	{
		_adminDialogService.ShowTrackingPointDefinitionUsageDialog(SelectedBusinessObject, SelectedTrackingPointDefinition);
	}

	private void EvaluateOptimization(TrackingPointDefinition changedDefinition)
	{
		// Counts flattened definitions in every group, both directly held and in sub-groups.
		int num = _trackingPointGroups.SelectMany((TrackingPointDefinitionGroup sg) => from td in sg.SubGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(sg.TrackingPointDefinitions)
			where td.IsFlattened
			select td).Count();
		// At or below the limit of 32 the count fits in the byte property.
		if (num <= 32)
		{
			NumberOfOptimizedTrackingPoints = (byte)num;
			return;
		}
		// Over the limit, the definition just ticked is unticked and an error names the limit. The
		// stored count keeps its previous value, and with a null argument nothing is reverted.
		if (changedDefinition != null)
		{
			changedDefinition.IsFlattened = false;
			_commonDialogService.ShowErrorMessage(string.Format(AdministrationResource.TrackingPointDefinition_OptimizeLimitValidationMessage, 32));
		}
	}

	private bool CheckShouldSave()
	{
		bool flag = false;
		// First pass: finds whether any definition's IsFlattened differs from the stored copy,
		// stopping at the first difference.
		foreach (TrackingPointDefinitionGroup clonedGroup in _clonedGroups)
		{
			// Groups that no longer load by Id and DatabaseId are skipped, as are definitions not
			// found in the stored group.
			TrackingPointDefinitionGroup trackingPointDefinitionGroup = _tpdgManagerBC.Get(clonedGroup.Id, clonedGroup.DatabaseId);
			if (trackingPointDefinitionGroup == null)
			{
				continue;
			}
			IEnumerable<TrackingPointDefinition> enumerable = clonedGroup.SubGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(clonedGroup.TrackingPointDefinitions);
			IEnumerable<TrackingPointDefinition> source = trackingPointDefinitionGroup.SubGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(trackingPointDefinitionGroup.TrackingPointDefinitions);
			using IEnumerator<TrackingPointDefinition> enumerator = enumerable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				TrackingPointDefinition clonedTrackingPoint = enumerator.Current;
				TrackingPointDefinition trackingPointDefinition = source.FirstOrDefault((TrackingPointDefinition x) => x.Id == clonedTrackingPoint.Id);
				if (trackingPointDefinition != null && trackingPointDefinition.IsFlattened != clonedTrackingPoint.IsFlattened)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				break;
			}
		}
		bool flag2 = false;
		// Cleared up front so the sets only reflect this save attempt.
		_restrictorTPsTurnedOn.Clear();
		_restrictorTPsTurnedOff.Clear();
		// Second pass runs only when the restrictor column is shown. It records every changed
		// IsJobRestrictor Id, sorted by the edited value into turned-on or turned-off.
		if (DisplayRestrictorColumn)
		{
			foreach (TrackingPointDefinitionGroup clonedGroup2 in _clonedGroups)
			{
				TrackingPointDefinitionGroup trackingPointDefinitionGroup2 = _tpdgManagerBC.Get(clonedGroup2.Id, clonedGroup2.DatabaseId);
				if (trackingPointDefinitionGroup2 == null)
				{
					continue;
				}
				IEnumerable<TrackingPointDefinition> enumerable2 = clonedGroup2.SubGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(clonedGroup2.TrackingPointDefinitions);
				IEnumerable<TrackingPointDefinition> source2 = trackingPointDefinitionGroup2.SubGroups.SelectMany((TrackingPointDefinitionGroup x) => x.TrackingPointDefinitions).Concat(trackingPointDefinitionGroup2.TrackingPointDefinitions);
				using IEnumerator<TrackingPointDefinition> enumerator = enumerable2.GetEnumerator();
				while (enumerator.MoveNext())
				{
					TrackingPointDefinition clonedTrackingPoint2 = enumerator.Current;
					TrackingPointDefinition trackingPointDefinition = source2.FirstOrDefault((TrackingPointDefinition x) => x.Id == clonedTrackingPoint2.Id);
					if (trackingPointDefinition != null && trackingPointDefinition.IsJobRestrictor != clonedTrackingPoint2.IsJobRestrictor)
					{
						if (clonedTrackingPoint2.IsJobRestrictor)
						{
							_restrictorTPsTurnedOn.Add(clonedTrackingPoint2.Id);
						}
						else
						{
							_restrictorTPsTurnedOff.Add(clonedTrackingPoint2.Id);
						}
						flag2 = true;
					}
				}
			}
		}
		// Declining the optimization warning cancels the save: the sets are emptied and false is
		// returned.
		if (flag && !_commonDialogService.ShowWarningMessageWithYesNo(AdministrationResource.TrackingPointDefinition_SaveOptimization_Warning, AdministrationResource.TrackingPointDefinition_SaveOptimization_Question))
		{
			_restrictorTPsTurnedOn.Clear();
			_restrictorTPsTurnedOff.Clear();
			return false;
		}
		// Declining the restricted-jobs warning only empties the sets; the method still returns
		// true.
		if (flag2 && !_commonDialogService.ShowWarningMessageWithYesNo(AdministrationResource.TrackingPointDefinition_UpdateRestrictedJobs_Warning, AdministrationResource.TrackingPointDefinition_UpdateRestrictedJobs_Question))
		{
			_restrictorTPsTurnedOn.Clear();
			_restrictorTPsTurnedOff.Clear();
		}
		return true;
	}

	/// <summary>
	/// Finds where a definition sits among the cloned groups, matching by Id. It returns (group,
	/// null) for a direct member, (group, subGroup) for a sub-group member, and (null, null) when
	/// absent. Direct members of a group are checked before its sub-groups.
	/// </summary>
	private (TrackingPointDefinitionGroup trackingPointGroup, TrackingPointDefinitionGroup trackingPointSubGroup) GetTrackingPointDefinitionGroup(TrackingPointDefinition trackingPointDefinition)
	{
		foreach (TrackingPointDefinitionGroup clonedGroup in _clonedGroups)
		{
			foreach (TrackingPointDefinition trackingPointDefinition2 in clonedGroup.TrackingPointDefinitions)
			{
				if (trackingPointDefinition2.Id == trackingPointDefinition.Id)
				{
					return (trackingPointGroup: clonedGroup, trackingPointSubGroup: null);
				}
			}
			foreach (TrackingPointDefinitionGroup subGroup in clonedGroup.SubGroups)
			{
				foreach (TrackingPointDefinition trackingPointDefinition3 in subGroup.TrackingPointDefinitions)
				{
					if (trackingPointDefinition3.Id == trackingPointDefinition.Id)
					{
						return (trackingPointGroup: clonedGroup, trackingPointSubGroup: subGroup);
					}
				}
			}
		}
		return (trackingPointGroup: null, trackingPointSubGroup: null);
	}
}
