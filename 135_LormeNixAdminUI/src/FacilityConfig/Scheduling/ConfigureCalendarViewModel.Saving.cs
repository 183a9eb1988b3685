/*
 * Saves the calendar configuration edited in this view model and handles the steps around that
 * save. DoSave first checks the production calendar mappings and rebuilds the clone calendar's
 * work-order template and conditional formatting XML. It then trims work-station capacities and
 * auto-assignment conditions, calls the base save and, only while results stay error-free, runs up
 * to three follow-up saves whose change flags it clears. PostSave moves a newly added calendar
 * into edit mode and caches it. The remaining helpers gate deletion, find properties still used by
 * conditional formatting, and restore trigger selections for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ConditionalFormatting;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using Resource = LormeNix.Administration.Resources.Resource;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Production.Interfaces;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Returns the broken-rule result, the base save result or the last follow-up save result.
        /// Each follow-up step is skipped once a result is null or has an error.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            if (_selectedCloneCalendar != null)
            {
                if (ProductionCalendarMappings != null)
                {
                    // Mappings must be unique by the pair of calendar type and group type ids. Two
                    // mappings that both have calendar type 3 and group type 7 give a distinct
                    // count of 1 against a Count of 2, so the save stops here with a broken rule.
                    var count = ProductionCalendarMappings.DistinctBy(q => new
                    {
                        q.CalendarTypeSelectionListId,
                        q.GroupTypeSelectionListId
                    }).Count();
                    if (count != ProductionCalendarMappings.Count)
                    {
                        return new ResultInfo(new List<BrokenRule>
                        {
                            new BrokenRule("FacilityCalendarMapping_MappingsMustBeUnique")
                        });
                    }
                }
                var queryPacketFromXML = MetadataParser.GetPacketFromXML(_selectedCloneCalendar.WorkOrderTemplate);
                // Properties are cleared so the list is rebuilt from AssignedProperties alone,
                // while the parsed filters stay in the packet.
                queryPacketFromXML.QueryProperties.Clear();
                // The scheduling level's primary key goes in first whenever there is any assigned
                // property or filter. With neither, the packet carries no properties at all.
                if (AssignedProperties.Count > 0 || queryPacketFromXML.QueryFilters.Count > 0)
                {
                    queryPacketFromXML.QueryProperties.Add(new QueryProperty(GetBusinessObjectMetadataForSchedulingLevel().PrimaryKeyProperty)
                    {
                        IsSelected = true
                    });
                }

                foreach (var assignedProperty in AssignedProperties)
                {
                    // Each assigned property is flagged as selected before it is added, so the
                    // rebuilt XML records it as a selected column.
                    assignedProperty.IsSelected = true;
                    queryPacketFromXML.QueryProperties.Add(assignedProperty);
                }

                var xmlFromPacket = queryPacketFromXML.BuildXML();
                // The template is reassigned only when the rebuilt XML text differs, so an
                // unchanged template is left as it was.
                if (string.Compare(xmlFromPacket, _selectedCloneCalendar.WorkOrderTemplate) != 0)
                {
                    _selectedCloneCalendar.WorkOrderTemplate = xmlFromPacket;
                }
                if (_conditionalFormattingSet != null)
                {
                    _selectedCloneCalendar.ConditionalFormatting = _formattingParser.ParseConditionalFormattingSetToXml(_conditionalFormattingSet);
                }
                var toBeRemoved = new List<WorkStationCapacity>();
                // Collects the capacity of each changed wrapper whose key still has a current
                // wrapper collection but whose scheduled date no longer appears in that
                // collection.
                foreach (var kvPair in _changedWorkStationCapacityWrapperCollections)
                {
                    foreach (WorkStationCapacityWrapper changedWSC in kvPair.Value)
                    {
                        if ((changedWSC.WorkStationCapacity != null) && _workStationCapacityWrapperCollections.ContainsKey(kvPair.Key)
                            && !_workStationCapacityWrapperCollections[kvPair.Key].Any(x => x.ScheduledDate == changedWSC.ScheduledDate))
                        {
                            toBeRemoved.Add(changedWSC.WorkStationCapacity);
                        }
                    }
                }

                foreach (var removedWSC in toBeRemoved)
                {
                    _selectedFacilityCalendar.WorkStationCapacities.Remove(removedWSC);
                }

                _selectedFacilityCalendar.WorkStationCapacities.AddRange(toBeRemoved);

                // The cached copy holds the last saved state of the facility calendar. It is used
                // to detect a changed scheduling unit type and to restore hidden capacities.
                var previousVersionSelectedFacilityCalendar = _selectedFacilityCalendar != null ? EntityCacheFactory.Instance.GetCache<FacilityCalendar>().GetValue(_selectedFacilityCalendar.Id) : null;
                SelectedSchedulingPricingTypeChanged = previousVersionSelectedFacilityCalendar != null && previousVersionSelectedFacilityCalendar.SchedulingUnitType != _selectedFacilityCalendar.SchedulingUnitType;

                if (!ShowUnassignedWorkstations)
                {
                    // With UseWorkStations set, the predicate picks capacities of system-defined
                    // work stations; otherwise it picks those of non-system-defined ones.
                    Func<WorkStationCapacity, bool> predicate = _selectedFacilityCalendar.UseWorkStations
                                                                     ? new Func<WorkStationCapacity, bool>(
                                                                         wsc =>
                                                                         _workStationManagerBC.Get(wsc.WorkStationId)
                                                                                              .IsSystemDefined)
                                                                     : new Func<WorkStationCapacity, bool>(
                                                                         wsc =>
                                                                         !_workStationManagerBC.Get(wsc.WorkStationId)
                                                                                               .IsSystemDefined);
                    var filteredWorkStationCapacities = previousVersionSelectedFacilityCalendar?.WorkStationCapacities.Where(predicate);
                    // Matching capacities are removed from the edited calendar and replaced by the
                    // cached version's matching entries. The hidden capacities are therefore saved
                    // in their previous state rather than as edited.
                    Array.ForEach(_selectedFacilityCalendar.WorkStationCapacities.Where(predicate).ToArray(),
                                  removedWSC => _selectedFacilityCalendar.WorkStationCapacities.Remove(removedWSC));

                    if (filteredWorkStationCapacities != null && filteredWorkStationCapacities.Any())
                    {
                        _selectedFacilityCalendar.WorkStationCapacities.AddRange(filteredWorkStationCapacities);
                    }
                }
            }
            // Runs whether or not a clone calendar is selected, and before the base save.
            RemoveDataForWorkStationNoLongerInFacilityCalendar();
            // Formula settings apply only to the custom unit count type, so any other type is
            // saved with a zero default value and no formula.
            if (_selectedFacilityCalendar.SchedulingUnitType != SchedulingUnitType.CustomNumberOfUnits)
            {
                _selectedFacilityCalendar.DefaultFormulaValue = 0;
                _selectedFacilityCalendar.FormulaId = null;
            }

            ResultInfo resultInfo = base.DoSave();

            // Runs only after a successful save that changed the sync checkbox. The earlier
            // flagged facility calendar is refreshed, then its copy in _clonedCalendars is given a
            // cleared flag and the refreshed timestamp. First throws if either the calendar or the
            // facility calendar is missing from _clonedCalendars.
            if (resultInfo != null && !resultInfo.HasError && _hasChangeForIsSyncWSWithPGCheckbox && _cachedPreviousIsSyncWSWithPGFacilityCalendar != null)
            {
                _controller.RefreshModels(new[] { _cachedPreviousIsSyncWSWithPGFacilityCalendar }, this);
                FacilityCalendar fCalendar = _clonedCalendars.First(c => c.Id == _cachedPreviousIsSyncWSWithPGFacilityCalendar.CalendarId).FacilityCalendarsCollection.First(fc => fc.Id == _cachedPreviousIsSyncWSWithPGFacilityCalendar.Id);
                fCalendar.IsSyncWSWithPG = false;

                fCalendar.TimeStamp = _cachedPreviousIsSyncWSWithPGFacilityCalendar.TimeStamp;
                _hasChangeForIsSyncWSWithPGCheckbox = false;
            }

            if (resultInfo != null && !resultInfo.HasError && _hasWorkStationAutoAssignChanges)
            {
                // This result replaces the base save result, so an error here is what DoSave
                // returns and it stops the next step.
                resultInfo = _facilityCalendarManagerBC.SaveWorkStationAutoAssignmentConditions(_selectedFacilityCalendar);
                _hasWorkStationAutoAssignChanges = false;
            }

            if (resultInfo != null && !resultInfo.HasError && _activeCheckboxChanges)
            {
                // Saves the active-checkbox edits made across the cloned calendars. The flag is
                // then reset so the same edits are not sent again.
                resultInfo = _calendarManagerBC.SaveUnselectedCalendarChanges(_clonedCalendars);
                _activeCheckboxChanges = false;
            }

            // Set before the scheduling units are recalculated with a false argument, on every
            // path that reaches this point.
            _displayDialog = true;
            CreateAndCalculateSchedulingUnitsForExistingEntities(false);

            return resultInfo;
        }

        protected override void PostSave(ResultInfo info)
        {
            // Reads HasError on info directly, so this block expects a non-null result.
            if (!info.HasError)
            {
                MetadataHelper.BuildDynamicProperties(null);
                CreatingNewCalendar = false;
                if (Mode == Mode.AddNew)
                {
                    if (info == null || !info.HasError)
                    {
                        Mode = Mode.Edit;
                    }
                    // The newly added calendar is read from the entity cache by its clone's Id and
                    // added to CachedCalendars.
                    var cachedCalendar = EntityCacheFactory.Instance.GetCache<Calendar>().GetValue(_selectedCloneCalendar.Id);
                    CachedCalendars.Add(cachedCalendar);
                    // The sync-required message is shown at most once for each view model
                    // instance.
                    if (!_isRequireSyncMsgDisplayed)
                    {
                        MessageBoxEx.ShowInformationMessage(Resource.ConfigureCalendar_RequireSyncMsg); 
                        _isRequireSyncMsgDisplayed = true;
                    }
                }
                // Pending capacity changes are cleared only after a save without errors, so a
                // failed save keeps them for another attempt.
                ClearChangedWorkStationCapacityInfo();
            }
            base.PostSave(info);
        }

        protected override MessageBoxEx.ResultValue DisplayDeleteConfirmation()
        {
            // When the original attribute is used by another calendar, only a warning is shown and
            // OK is returned without asking for confirmation.
            if (IsOriginalAttributeUsedInOtherCalendar())
            {
                MessageBoxEx.ShowWarningMessage(Resource.ConfigureCalendar_CannotDeleteCalendarForAttributeMsg);
                return MessageBoxEx.ResultValue.OK;
            }
            return _messageBoxService.ShowWarningMessage(Resource.ConfigureCalendar_DeleteConfirmMsg);
        }

        /// <summary>
        /// Returns selectedProperty once for each reason it is still referenced, matched by Id and
        /// by ConditionalFormattingId. A property used in some packet's filters and matched by two
        /// packets yields three entries. The list is empty when there are no packets.
        /// </summary>
        private List<BusinessPropertyMetadata> CheckForAssignedPropertiesCannotBeRemoved(BusinessPropertyMetadata selectedProperty)
        {
            List<BusinessPropertyMetadata> propertiesWithIssues = new List<BusinessPropertyMetadata>();   
            if (ConditionalFormattingPackets != null && ConditionalFormattingPackets.Any())
            {
                // Distinct collapses repeated filter properties, so this loop adds at most one
                // entry for each distinct matching property object.
                foreach (var property in ConditionalFormattingPackets.Where(p => p.Filters != null && p.Filters.Any())
                                                .SelectMany(p => p.Filters)
                                                .Select(f => f.BusinessProperty)
                                                .Where(f => f != null)
                                                .Distinct()
                                                .ToList()
                                                .Where(p => p.Id == selectedProperty.Id))
                {
                    propertiesWithIssues.Add(selectedProperty);
                }

                foreach (var packet in ConditionalFormattingPackets.Where(p => p.ConditionalFormattingId == selectedProperty.ConditionalFormattingId))
                {
                    propertiesWithIssues.Add(selectedProperty);
                }
            }
            return propertiesWithIssues;
        }

        /// <summary>
        /// Looks up the facility calendar with the same Id as the selected one. Returns null when
        /// the given calendar is null or has no such entry.
        /// </summary>
        private FacilityCalendar GetFacilityCalendar(Calendar calendar)
        {
            FacilityCalendar cal = null;
            if (calendar != null)
            {
                cal = calendar.FacilityCalendarsCollection.FirstOrDefault(fcal => fcal.Id == _selectedFacilityCalendar.Id);
            }
            return cal;
        }

        private void RemoveDataForWorkStationNoLongerInFacilityCalendar()
        {
            // Capacities and auto-assignment conditions are kept only for work stations still in
            // WorkStationCollection. The matches are copied to arrays first, because removing
            // items while the live query is still being enumerated would change the collection
            // under it.
            if (_selectedFacilityCalendar != null)
            {
                Array.ForEach(_selectedFacilityCalendar.WorkStationCapacities.Where(wsc => !_selectedFacilityCalendar.WorkStationCollection.Any(ws => wsc.WorkStationId == ws.Id)).ToArray(), item => _selectedFacilityCalendar.WorkStationCapacities.Remove(item));
                Array.ForEach(_selectedFacilityCalendar.AutoAssignmentConditions.Where(aac => !_selectedFacilityCalendar.WorkStationCollection.Any<WorkStation>(ws => aac.WorkStationId == ws.Id)).ToArray(), condition => _selectedFacilityCalendar.AutoAssignmentConditions.Remove(condition));
            }
        }

        private void SynchronizeTriggersForDisplay()
        {
            if (_selectedCloneCalendar != null)
            {
                foreach (CalendarTrackingPoint ctp in _selectedCloneCalendar.TriggerCollection)
                {
                    // Only triggers whose tracking point is not among the structure-level group
                    // tracking points are mapped back to a selection.
                    if (!_trackingPointsOfStructureLevelGroups.Any(x => x.Id == ctp.ConfigureTrackingPointId))
                    {
                        // A later trigger of the same type overwrites an earlier one. An Id
                        // missing from its list sets the selection to null, and other trigger
                        // types are ignored.
                        switch (ctp.TriggerType)
                        {
                            case CalendarTriggerType.AvailableForSchedulingTrigger:
                                SelectedAppearsOnToDoListTrigger = _appearsOnToDoListTriggers.FirstOrDefault(x => x.Id == ctp.ConfigureTrackingPointId);
                                break;
                            case CalendarTriggerType.ScheduleTrigger:
                                SelectedAppearsOnScheduleTrigger = _appearsOnScheduleTriggers.FirstOrDefault(x => x.Id == ctp.ConfigureTrackingPointId);
                                break;
                            case CalendarTriggerType.CompletedTrigger:
                                SelectedCompletedWorkOrderTrigger = _completedWorkOrderTriggers.FirstOrDefault(x => x.Id == ctp.ConfigureTrackingPointId);
                                break;
                        }
                    }
                }
            }
        }
    }
}
