/*
 * Implements the calendar Copy command, workstation editing, condition-builder dialogs and
 * refreshing the selected calendar for the calendar configuration view model. Copy saves the
 * current selections, creates a new calendar, copies the calendar and facility-calendar settings,
 * workstations, capacities, mappings and auto-assign rules onto it, and then rebuilds the
 * dependent tabs and lists. The _copyingCalendar flag is shared with
 * RefreshSelectedCloneCalendarInformation, which skips its conditional-formatting refresh while
 * the flag is set. The dialog methods all follow one pattern: open a dialog through
 * _calendarService, and only when it returns true, write the edited data back and set HasChanges.
 * RefreshSelectedCloneCalendarInformation makes sure the selected calendar has a facility calendar
 * for the current organization, loads its capacities for the visible date window, and resets the
 * workstation wrappers.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Admin.UI.ChangeSchedulingUnitType;
using LormeNix.Administration.BusinessEntities.Estimating;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessLogic.Scheduling;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.AttributeTypes;
using LormeNix.Common.BusinessEntities.BusinessProperty;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SyncService;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.ConditionalFormatting;
using LormeNix.Common.BusinessManagers.Enumerables;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.ViewModel.Enumeration;
using LormeNix.Foundation.UI.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.Reporting.ReportEngine;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Calendar = LormeNix.Administration.BusinessEntities.Scheduling.Calendar;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Duplicates the selected calendar into a newly added one. The flag is set before
        /// CancelChanges so that any refresh that runs while the copy is in progress can tell a
        /// copy is under way.
        /// </summary>
        private void Copy()
        {
            _copyingCalendar = true;
            // A true result from CancelChanges ends the copy and clears _copyingCalendar.
            if (CancelChanges())
            {
                _copyingCalendar = false;
                return;
            }

            // The source objects and trigger selections are captured here because, after
            // AddCalendar, the code reads _selectedCloneCalendar and _selectedFacilityCalendar as
            // the new target rather than the source.
            var sourceCalendar = _selectedCloneCalendar;
            var sourceFacilityCalendar = _selectedFacilityCalendar;
            var sourceAppearsOnToDoListTrigger = _selectedAppearsOnToDoListTrigger;
            var sourceAppearsOnScheduleTrigger = _selectedAppearsOnScheduleTrigger;
            var sourceCompletedWorkOrderTrigger = _selectedCompletedWorkOrderTrigger;
            var sourceFormula = _selectedFormula;

            AddCalendar();

            CopyCalendar(sourceCalendar, _selectedCloneCalendar);
            CopyFacilityCalendar(sourceFacilityCalendar, _selectedFacilityCalendar);

            // Widens the visible date window so that every copied capacity falls inside it. For
            // example, if the window covers days 10 to 20 and the copied capacities span days 5 to
            // 25, StartDate moves to day 5 and EndDate to day 25. A range that already covers them
            // is left unchanged.
            if (_selectedFacilityCalendar.WorkStationCapacities.Any())
            {
                var sfcMinDate = _selectedFacilityCalendar.WorkStationCapacities.Select(x => x.CapacityDate).Min();
                var sfcMaxDate = _selectedFacilityCalendar.WorkStationCapacities.Select(x => x.CapacityDate).Max();
                if (sfcMinDate < _startDate)
                    StartDate = sfcMinDate;
                if (sfcMaxDate > _endDate)
                    EndDate = sfcMaxDate;
            }

            // The flag is cleared before the conditional-formatting refresh below, which was
            // skipped while the copy was running.
            _copyingCalendar = false;

            RefreshConditionalFormattingTab();

            UpdateUsedWorkStations();
            RefreshWorkOrderTemplateTab();

            ResetAllWrappers(true);

            // Raises notifications for properties that depend on the newly copied calendar values,
            // so the bound UI controls pick up the copied settings.
            OnPropertyChanged(() => SelectedSchedulingLevel);
            OnPropertyChanged(() => SelectedSchedulingUnitType);
            OnPropertyChanged(() => SelectedSchedulingUnitPricingType);
            OnPropertyChanged(() => UseWorkStations);
            OnPropertyChanged(() => IsEditConditionsVisible);
            OnPropertyChanged(() => IsProductionCalendarMappingVisible);
            OnPropertyChanged(() => ProductionCalendarMappings);
            OnPropertyChanged(() => ProductionCalendarMappingListId);

            RefreshTriggerLists();
            RefreshProductionCalendarMappingCalendarTypes();
            RefreshProductionCalendarMappingGroupTypes();
            RefreshSchedulingUnitTypesView();

            // The source trigger and formula selections are put back only after
            // RefreshTriggerLists has rebuilt the lists. They go through the properties rather
            // than the fields.
            SelectedAppearsOnToDoListTrigger = sourceAppearsOnToDoListTrigger;
            SelectedAppearsOnScheduleTrigger = sourceAppearsOnScheduleTrigger;
            SelectedCompletedWorkOrderTrigger = sourceCompletedWorkOrderTrigger;
            SelectedFormula = sourceFormula;
        }

        /// <summary>
        /// Copies the calendar-level settings. The name becomes the source name formatted into the
        /// localized "copy of" prefix.
        /// </summary>
        private void CopyCalendar(Calendar source, Calendar target)
        {
            target.CalendarName = string.Format(LormeNix.Common.Resources.Resource.General_Prefix_CopyOf, source.CalendarName);
            target.SchedulingItem = source.SchedulingItem;
            target.SchedulingLevel = source.SchedulingLevel;
            // The work order template is not shared as-is. It is rewritten so that references to
            // the source calendar's Id point to the target's Id.
            target.WorkOrderTemplate = UpdateCalendarUnitWorkOrderTemplate(source, target);
            target.ConditionalFormatting = source.ConditionalFormatting;
        }

        /// <summary>
        /// Copies facility-calendar settings, workstations, capacities, production mappings and
        /// workstation auto-assign conditions from source to target. Child records are recreated
        /// under target.Id instead of being moved.
        /// </summary>
        private void CopyFacilityCalendar(FacilityCalendar source, FacilityCalendar target)
        {
            target.AllowOverride = source.AllowOverride;
            target.ConstantValue = source.ConstantValue;
            target.DefaultFormulaValue = source.DefaultFormulaValue;
            target.FormulaId = source.FormulaId;
            target.IsActive = source.IsActive;
            target.IsSyncWSWithPG = source.IsSyncWSWithPG;
            target.SchedulingUnitType = source.SchedulingUnitType;
            target.UseWorkStations = source.UseWorkStations;
            target.WeekViewAttributeCount = source.WeekViewAttributeCount;
            target.TwoWeekViewAttributeCount = source.TwoWeekViewAttributeCount;
            target.MonthViewAttributeCount = source.MonthViewAttributeCount;

            // Only workstations that are not system-defined are appended. They are added to
            // whatever the target collection already holds.
            target.WorkStationCollection.AddRange(source.WorkStationCollection.Where(x => !x.IsSystemDefined));

            // Each auto-schedule setting is copied one field at a time onto the target's existing
            // AutoScheduleSettings object; that object itself is not replaced.
            target.AutoScheduleSettings.ChainedFacilityCalendarId = source.AutoScheduleSettings.ChainedFacilityCalendarId;
            target.AutoScheduleSettings.CloseGapWithChainedCalendar = source.AutoScheduleSettings.CloseGapWithChainedCalendar;
            target.AutoScheduleSettings.CutOff = source.AutoScheduleSettings.CutOff;
            target.AutoScheduleSettings.IsEnabled = source.AutoScheduleSettings.IsEnabled;
            target.AutoScheduleSettings.Offset = source.AutoScheduleSettings.Offset;
            target.AutoScheduleSettings.StartingPoint = source.AutoScheduleSettings.StartingPoint;
            target.AutoScheduleSettings.UseDeliveryRules = source.AutoScheduleSettings.UseDeliveryRules;

            var wscManagerBC = ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>();
            // The return value is discarded. The loop below then reads
            // source.WorkStationCapacities, so this call is relied on to fill that collection for
            // the widest range SQL Server datetime supports, with no cached counterpart.
            wscManagerBC.GetWorkStationCapacitiesForTimePeriod(source, null, SqlDateTime.MinValue.Value, SqlDateTime.MaxValue.Value);

            foreach (var wsc in source.WorkStationCapacities)
            {
                // A new capacity record per source record, keyed to the target facility calendar.
                // Only the date, the set capacity and the workstation Id carry over.
                var newWSC = new WorkStationCapacity
                {
                    CapacityDate = wsc.CapacityDate,
                    FacilityCalendarId = target.Id,
                    SetCapacity = wsc.SetCapacity,
                    WorkStationId = wsc.WorkStationId
                };

                target.WorkStationCapacities.Add(newWSC);
            }

            target.ProductionCalendarMappingListId = source.ProductionCalendarMappingListId;

            foreach (var mapping in source.ProductionCalendarMappings)
            {
                // Mappings are recreated for the target Id, keeping both selection-list Ids of the
                // source mapping.
                var newMapping = new FacilityCalendarMapping(target.Id)
                {
                    CalendarTypeSelectionListId = mapping.CalendarTypeSelectionListId,
                    GroupTypeSelectionListId = mapping.GroupTypeSelectionListId
                };
                target.ProductionCalendarMappings.Add(newMapping);
            }

            foreach (var autoAssignCondition in source.AutoAssignmentConditions)
            {
                // Recreates each workstation's auto-assign entry under the target. The condition
                // XML string is reused unchanged.
                var workStationAutoAssignmentCondition = new WorkStationAutoAssignmentCondition(target.Id, autoAssignCondition.WorkStationId)
                {
                    AutoAssignmentConditions = autoAssignCondition.AutoAssignmentConditions
                };

                target.AutoAssignmentConditions.Add(workStationAutoAssignmentCondition);
            }
        }

        /// <summary>
        /// Produces the template for the copied calendar by replacing, case-insensitively, every
        /// match of the source Id text with the target Id text. The source Id text is used as a
        /// regular expression pattern. If the result still refers to the calendar-unit business
        /// object, the user is told that calendar attributes were not copied, but the template is
        /// returned anyway.
        /// </summary>
        private string UpdateCalendarUnitWorkOrderTemplate(Calendar source, Calendar target)
        {
            string sourceWOTemplate = source.WorkOrderTemplate;

            string updatedTemplate = Regex.Replace(sourceWOTemplate, source.Id.ToString(), target.Id.ToString(), RegexOptions.IgnoreCase);

            if (updatedTemplate.Contains(Metadata.BusinessObjectCalendarUnit.ToString()))
            {
                _messageBoxService.ShowInformationMessage(Resource.Calendar_CalendarAttributesHaveNotBeenCopied);
            }

            return updatedTemplate;
        }

        /// <summary>
        /// Opens the add/remove workstations dialog for the selected facility calendar. Only a true
        /// result syncs the wrappers: a null or false result changes nothing and leaves HasChanges
        /// as it was.
        /// </summary>
        private void OpenAddRemoveWorkStationRibbonWindow()
        {
            var result = _calendarService.ShowAddRemoveWorkstationsDialog(_selectedFacilityCalendar);

            // figure out which ones were removed
            if (result.HasValue && result.Value)
            {
                // The used-workstation list is recomputed first, because both loops below compare
                // the wrappers against _usedWorkStations.
                UpdateUsedWorkStations();

                // We need to remove WorkwWrappers because they aren't in the UsedWorkstations list.
                RemoveDataForWorkStationNoLongerInFacilityCalendar();

                // Iterates over a snapshot (ToList) so that wrappers can be removed from
                // _workStations during the loop.
                foreach (var workStationWrapper in _workStations.ToList())
                {
                    if (_usedWorkStations.Any(x => x.Id == workStationWrapper.WorkStation.Id) == false)
                        RemoveWorkStationWrapper(workStationWrapper);
                }

                //now that the WorkStation Wrappers which were removed are out of the collection, check the UsedWorkstations for which ones are missing in the wrappersCollection
                foreach (var usedWorkStation in _usedWorkStations)
                {
                    if (_workStations.Any(x => x.WorkStation.Id == usedWorkStation.Id) == false)
                    {
                        CreateWorkStationWrapper(usedWorkStation);

                        // A newly added workstation gets one capacity day for each entry in
                        // _workStationCapacityTotals, so it lines up with the existing columns.
                        // For example, 14 totals give it 14 day entries.
                        for (int dayOffset = 0; dayOffset < _workStationCapacityTotals.Count; dayOffset++)
                            AddDayToWorkStationCapacityCollection(usedWorkStation.Id, _workStationCapacityTotals[dayOffset], true);

                        SetWorkStationCapacityWrapperInWorkStationWrappers();
                    }
                }

                // Selects the first wrapper after the rebuild, so that a selection exists whenever
                // any workstation remains.
                if (_workStations.Any())
                    _workStations.First().IsSelected = true;

                HasChanges = true;
            }
        }

        /// <summary>
        /// Removes the selected workstations from the selected facility calendar, the used list,
        /// the wrappers and the auto-assign conditions. Items that are not WorkStation instances
        /// are ignored, and a null or empty selection does nothing.
        /// </summary>
        private void RemoveWorkStation(IList selectedItems)
        {
            if (selectedItems == null || selectedItems.Count == 0)
                return;

            // OfType is neccessary here, casting is not good enough.
            var itemsToRemove = selectedItems.OfType<WorkStation>().ToList();

            if (_selectedFacilityCalendar == null)
                return;


            foreach (var itemToRemove in itemsToRemove)
            {
                var result = MessageBoxEx.ResultValue.None;

                // Confirmation is asked only when the first broken rule returned is
                // ItemCannotBeDeleted. Any other result, including no broken rules, removes the
                // workstation without a prompt.
                var brokenRules = _workStationManagerBC.CheckWorkStationInUse(itemToRemove);

                if (brokenRules.FirstOrDefault()?.MessageOrMessageID == LormeNix.Infrastructure.Resources.BrokenRuleKeys.ItemCannotBeDeleted)
                    result = MessageBoxEx.ShowQuestionMessage(string.Format(Resource.WorkStation_RemoveConfirmMsg, itemToRemove.Name), MessageBoxEx.MessageBoxExButton.YesNo);

                // Removal happens when no question was asked or when the user answers Yes to the
                // confirm dialog. Any other answer keeps the workstation.
                if (result == MessageBoxEx.ResultValue.None || result == MessageBoxEx.ResultValue.Yes)
                {
                    _selectedFacilityCalendar.WorkStationCollection.Remove(itemToRemove);

                    _usedWorkStations.Remove(itemToRemove);

                    RemoveWorkStationWrapper(_workStations.Single(x => x.WorkStation.Id == itemToRemove.Id));

                    _selectedFacilityCalendar.AutoAssignmentConditions.Remove(_selectedFacilityCalendar.AutoAssignmentConditions.SingleOrDefault(acc => acc.WorkStationId == itemToRemove.Id));

                    HasChanges = true;
                }
            }

            // With no workstations left, both the show-unassigned and auto-assign options are
            // switched off and their buttons disabled.
            if (!_usedWorkStations.Any())
            {
                EnableShowUnassignedWorkstationsButton = false;
                ShowUnassignedWorkstations = false;
                EnableAutoAssignWorkstationsButton = false;
                AutoAssignWorkstations = false;
            }
        }

        /// <summary>
        /// Edits the auto-assign conditions of the selected workstation within the selected
        /// facility calendar. Nothing happens unless both are selected.
        /// </summary>
        private void EditWorkstationAutoAssignRules()
        {

            if (_selectedFacilityCalendar == null || _selectedWorkStation == null)
                return;

            var workstationAutoAssignmentCondition = _selectedFacilityCalendar.AutoAssignmentConditions.FirstOrDefault(aac => aac.WorkStationId == _selectedWorkStation.Id);
            // If no entry exists for this workstation, one is created and added before the dialog
            // opens. It stays in the collection even if the metadata lookup fails or the dialog is
            // cancelled.
            if (workstationAutoAssignmentCondition == null)
            {
                workstationAutoAssignmentCondition = new WorkStationAutoAssignmentCondition(_selectedFacilityCalendar.Id, _selectedWorkStation.Id);
                _selectedFacilityCalendar.AutoAssignmentConditions.Add(workstationAutoAssignmentCondition);
            }

            // The dialog edits this packet in place. The XML is rebuilt from it only when the user
            // accepts.
            var packet = MetadataParser.GetPacketFromXML(workstationAutoAssignmentCondition.AutoAssignmentConditions);

            var businessObjectMetadata = GetBusinessObjectMetadataForSchedulingLevel();
            if (businessObjectMetadata == null)
                return;

            var result = _calendarService.ShowConditionsBuilderDialog(packet, businessObjectMetadata, GetWorkstationAutoAssignConditionsBuilderWindowTitle());
            // If it's null or false
            if (result != null && result.Value)
            {
                HasChanges = true;
                // This separate flag records that workstation auto-assign rules changed, in
                // addition to the general HasChanges.
                _hasWorkStationAutoAssignChanges = true;
                workstationAutoAssignmentCondition.AutoAssignmentConditions = packet.BuildXML();
            }

        }

        /// <summary>
        /// Edits the selected calendar's work order template conditions in the conditions builder.
        /// The negation of _allowFilterEditing is passed as the dialog's last argument.
        /// </summary>
        private void OpenConditionsBuilderWindow()
        {
            var packet = MetadataParser.GetPacketFromXML(_selectedCloneCalendar.WorkOrderTemplate);

            var businessObjectMetadata = GetBusinessObjectMetadataForSchedulingLevel();
            if (businessObjectMetadata == null)
                return;

            var result = _calendarService.ShowConditionsBuilderDialog(packet, businessObjectMetadata, GetConditionsBuilderWindowTitle(), !_allowFilterEditing);

            // If it's null or false
            if (result != null && result.Value)
            {
                // Only an accepted edit marks that the populate prompt should be shown on save.
                // Cancelling leaves any earlier request in place.
                _showPopulatePopupOnSave = true;
                HasChanges = true;
                // The accepted packet is serialized back into the template.
                // IsEditConditionsVisible is then raised because it depends on the template.
                _selectedCloneCalendar.WorkOrderTemplate = packet.BuildXML();
                OnPropertyChanged(() => IsEditConditionsVisible);
            }
        }

        /// <summary>
        /// The dialog works on a copy of the packet, so a cancelled dialog leaves the original
        /// untouched. Accepted edits are merged back with ApplyChanges.
        /// </summary>
        private void OpenConditionalFormattingBuilderWindow(ConditionalFormattingPacket packet)
        {
            var packetCopy = packet.GetCopy();

            var result = _calendarService.ShowConditionalFormattingConditionsBuilderDialog(packetCopy, packetCopy.BusinessProperties, "Set Conditional Formatting");

            // If it's null or false
            if (result != null && result.Value)
            {
                packet.ApplyChanges(packetCopy);

                HasChanges = true;
            }
        }

        /// <summary>
        /// Builds the conditions-builder title from the display text of the scheduling level. It
        /// uses the edit wording when IsEditConditionsVisible is true and the add wording
        /// otherwise. With no scheduling level selected, the title is empty.
        /// </summary>
        private string GetConditionsBuilderWindowTitle()
        {
            var title = string.Empty;

            if (SelectedSchedulingLevel != null)
            {
                var businessObjectType = SelectedSchedulingLevel.Value;

                var converter = new LormeNix.Foundation.UI.Converters.EnumToDisplayConverter();
                var description = converter.Convert(businessObjectType, businessObjectType.GetType(), businessObjectType.GetType(), CultureInfo.CurrentCulture).ToString();
                if (IsEditConditionsVisible)
                    title = string.Format(Resource.ConfigureCalendar_EditSchedulingLevelConditionsWindowTitle, description);
                else
                    title = string.Format(Resource.ConfigureCalendar_AddSchedulingLevelConditionsWindowTitle, description);
            }

            return title;
        }

        /// <summary>
        /// Builds the auto-assign dialog title from the workstation name and the display text of
        /// the scheduling level. It reads SelectedWorkStation.Name, so a workstation must be
        /// selected, as EditWorkstationAutoAssignRules checks before calling it.
        /// </summary>
        private string GetWorkstationAutoAssignConditionsBuilderWindowTitle()
        {
            var title = string.Empty;

            if (SelectedSchedulingLevel != null)
            {
                var businessObjectType = SelectedSchedulingLevel.Value;

                var converter = new LormeNix.Foundation.UI.Converters.EnumToDisplayConverter();
                var description = converter.Convert(businessObjectType, businessObjectType.GetType(), businessObjectType.GetType(), CultureInfo.CurrentCulture).ToString();

                title = string.Format(Resource.ConfigureCalendar_EditWorkstationAutoAssignConditionsWindowTitle, SelectedWorkStation.Name, description);
            }

            return title;
        }

        /// <summary>
        /// Creates a facility calendar that links the given calendar to the current organization,
        /// using the first available work day schedule, and adds it to the calendar's collection.
        /// </summary>
        private void GenerateFacilityCalendar(Calendar calendar, bool isActive)
        {
            var fc = FacilityCalendarBC.CreateNewFacilityCalendar();
            fc.FacilitiesId = _cloneOfCurrentOrganization.Id;
            fc.CalendarId = calendar.Id;
            fc.IsActive = isActive;
            fc.WorkDayScheduleId = AvailableWorkDaySchedules.First().Id;
            // If the calendar already holds a facility calendar for itself, its scheduling unit
            // type is reused so the new one matches.
            var existingFC = calendar.FacilityCalendarsCollection.FirstOrDefault(x => x.CalendarId == calendar.Id);
            if (existingFC != null)
            {
                fc.SchedulingUnitType = existingFC.SchedulingUnitType;
            }
            // Every generated facility calendar starts with the system-defined dummy workstation.
            // CopyFacilityCalendar skips system-defined workstations.
            var dummyWorkStation = _workStationManagerBC.GetSystemDefinedDummyWorkStation();
            fc.WorkStationCollection.Add(dummyWorkStation);

            calendar.FacilityCalendarsCollection.Add(fc);
        }

        /// <summary>
        /// Reloads everything that depends on the selected calendar. It does nothing when no
        /// calendar is selected.
        /// </summary>
        private void RefreshSelectedCloneCalendarInformation()
        {
            if (_selectedCloneCalendar == null)
                return;

            // The trigger fields are cleared directly, without going through the properties,
            // before RefreshTriggerLists rebuilds the lists. This stops a selection from an
            // earlier calendar from carrying over.
            _selectedAppearsOnToDoListTrigger = null;
            _selectedAppearsOnScheduleTrigger = null;
            _selectedCompletedWorkOrderTrigger = null;
            OnPropertyChanged(() => SelectedSchedulingLevel);
            RefreshTriggerLists();

            Validator.RemoveAllErrors();

            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();

            RefreshWorkOrderTemplateTab();
            // During a copy, the conditional-formatting tab is skipped here, because Copy
            // refreshes it once the copy is complete.
            if (!_copyingCalendar)
            {
                RefreshConditionalFormattingTab();
            }

            UpdateCommands();

            // Keeps a single entry per calendar Id in _clonedCalendars, however many times the
            // calendar is reselected.
            if (!_clonedCalendars.Any(x => x.Id == _selectedCloneCalendar.Id))
                _clonedCalendars.Add(_selectedCloneCalendar);

            _deleteCommand.RaiseCanExecuteChanged();

            AreSchedulingUnitsAssociatedWithCalendar = _calendarManagerBC.AreSchedulingUnitsAssociatedWithCalendar(_selectedCloneCalendar.Id, _cloneOfCurrentOrganization.Id);

            // select the first facility calendar
            var fc = _facilityCalendarManagerBC.GetFacilityCalendarFromCalendar(_selectedCloneCalendar, _cloneOfCurrentOrganization.Id);

            // A calendar with no facility calendar for this organization gets an inactive one
            // generated, which is then looked up again through the manager.
            if (fc == null)
            {
                GenerateFacilityCalendar(_selectedCloneCalendar, false);
                fc = _facilityCalendarManagerBC.GetFacilityCalendarFromCalendar(_selectedCloneCalendar, _cloneOfCurrentOrganization.Id);
            }

            // Assigning null first makes the next assignment a change of value, even when fc is
            // the object already selected.
            SelectedFacilityCalendar = null;
            SelectedFacilityCalendar = fc;

            // The cached version of the facility calendar, if any, is passed along with the
            // working copy. Capacities are loaded only for the current _startDate to _endDate
            // window, unlike the full range used when copying.
            var firstFC = _selectedFacilityCalendar != null ? EntityCacheFactory.Instance.GetCache<FacilityCalendar>().GetValue(_selectedFacilityCalendar.Id) : null;
            var wscManagerBC = ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>();
            wscManagerBC.GetWorkStationCapacitiesForTimePeriod(_selectedFacilityCalendar, firstFC, _startDate, _endDate);

            UpdateUsedWorkStations();
            ClearChangedWorkStationCapacityInfo();

            ResetAllWrappers(true);

            RefreshProductionCalendarMappingCalendarTypes();
            RefreshProductionCalendarMappingGroupTypes();

            RefreshSchedulingUnitTypesView();

            // Reapplies the date of the previously selected calendar item, so the view keeps its
            // position after the reload.
            if (_selectedCalendarItem != null)
                SelectedDate = _selectedCalendarItem.Date;
        }

        /// <summary>
        /// Sets the _displayDialog flag, then creates and calculates scheduling units for existing
        /// entities, passing true.
        /// </summary>
        private void PopulateCalendar()
        {
            _displayDialog = true;
            CreateAndCalculateSchedulingUnitsForExistingEntities(true);
        }

    }
}
