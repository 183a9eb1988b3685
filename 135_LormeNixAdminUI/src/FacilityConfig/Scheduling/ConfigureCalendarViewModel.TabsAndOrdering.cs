/*
 * Backs the calendar configuration screen with helper logic for several of its tabs. It populates
 * scheduling units and scheduled entries for an existing calendar, behind an optional
 * confirmation. It also rebuilds the work order template's assigned and available property lists
 * from the calendar's stored XML and reloads the conditional formatting set. Up and down
 * reordering for properties, work stations and formatting packets shares one pattern: the CanMove
 * checks compare the selected item's index with the list bounds. The Swap methods move the item,
 * set HasChanges and, for properties and work stations, raise CanExecuteChanged so the buttons
 * refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using LormeNix.Admin.UI.FacilityConfig.ScheduledEntities.Event_Grid;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Enums;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Modules;
using LormeNix.Administration.BusinessManagers.Modules.Scheduling;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Services;
using LormeNix.Common.BusinessManagers.ConditionalFormatting;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.BindableProperties;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Infrastructure.UI.Service;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.UI.AdvancedQuery.QueryPropertyPages.Controls;
using Prism.Commands;
using Prism.Events;
using Unity;
using Grid = System.Windows.Controls.Grid;
using Resource = LormeNix.Administration.Resources.Resource;


namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Runs the unit and scheduled-entry population for the selected calendar. Nothing is done
        /// when changes are cancelled or a new calendar is being created. Otherwise the work runs
        /// unless the user declines the confirmation dialog.
        /// </summary>
        private void CreateAndCalculateSchedulingUnitsForExistingEntities(bool allowCancelChanges)
        {
            // CancelChanges is only called when allowCancelChanges is true, because of
            // short-circuit evaluation. A true result from it, or creating a new calendar, leaves
            // the empty branch and does nothing.
            if ((allowCancelChanges && CancelChanges()) || _creatingNewCalendar)
            {
            }
            else
            {
                // Population is skipped when no populate request is pending, units are already
                // linked to the calendar and the pricing type is unchanged. All three must hold;
                // any one of them failing lets the work continue.
                if (!_showPopulatePopupOnSave && _areSchedulingUnitsAssociatedWithCalendar && !SelectedSchedulingPricingTypeChanged)
                {
                    return;
                }

                // Starts as Cancel. When no dialog is shown, the population below still runs.
                MessageBoxEx.ResultValue resultValue = MessageBoxEx.ResultValue.Cancel;
                // The flag is captured before it is cleared below, so the Yes check still knows
                // whether a dialog was actually shown.
                bool dialogShown = _displayDialog;
                if (_displayDialog)
                {
                    resultValue = _messageBoxService.ShowConfirmationMessage(Resource.ConfigureCalendar_UpdateCalendarWithExistingEntities);
                    // Clearing the flag means the confirmation appears at most once until
                    // something sets _displayDialog again.
                    _displayDialog = false;
                }

                // Any answer other than Yes ends the method here. Population continues on Yes or
                // when no dialog was shown.
                if (dialogShown && resultValue != MessageBoxEx.ResultValue.Yes)
                {
                    return;
                }

                List<BrokenRule> list = new List<BrokenRule>();
                SchedulingUnitManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
                // The last argument is true when a populate popup was requested or the pricing
                // type changed, so either condition forces the manager's full recalculation.
                list.AddRange(managerBC.CreateAndCalculateSchedulingUnitsForExistingEntities(_selectedCloneCalendar, _selectedFacilityCalendar.FacilitiesId, _commonDialogService, _showPopulatePopupOnSave || SelectedSchedulingPricingTypeChanged));
                // Reset straight after the call so the next save does not request population again
                // unless the flag is set anew.
                _showPopulatePopupOnSave = false;
                // Scheduled entries are only created when unit population returned no broken
                // rules. A failure in the first step shows its errors and skips the second.
                if (list != null && list.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.ConfigureCalendar_UpdateUnitsError, list);
                }
                else
                {
                    // The list is empty at this point, so any rules added here come only from
                    // scheduled entity creation.
                    list.AddRange(_scheduledEntityManagerBC.CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled(_selectedCloneCalendar, _selectedFacilityCalendar.FacilitiesId));
                    if (list != null && list.Any())
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.ConfigureCalendar_UpdateScheduledEntitiesError, list);
                    }
                }

                // The association flag is re-read from the manager after population, so the check
                // below reflects the new state rather than the cached one.
                AreSchedulingUnitsAssociatedWithCalendar = _calendarManagerBC.AreSchedulingUnitsAssociatedWithCalendar(_selectedCloneCalendar.Id, _cloneOfCurrentOrganization.Id);
                // The "no entities match" message is shown only on the path where the caller
                // allowed cancelling, for an existing calendar that still has no units after
                // population.
                if (allowCancelChanges && !_creatingNewCalendar && !AreSchedulingUnitsAssociatedWithCalendar)
                {
                    _messageBoxService.ShowInformationMessage(Resource.ConfigureCalendar_NoEntitiesMatchConditionsAndTriggers);
                }
            }
        }

        private void RefreshWorkOrderTemplateTab()
        {
            if (_selectedCloneCalendar != null)
            {
                // The calendar's scheduling level is mapped to a business object name, which is
                // matched exactly with Equals against the loaded business objects.
                string schedulingBusinessObjectName = _calendarService.GetSchedulingBusinessObjectName(_selectedCloneCalendar.SchedulingLevel);
                if (!string.IsNullOrEmpty(schedulingBusinessObjectName))
                {
                    foreach (BusinessObjectMetadata item in _businessObjectsView)
                    {
                        if (item.Name.Equals(schedulingBusinessObjectName))
                        {
                            // The related list is rebuilt only when a match is found. With no
                            // match, the previous related objects and filter selection stay as
                            // they were.
                            _relatedBusinessObjects.Clear();
                            foreach (BusinessObjectMetadata relatedBusinessObject in MetadataParser.GetRelatedBusinessObjects(item))
                            {
                                if (relatedBusinessObject.Id != Metadata.BusinessObjectMethod)
                                {
                                    _relatedBusinessObjects.Add(relatedBusinessObject);
                                }
                            }

                            // FirstOrDefault makes the filter null when every related object was
                            // the excluded method object.
                            SelectedBusinessObjectFilter = _relatedBusinessObjects.FirstOrDefault();
                            break;
                        }
                    }
                }
            }

            List<QueryProperty> list = new List<QueryProperty>();
            if (!string.IsNullOrEmpty(_selectedCloneCalendar.WorkOrderTemplate))
            {
                // Only properties marked IsSelected in the stored packet become assigned, and they
                // keep the packet's order.
                QueryPacket packetFromXML = MetadataParser.GetPacketFromXML(_selectedCloneCalendar.WorkOrderTemplate, castAlias: true);
                foreach (QueryProperty queryProperty in packetFromXML.QueryProperties)
                {
                    if (queryProperty.IsSelected)
                    {
                        list.Add(queryProperty);
                    }
                }
            }

            // Assigned properties must be reset before RefreshAvailableProperties runs, because
            // that method excludes whatever is currently assigned.
            _assignedProperties.Reset(list);
            RefreshAvailableProperties();
        }

        private void RefreshConditionalFormattingTab()
        {
            if (ConditionalFormattingSet == null)
            {
                // With no existing set, a new one is parsed only when the calendar has formatting
                // XML. Otherwise the property stays null.
                if (_selectedCloneCalendar?.ConditionalFormatting != null)
                {
                    ConditionalFormattingSet = _formattingParser.ParseXmlToConditionalFormattingSet(_selectedCloneCalendar.ConditionalFormatting);
                }
            }
            else if (_selectedCloneCalendar?.ConditionalFormatting != null)
            {
                // The existing set instance is refilled in place rather than replaced. Because the
                // reference does not change, the change notification is raised by hand on the next
                // line.
                _formattingParser.ResetConditionalFormattingSet(ConditionalFormattingSet, _selectedCloneCalendar.ConditionalFormatting);
                OnPropertyChanged(() => ConditionalFormattingSet);
            }
            else
            {
                // A set exists but the calendar has no formatting XML, so the set is dropped.
                ConditionalFormattingSet = null;
            }
        }

        /// <summary>
        /// Returns the business object metadata matching the calendar's scheduling level. The
        /// result is null when no calendar is selected, when the level maps to an empty name, or
        /// when no loaded object has that exact name.
        /// </summary>
        private BusinessObjectMetadata GetBusinessObjectMetadataForSchedulingLevel()
        {
            BusinessObjectMetadata businessObjectMetadata = null;
            if (_selectedCloneCalendar == null)
            {
                return null;
            }

            string schedulingBusinessObjectName = _calendarService.GetSchedulingBusinessObjectName(_selectedCloneCalendar.SchedulingLevel);
            if (!string.IsNullOrEmpty(schedulingBusinessObjectName))
            {
                foreach (BusinessObjectMetadata item in _businessObjectsView)
                {
                    if (item.Name.Equals(schedulingBusinessObjectName))
                    {
                        businessObjectMetadata = item;
                        break;
                    }
                }
            }

            return businessObjectMetadata;
        }

        /// <summary>
        /// Rebuilds the available list as every property in AllAvailableProperties whose
        /// BusinessProperty is not used by any assigned entry, comparing with ==. Each candidate
        /// scans the whole assigned list.
        /// </summary>
        private void RefreshAvailableProperties()
        {
            _availableProperties.Clear();
            foreach (BusinessPropertyMetadata availableProperty in AllAvailableProperties)
            {
                if (!_assignedProperties.Any((QueryProperty x) => x.BusinessProperty == availableProperty))
                {
                    _availableProperties.Add(availableProperty);
                }
            }
        }

        /// <summary>
        /// Asks the property reorder and set-capacity commands to re-query CanExecute after
        /// selection or order changes.
        /// </summary>
        private void UpdateCommands()
        {
            _moveDownCommand.RaiseCanExecuteChanged();
            _moveUpCommand.RaiseCanExecuteChanged();
            _openSetCapacityCommand.RaiseCanExecuteChanged();
        }

        private void UpdateWorkStationCommands()
        {
            _moveWorkStationUpCommand.RaiseCanExecuteChanged();
            _moveWorkStationDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// True only when the selection is found past the first position. For example, index 0
        /// gives false and index 1 gives true.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedAssignedProperty != null)
            {
                return _assignedProperties.IndexOf(SelectedAssignedProperty) > 0;
            }

            return false;
        }

        /// <summary>
        /// The last position cannot move down. With 3 assigned properties, index 2 gives 2 &lt; 2,
        /// which is false.
        /// </summary>
        private bool CanMoveDown()
        {
            if (SelectedAssignedProperty != null)
            {
                return _assignedProperties.IndexOf(SelectedAssignedProperty) < _assignedProperties.Count - 1;
            }

            return false;
        }

        private bool CanMoveWorkStationUp()
        {
            if (SelectedWorkStation != null)
            {
                return _usedWorkStations.IndexOf(SelectedWorkStation) > 0;
            }

            return false;
        }

        private bool CanMoveWorkStationDown()
        {
            if (SelectedWorkStation != null)
            {
                return _usedWorkStations.IndexOf(SelectedWorkStation) < _usedWorkStations.Count - 1;
            }

            return false;
        }

        private void MovePropertyUp()
        {
            if (SelectedAssignedProperty != null)
            {
                Swap(SelectedAssignedProperty, MoveUp);
            }
        }

        private void MovePropertyDown()
        {
            if (SelectedAssignedProperty != null)
            {
                Swap(SelectedAssignedProperty, MoveDown);
            }
        }

        /// <summary>
        /// Moves a work station by step in two collections: the displayed _usedWorkStations and the
        /// facility calendar's WorkStationCollection. Each collection is moved from its own index
        /// of the item.
        /// </summary>
        private void SwapWorkStation(WorkStation selectedItem, int step)
        {
            if (selectedItem != null)
            {
                int num = _usedWorkStations.IndexOf(selectedItem);
                int num2 = _selectedFacilityCalendar.WorkStationCollection.IndexOf(selectedItem);
                int num3 = num + step;
                // The bounds test uses the position in _usedWorkStations. For example, index 2
                // with step -1 gives 1, which is allowed. Index 0 with step -1 gives -1, which is
                // rejected and changes nothing.
                if (num3 >= 0 && num3 <= _usedWorkStations.Count - 1)
                {
                    _usedWorkStations.Move(num, num3);
                    _selectedFacilityCalendar.WorkStationCollection.Move(num2, num2 + step);
                    // The moved item is selected again at its new index, then the command states
                    // are refreshed so the up and down buttons follow the new position.
                    SelectedWorkStation = _usedWorkStations[num3];
                    base.HasChanges = true;
                    UpdateWorkStationCommands();
                }
            }
        }

        /// <summary>
        /// Same bounds logic as SwapWorkStation, applied to the assigned property list only.
        /// </summary>
        private void Swap(QueryProperty selectedItem, int step)
        {
            if (selectedItem != null)
            {
                int num = _assignedProperties.IndexOf(selectedItem);
                int num2 = num + step;
                if (num2 >= 0 && num2 <= _assignedProperties.Count - 1)
                {
                    _assignedProperties.Move(num, num2);
                    // Reselecting at the target index keeps the moved property selected.
                    // UpdateCommands then re-enables or disables the move buttons for its new
                    // position.
                    SelectedAssignedProperty = _assignedProperties[num2];
                    base.HasChanges = true;
                    UpdateCommands();
                }
            }
        }

        private bool CanMovePacketUp(ConditionalFormattingPacket packet)
        {
            if (packet != null)
            {
                return ConditionalFormattingPackets.IndexOf(packet) > 0;
            }

            return false;
        }

        private bool CanMovePacketDown(ConditionalFormattingPacket packet)
        {
            if (packet != null)
            {
                return ConditionalFormattingPackets.IndexOf(packet) < ConditionalFormattingPackets.Count - 1;
            }

            return false;
        }

        /// <summary>
        /// CanMovePacketUp is checked again here although Swap also bounds-checks, so an
        /// out-of-range request returns before Swap is called.
        /// </summary>
        private void MovePacketUp(ConditionalFormattingPacket packet)
        {
            if (packet != null && CanMovePacketUp(packet))
            {
                Swap(packet, MoveUp);
            }
        }

        private void MovePacketDown(ConditionalFormattingPacket packet)
        {
            if (packet != null && CanMovePacketDown(packet))
            {
                Swap(packet, MoveDown);
            }
        }

        /// <summary>
        /// Unlike the property and work station swaps, this one neither changes a selection nor
        /// raises CanExecuteChanged. It only reorders the packets and marks the view model as
        /// changed.
        /// </summary>
        private void Swap(ConditionalFormattingPacket selectedItem, int step)
        {
            if (selectedItem != null)
            {
                int num = ConditionalFormattingPackets.IndexOf(selectedItem);
                int num2 = num + step;
                if (num2 >= 0 && num2 <= ConditionalFormattingPackets.Count - 1)
                {
                    ConditionalFormattingPackets.Move(num, num2);
                    base.HasChanges = true;
                }
            }
        }

        private List<BusinessPropertyMetadata> GetAvailableProperties(BusinessObjectMetadata currentBusinessObject)
        {
            // Four kinds of property are excluded: the structure model, the two order transaction
            // history properties, and links to scheduled entities. A scheduled entity link is kept
            // only when it belongs to the calendar unit object.
            Func<BusinessPropertyMetadata, bool> filter = (BusinessPropertyMetadata bp) => bp.Id != Metadata.StructureBusinessPropertyModelId && bp.Id != Metadata.OrderTransactionBusinessPropertyOTReferenceHistory && bp.Id != Metadata.OrderTransactionBusinessPropertyOTStatusHistory && (bp.ForeignObjectMetadataId != Metadata.BusinessObjectScheduledEntities || bp.BusinessObjectMetadataId == Metadata.BusinessObjectCalendarUnit);
            // Enum.IsDefined with a string compares the name exactly, case-sensitively.
            // _selectedBusinessObjectFilter is only read when that test passes, because of
            // short-circuit evaluation. currentBusinessObject must not be null.
            if ((Enum.IsDefined(typeof(CommonBusinessObjectType), currentBusinessObject.Name) && !string.IsNullOrEmpty(_selectedBusinessObjectFilter.DynamicFieldName)) || currentBusinessObject.Id == Metadata.BusinessObjectDynamicTripByCalendar)
            {
                // In this branch the scheduling level's metadata is passed to the helper. The
                // plain path below passes null instead.
                List<BusinessPropertyMetadata> list = MetadataHelper.GetFilteredDisplayedProperties(_selectedBusinessObjectFilter, GetBusinessObjectMetadataForSchedulingLevel(), filter);
                if (currentBusinessObject.Id == Metadata.BusinessObjectCalendarUnit || currentBusinessObject.Id == Metadata.BusinessObjectDynamicTripByCalendar)
                {
                    // For calendar units and dynamic trips, only dynamic properties whose
                    // DynamicId equals this calendar's Id, ignoring case, are kept.
                    list = list.Where((BusinessPropertyMetadata c) => c.DynamicId.Equals(SelectedCloneCalendar.Id.ToString(), StringComparison.InvariantCultureIgnoreCase)).ToList();
                }

                return list;
            }

            return MetadataHelper.GetFilteredDisplayedProperties(_selectedBusinessObjectFilter, null, filter);
        }

        private void AddAllProperties()
        {
            // The delegate supplies the properties currently visible in the view. When no delegate
            // is set, nothing is added.
            if (GetVisiblePropertiesDelegate != null)
            {
                AddProperties(GetVisiblePropertiesDelegate());
            }
        }

        private void AddProperties(IList properties)
        {
            if (properties != null)
            {
                List<BusinessPropertyMetadata> list = new List<BusinessPropertyMetadata>();
                List<QueryProperty> list2 = new List<QueryProperty>();
                // Each entry of properties is cast to BusinessPropertyMetadata by the foreach, so
                // a list holding other types throws InvalidCastException.
                foreach (BusinessPropertyMetadata item in properties)
                {
                    bool flag = false;
                    foreach (QueryProperty item2 in _assignedProperties.Where((QueryProperty ap) => ap.BusinessProperty is BusinessPropertyMetadata))
                    {
                        // A property already counts as assigned when an assigned metadata property
                        // has the same Id and the same DynamicId. Both must match, so dynamic
                        // variants of one Id stay distinct.
                        if (item2.BusinessProperty.Id == item.Id && ((BusinessPropertyMetadata)item2.BusinessProperty).DynamicId == item.DynamicId)
                        {
                            flag = true;
                            break;
                        }
                    }

                    if (!flag)
                    {
                        list2.Add(new QueryProperty(item));
                        list.Add(item);
                    }
                }

                // Additions and removals are collected and applied in one batch after the scan.
                // HasChanges is set whenever properties is non-null, even if every entry was
                // already assigned.
                _assignedProperties.AddRange(list2);
                _availableProperties.RemoveRange(list);
                AvailablePropertiesCollectionChangedDelegate?.Invoke();
                UpdateCommands();
                base.HasChanges = true;
            }
        }

        private void RemoveProperty()
        {
            if (SelectedAssignedProperty != null && SelectedAssignedProperty.BusinessProperty is BusinessPropertyMetadata)
            {
                // The returned list names the properties that block removal. When it has any
                // entries, the selected property stays assigned.
                List<BusinessPropertyMetadata> list = CheckForAssignedPropertiesCannotBeRemoved((BusinessPropertyMetadata)SelectedAssignedProperty.BusinessProperty);
                if (list.Any())
                {
                    List<string> list2 = new List<string>();
                    foreach (BusinessPropertyMetadata item in list)
                    {
                        // Names are de-duplicated so the error lists each blocking property once.
                        if (!list2.Contains(item.Name))
                        {
                            list2.Add(item.Name);
                        }
                    }

                    MessageBoxEx.ShowErrorMessages(Resource.WorkOrderTemplate_CannotRemoveConditionalFormattingProperties, list2);
                }
                else
                {
                    // Only properties belonging to the full available set are returned to the
                    // available list. Others are removed without being offered again.
                    if (_allAvailableProperties.Contains(SelectedAssignedProperty.BusinessProperty))
                    {
                        _availableProperties.Add((BusinessPropertyMetadata)SelectedAssignedProperty.BusinessProperty);
                    }

                    _assignedProperties.Remove(SelectedAssignedProperty);
                    base.HasChanges = true;
                }
            }
        }

        private void RemoveAllProperties()
        {
            List<string> list = new List<string>();
            List<QueryProperty> list2 = new List<QueryProperty>();
            // Removable entries are collected first and removed after the loop, so
            // AssignedProperties is not modified while it is being enumerated.
            foreach (QueryProperty item in AssignedProperties.Where((QueryProperty ap) => ap.BusinessProperty is BusinessPropertyMetadata))
            {
                List<BusinessPropertyMetadata> list3 = CheckForAssignedPropertiesCannotBeRemoved((BusinessPropertyMetadata)item.BusinessProperty);
                if (list3.Any())
                {
                    foreach (BusinessPropertyMetadata item2 in list3)
                    {
                        if (!list.Contains(item2.Name))
                        {
                            list.Add(item2.Name);
                        }
                    }
                }
                else
                {
                    list2.Add(item);
                }
            }

            // Blocked names are reported, but the removable entries are still removed below, so a
            // partial removal can follow the error message.
            if (list.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.WorkOrderTemplate_CannotRemoveConditionalFormattingProperties, list);
            }

            if (list2.Any())
            {
                foreach (QueryProperty item3 in list2)
                {
                    if (_allAvailableProperties.Contains(item3.BusinessProperty))
                    {
                        _availableProperties.Add((BusinessPropertyMetadata)item3.BusinessProperty);
                    }

                    _assignedProperties.Remove(item3);
                }

                base.HasChanges = true;
            }
        }

        /// <summary>
        /// Does a breadth-first search of the item's visual tree for the first AlmedexTextBox and
        /// focuses it, with all its text selected, for quick capacity entry.
        /// </summary>
        private void SelectCalendarDayForUI(ListBoxItem listBoxItem)
        {
            if (listBoxItem != null)
            {
                DependencyObject dependencyObject = listBoxItem;
                Queue<DependencyObject> queue = new Queue<DependencyObject>();
                queue.Enqueue(dependencyObject);
                // The do-while runs at least once, on the item itself. Its direct children are
                // checked first, then each level below it in turn.
                do
                {
                    dependencyObject = queue.Dequeue();
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                        if (child is AlmedexTextBox almedexTextBox)
                        {
                            almedexTextBox.Focus();
                            almedexTextBox.SelectAll();
                            // Clearing the queue and breaking out of the for loop ends the
                            // do-while, so only the first text box found is focused.
                            queue.Clear();
                            break;
                        }

                        queue.Enqueue(child);
                    }
                }
                while (queue.Count > 0);
                // The selected date is updated from the item's CalendarItem whether or not a text
                // box was found.
                if (listBoxItem.DataContext is CalendarItem calendarItem)
                {
                    SelectedDate = calendarItem.Date;
                }
            }
        }

        private bool CanSetCapacity()
        {
            if (_selectedFacilityCalendar == null)
            {
                return false;
            }

            // Capacity can be set when the calendar does not use work stations, or when at least
            // one work station wrapper is selected. With no calendar selected, the method returns
            // false.
            if (!_selectedFacilityCalendar.UseWorkStations || (_selectedFacilityCalendar.UseWorkStations && _workStations.Any((WorkStationWrapper x) => x.IsSelected)))
            {
                return true;
            }

            return false;
        }
    }
}
