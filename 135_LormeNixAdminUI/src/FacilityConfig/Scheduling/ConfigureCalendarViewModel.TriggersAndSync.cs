/*
 * Keeps a calendar's trigger tracking points, its active flag and its
 * workstation-with-production-group sync in step with the user's edits. RefreshTriggerLists
 * rebuilds the three trigger choice lists from the tracking point definitions of the selected
 * calendar's scheduling level, setting Part and PushUnit definitions aside in
 * _trackingPointsOfStructureLevelGroups. RefreshTriggerCollection writes a chosen trigger into the
 * calendar's TriggerCollection and uses that set-aside list to pair a WorkOrder or Job trigger
 * with a same-named structure-level definition. The active-checkbox handlers ask the calendar
 * manager whether the tracking points are active before accepting a change, and refresh the
 * bindings when they reject it. Turning on workstation sync rebuilds the facility calendar's
 * workstation list and then the used-workstation state. Calendar selection and adding a calendar
 * both go through CancelChanges first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LormeNix.Administration.BusinessLogic.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.Scheduling;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Common.UI.ViewModel;
using System.Windows;
using Prism.Commands;
using LormeNix.Foundation.UI.Interfaces;
using System.Linq.Expressions;
using Prism.Events;
using System.Collections.Concurrent;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Common.BusinessEntities;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
	{
        /// <summary>
        /// Does nothing without a selected calendar. Without a cloned organization the lists are
        /// not rebuilt, but the sync and inactive-pruning steps still run on their current
        /// contents.
        /// </summary>
        private void RefreshTriggerLists()
        {
            if (_selectedCloneCalendar != null)
            {
                if (_cloneOfCurrentOrganization != null)
                {
                    // All four lists are cleared together before rebuilding, so repeated refreshes
                    // don't add duplicate entries.
                    _trackingPointsOfStructureLevelGroups.Clear();
                    _appearsOnToDoListTriggers.Clear();
                    _appearsOnScheduleTriggers.Clear();
                    _completedWorkOrderTriggers.Clear();

                    TrackingPointDefinitionGroupManagerBC trackingPointGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionGroupManagerBC, TrackingPointDefinitionGroup>();
                    TrackingPointDefinitionManagerBC trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();

                    IEnumerable<TrackingPointDefinitionGroup> groups = trackingPointGroupManagerBC.GetGroupsForBusinessLevel(_selectedCloneCalendar.SchedulingLevel);
                    IEnumerable<TrackingPointDefinition> trackingPoints = trackingPointManagerBC.GetTrackingPointDefinitionsForLevel(_selectedCloneCalendar.SchedulingLevel);

                    //if we found the work order, we need to get a copy of the tracking point and add it to the part & subpart tracking points
                    if (_selectedCloneCalendar.SchedulingLevel == BusinessObjectType.WorkOrder)
                    {
                        // A WorkOrder calendar also loads the Part-level definitions and groups,
                        // and the Job case below adds the PushUnit level in the same way. Each
                        // definition can then find its group in the loop.
                        trackingPoints = trackingPoints.Concat(trackingPointManagerBC.GetTrackingPointDefinitionsForLevel(BusinessObjectType.Part));
                        groups = groups.Concat(trackingPointGroupManagerBC.GetGroupsForBusinessLevel(BusinessObjectType.Part));
                    }
                    else if (_selectedCloneCalendar.SchedulingLevel == BusinessObjectType.Job)
                    {
                        trackingPoints = trackingPoints.Concat(trackingPointManagerBC.GetTrackingPointDefinitionsForLevel(BusinessObjectType.PushUnit));
                        groups = groups.Concat(trackingPointGroupManagerBC.GetGroupsForBusinessLevel(BusinessObjectType.PushUnit));
                    }

                    foreach (TrackingPointDefinition trackingPoint in trackingPoints)
                    {
                        // First throws InvalidOperationException if a definition's group id is not
                        // among the gathered groups, so every definition's group must come from
                        // one of the loaded levels.
                        TrackingPointDefinitionGroup trackingPointGroup = groups.First(group => group.Id == trackingPoint.TrackingPointDefinitionGroupId);
                        // Definitions in Part or PushUnit groups go only to the structure-level
                        // list and are not offered as choices; all others go into all three
                        // trigger lists. Example: a WorkOrder calendar with one WorkOrder
                        // definition and one Part definition offers only the WorkOrder one.
                        if (trackingPointGroup.BusinessObjectType == BusinessObjectType.Part || trackingPointGroup.BusinessObjectType == BusinessObjectType.PushUnit)
                        {
                            _trackingPointsOfStructureLevelGroups.Add(trackingPoint); // These will be available for scheduling purposes however at full unit level
                        }
                        else
                        {
                            _appearsOnToDoListTriggers.Add(trackingPoint);
                            _appearsOnScheduleTriggers.Add(trackingPoint);
                            _completedWorkOrderTriggers.Add(trackingPoint);
                        }
                    }
                }
                // Pruning runs after SynchronizeTriggersForDisplay and spares the currently
                // selected triggers, so an inactive trigger that is already chosen stays in the
                // lists.
                SynchronizeTriggersForDisplay();
                RemoveInactiveTrackingPoints(_appearsOnToDoListTriggers);
                RemoveInactiveTrackingPoints(_appearsOnScheduleTriggers);
                RemoveInactiveTrackingPoints(_completedWorkOrderTriggers);
            }
        }

        /// <summary>
        /// Removes inactive definitions from one trigger list, except any that is currently chosen
        /// as one of the three triggers. Candidates are first copied into a separate list because
        /// removing from the collection while enumerating it would throw.
        /// </summary>
        private void RemoveInactiveTrackingPoints(Collection<TrackingPointDefinition> availableTriggers)
        {
            List<TrackingPointDefinition> needToRemove = availableTriggers.Where(x => !x.IsActive).ToList();
            // Taking the selected triggers off the candidate list spares them. A trigger selected
            // for a different trigger type is also spared in this list.
            needToRemove.Remove(_selectedAppearsOnToDoListTrigger);
            needToRemove.Remove(_selectedAppearsOnScheduleTrigger);
            needToRemove.Remove(_selectedCompletedWorkOrderTrigger);
            
            foreach(TrackingPointDefinition trackingPointDefinition in needToRemove)
            {
                availableTriggers.Remove(trackingPointDefinition);
            }
        }


        /// <summary>
        /// Writes the chosen definition for one trigger type into TriggerCollection. A null choice
        /// clears every entry of that type, an existing type is repointed, and a type with no
        /// entries gets new ones.
        /// </summary>
        private void RefreshTriggerCollection(TrackingPointDefinition trackingPointDefinition, CalendarTriggerType calendarTriggerType)
        {
            // Calendar may be null when editing on demand
            if (_selectedCloneCalendar != null)
            {
                if (trackingPointDefinition == null)
                {
                    // Remove all the tracking points of the designated trigger type
                    foreach (CalendarTrackingPoint calendarTrackingPoint in _selectedCloneCalendar.TriggerCollection.Where(tc => tc.TriggerType.Equals(calendarTriggerType)).ToList())
                    {
                        // The loop walks a ToList snapshot, so removing from TriggerCollection
                        // does not break the enumeration.
                        _selectedCloneCalendar.TriggerCollection.Remove(calendarTrackingPoint);
                    }
                }
                else
                {
                    // This query is lazy and is evaluated by Any and again inside
                    // ModifyCalendarTrackingPoints. That method only changes entries and never
                    // adds or removes any, so both passes see the same entries.
                    IEnumerable<CalendarTrackingPoint> oldCalendarTrackingPoints = _selectedCloneCalendar.TriggerCollection.Where(x => x.TriggerType == calendarTriggerType);
                    // if the calendarTrackingPoints are already set, change the value of the tracking point
                    if (oldCalendarTrackingPoints.Any())
                    {
                        ModifyCalendarTrackingPoints(trackingPointDefinition, oldCalendarTrackingPoints);
                    }
                    // if the calendarTrackingPoints are not set, create new ones
                    else
                    {
                        AddNewCalendarTrackingPoints(trackingPointDefinition, calendarTriggerType);
                    }
                }
            }
        }

        /// <summary>
        /// Repoints every entry of one trigger type. An entry that now refers to a structure-level
        /// definition gets the structure-level definition with the same name as the new choice, so
        /// paired entries stay paired. Every other entry gets the choice itself.
        /// </summary>
        private void ModifyCalendarTrackingPoints(TrackingPointDefinition trackingPointDefinition,
            IEnumerable<CalendarTrackingPoint> calendarTrackingPoints)
        {
            foreach (CalendarTrackingPoint calendarTrackingPoint in calendarTrackingPoints)
            {
                if (_trackingPointsOfStructureLevelGroups.Any(x => x.Id == calendarTrackingPoint.ConfigureTrackingPointId))
                {
                    TrackingPointDefinition duplicatedTrackingPoint =
                        _trackingPointsOfStructureLevelGroups.First(x => x.Name == trackingPointDefinition.Name);
                    ModifyCalendarTrackingPoint(duplicatedTrackingPoint, calendarTrackingPoint);
                }
                else
                {
                    ModifyCalendarTrackingPoint(trackingPointDefinition, calendarTrackingPoint);
                }
            }
        }

        private void ModifyCalendarTrackingPoint(TrackingPointDefinition trackingPointDefinition,
            CalendarTrackingPoint calendarTrackingPoint)
        {
            // Both the reference and its Id are set together, so the entry never points at one
            // definition while holding another's Id.
            calendarTrackingPoint.ConfigureTrackingPoint = trackingPointDefinition;
            calendarTrackingPoint.ConfigureTrackingPointId = trackingPointDefinition.Id;
        }

        /// <summary>
        /// WorkOrder and Job calendars get two entries per trigger type: one for the same-named
        /// structure-level definition and one for the chosen definition. Other levels get only the
        /// chosen one. The name lookup throws if there is no match.
        /// </summary>
        private void AddNewCalendarTrackingPoints(TrackingPointDefinition trackingPointDefinition,
            CalendarTriggerType calendarTriggerType)
        {
            if (_selectedCloneCalendar.SchedulingLevel == BusinessObjectType.WorkOrder ||
                _selectedCloneCalendar.SchedulingLevel == BusinessObjectType.Job)
            {
                TrackingPointDefinition duplicatedTrackingPoint =
                    _trackingPointsOfStructureLevelGroups.First(x => x.Name == trackingPointDefinition.Name);
                AddNewCalendarTrackingPoint(duplicatedTrackingPoint, calendarTriggerType);
            }
            AddNewCalendarTrackingPoint(trackingPointDefinition, calendarTriggerType);
        }

        private void AddNewCalendarTrackingPoint(TrackingPointDefinition trackingPointDefinition,
            CalendarTriggerType calendarTriggerType)
        {
            // Each new entry is linked to the selected calendar by its Id and to the definition by
            // both reference and Id.
            CalendarTrackingPoint calendarTrackingPoint = new CalendarTrackingPoint();
            calendarTrackingPoint.ConfigureCalendarId = _selectedCloneCalendar.Id;
            calendarTrackingPoint.ConfigureTrackingPointId = trackingPointDefinition.Id;
            calendarTrackingPoint.ConfigureTrackingPoint = trackingPointDefinition;
            calendarTrackingPoint.TriggerType = calendarTriggerType;
            _selectedCloneCalendar.TriggerCollection.Add(calendarTrackingPoint);
        }

        private void ActiveCheckboxToggled()
        {
            // Even though more checking will be done when saving a check that the calendar tracking points are active
            // will happen when selecting the IsActive CheckBox for the given Calendar because if it's not IsActive, the
            // Calendar tracking points will be in a bad/unusable state.
            if (_selectedFacilityCalendar.IsActive)
            {
                // The cast assumes the cloned organization is a Facility and throws otherwise. The
                // check uses that facility's TrackingPointFacilities against the calendar's
                // triggers.
                IEnumerable<BrokenRule> activeCalendarTrackingPointBrokenRules =
                    _calendarManagerBC.CheckIfTrackingPointsAreActive(
                        ((Facility)_cloneOfCurrentOrganization).TrackingPointFacilities,
                        _selectedCloneCalendar.TriggerCollection);

                if (activeCalendarTrackingPointBrokenRules.Any())
                {
                    MessageBoxEx.ShowErrorMessages(
                        string.Format(LormeNix.Administration.Resources.Resource.TrackingPointNotActiveForCalendarWarningMsg,
                            _selectedCloneCalendar.CalendarName), activeCalendarTrackingPointBrokenRules);
                    // On failure the flag is turned back off, and both the calendar view and the
                    // selected facility calendar are re-raised so the checkbox shows the reverted
                    // state.
                    _selectedFacilityCalendar.IsActive = false;
                    OnPropertyChanged(() => CalendarsView);
                    OnPropertyChanged(() => SelectedFacilityCalendar);
                }
            }
        }

        /// <summary>
        /// parameters holds the calendar in slot 0 and the checkbox state as a bool in slot 1. A
        /// non-Calendar first item ends the call. A non-bool second item throws when it is unboxed,
        /// and that unboxing happens before the null check.
        /// </summary>
        private void SyncWithActiveCheckbox(object[] parameters)
        {
            // auto checking an additional calendar checkbox is a requirement for scheduling sync with production group
            var cloneCalendar = parameters[0] as Calendar;
            var isChecked = (bool)parameters[1];

            if (cloneCalendar == null) { return; }
            var facilityCalendar = _facilityCalendarManagerBC.GetFacilityCalendarFromCalendar(cloneCalendar, _cloneOfCurrentOrganization.Id);
            // If the facility has no facility calendar for this calendar yet, one is generated and
            // looked up again. If it is still missing, the toggle is ignored.
            if (facilityCalendar == null)
            {
                GenerateFacilityCalendar(cloneCalendar, false);
                facilityCalendar = _facilityCalendarManagerBC.GetFacilityCalendarFromCalendar(cloneCalendar, _cloneOfCurrentOrganization.Id);
            }

            if (facilityCalendar != null)
            {
                bool isError = false;

                // Unchecking is accepted without checks. Checking runs both validations, tracking
                // point activity and a formula for WorkStationWithFormula units, so the user may
                // see two messages.
                if (isChecked)
                {
                    // check if active before doing anything else
                    IEnumerable<BrokenRule> activeCalendarTrackingPointBrokenRules =
                      _calendarManagerBC.CheckIfTrackingPointsAreActive(
                          ((Facility)_cloneOfCurrentOrganization).TrackingPointFacilities,
                          cloneCalendar.TriggerCollection);

                    if (activeCalendarTrackingPointBrokenRules.Any())
                    {
                        isError = true;
                        MessageBoxEx.ShowErrorMessages(
                          string.Format(LormeNix.Administration.Resources.Resource.TrackingPointNotActiveForCalendarWarningMsg,
                              cloneCalendar.CalendarName), activeCalendarTrackingPointBrokenRules);
                    }

                    if (facilityCalendar.SchedulingUnitType == SchedulingUnitType.WorkStationWithFormula)
                    {
                        if (!facilityCalendar.FormulaId.HasValue)
                        {
                            isError = true;
                            MessageBoxEx.ShowErrorMessage(string.Format(
                                LormeNix.Administration.Resources.Resource.MissingFormulaForCalendarWarningMsg,
                                cloneCalendar.CalendarName));
                        }
                    }
                }

                // On error IsActive keeps its old value and the bindings are re-raised so the
                // checkbox reverts. Otherwise the new state is stored and the view is marked as
                // changed.
                if (isError)
                {
                    OnPropertyChanged(() => CalendarsView);
                    OnPropertyChanged(() => SelectedFacilityCalendar);
                }
                else
                {
                    _activeCheckboxChanges = true;
                    HasChanges = true;
                    facilityCalendar.IsActive = isChecked;
                }
            }
        }

        private void SyncWorkStationWithProductionGroup()
        {
            // changing this option will require some additional setup for active calendars with a different workstation-with-production group value
            if (_selectedFacilityCalendar.IsSyncWSWithPG)
            {
                // Looks at the other cached calendars for a facility calendar of this facility
                // that already has sync on, and keeps the first one found.
                _cachedPreviousIsSyncWSWithPGFacilityCalendar = _cachedCalendars.Where(c => c.Id != _selectedCloneCalendar.Id)
                        .SelectMany(c => c.FacilityCalendarsCollection).Where(fc => fc.IsSyncWSWithPG && fc.FacilitiesId == _cloneOfCurrentOrganization.Id)
                        .FirstOrDefault();

                if (_cachedPreviousIsSyncWSWithPGFacilityCalendar != null)
                {
                    // A Yes answer to the warning undoes the new setting and leaves everything
                    // else as it was. Otherwise the other calendar stays recorded and the change
                    // is flagged.
                    if (MessageBoxEx.ShowWarningMessage(Resource.Calendar_HasAnotherSyncWSWithPGCalendarMsg) == MessageBoxEx.ResultValue.Yes)
                    {
                        // set this off directly, nothing else on this view is affected
                        _selectedFacilityCalendar.IsSyncWSWithPG = false;
                        _cachedPreviousIsSyncWSWithPGFacilityCalendar = null;
                        return;
                    }
                    _hasChangeForIsSyncWSWithPGCheckbox = true;
                }
                // Sync forces workstation use on. It replaces the workstation list with the
                // system-defined workstations plus the active assembly workstations that are in
                // use at this facility.
                _selectedFacilityCalendar.UseWorkStations = true;
                OnPropertyChanged(() => UseWorkStations);

                _selectedFacilityCalendar.WorkStationCollection.Clear();

                // get the unassigned workstations, unselect them and add the actual objects over to know what was configured for this calendar entry
                var facility = (Facility)_cloneOfCurrentOrganization;
                // inUseWorkstationIds is a lazy query and is enumerated again for each workstation
                // tested by the Where below.
                var inUseWorkstationIds = facility.FacilityWorkStations.Where(fws => fws.InUse).Select(fws => fws.WorkStationID);
                foreach (var workstation in _workStationManagerBC.GetAllWorkStations().Where(x => x.IsSystemDefined || (x.IsActive && x.IsAssembly && inUseWorkstationIds.Contains(x.Id))))
                {
                    _selectedFacilityCalendar.WorkStationCollection.Add(workstation);
                }

                // update the used workstations
                UpdateUsedWorkStations();

                // since we are potentially removing the data for later being shown, go ahead and clear out the cached data as well
                RemoveDataForWorkStationNoLongerInFacilityCalendar();

                // regenerate wrappers
                ResetAllWrappers(true);
                HasChanges = true; // force this true
            }
        }

        /// <summary>
        /// Rebuilds _usedWorkStations from the facility calendar's active, non-system workstations
        /// that are in use at the facility; with sync on, only assembly workstations count.
        /// Example: an active, in-use, non-assembly workstation counts when sync is off but not
        /// when it is on.
        /// </summary>
        private void UpdateUsedWorkStations()
        {
            // only add workstations that are actually being used
            _usedWorkStations.Clear();
            var usedWorkstations = ((Facility)_cloneOfCurrentOrganization).FacilityWorkStations.Where(fws => fws.InUse).Select(fws => fws.WorkStationID);
            foreach (var item in _selectedFacilityCalendar.WorkStationCollection.Where(ws => !ws.IsSystemDefined && ws.IsActive))
            {
                if (usedWorkstations.Contains(item.Id))
                {
                    // since the workstation used will reset on sync so add workstations when they exist in the available list and on sync
                    if (item.IsAssembly || !_selectedFacilityCalendar.IsSyncWSWithPG)
                    {
                        _usedWorkStations.Add(item);
                    }
                }
            }

            // Both buttons are enabled only when at least one workstation counts and
            // UseWorkStations is on. Otherwise they are disabled and both options are cleared on
            // the facility calendar, so they are not kept without a used workstation.
            if (_usedWorkStations.Any() && UseWorkStations)
            {
                // now safe to hook button availability to this info
                EnableShowUnassignedWorkstationsButton = true;
                EnableAutoAssignWorkstationsButton = true;
            }
            else
            {
                // ensure this is off since we don't have a used workstation now
                EnableShowUnassignedWorkstationsButton = false;
                EnableAutoAssignWorkstationsButton = false;
                _selectedFacilityCalendar.ShowUnassignedWorkstations = false;
                _selectedFacilityCalendar.AutoAssignWorkstations = false;
            }

            // ensure the WPF sees this change
            OnPropertyChanged(() => ShowUnassignedWorkstations);
            OnPropertyChanged(() => AutoAssignWorkstations);
        }

        /// <summary>
        /// Switching between two non-null calendars asks CancelChanges first; a true result moves
        /// the view's current item back to the old calendar and leaves the selection as it was.
        /// Switching from or to null skips that check.
        /// </summary>
        private void CalendarSelectionChanged(Calendar newSelectedCloneCalendar)
        {
            if (newSelectedCloneCalendar != _selectedCloneCalendar)
            {
                if (_selectedCloneCalendar != null && newSelectedCloneCalendar != null)
                {
                    if (this.CancelChanges())
                    {
                        _calendarsView.MoveCurrentTo(_selectedCloneCalendar);
                        return;
                    }
                }
                SelectedCloneCalendar = newSelectedCloneCalendar;
            }
        }

        private void AddCalendar()
        {
            // A new calendar is created straight away when the list is empty; otherwise only when
            // CancelChanges returns false.
            if (_clonedCalendars.Count == 0 || !this.CancelChanges())
            {
                Calendar newCalendar = CalendarBC.CreateNewCalendar();
                // The facility calendar is generated before the calendar joins _clonedCalendars.
                // MoveCurrentTo then makes it the view's current item, and the view enters AddNew
                // mode with changes pending and the name field focused.
                GenerateFacilityCalendar(newCalendar, true);
                _clonedCalendars.Add(newCalendar);
                CalendarsView.MoveCurrentTo(newCalendar);
                Mode = LormeNix.Foundation.UI.ViewModel.Mode.AddNew;
                HasChanges = true;
                CreatingNewCalendar = true;
                IsNameFocused = true;
            }
        }
    }
}
