using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// The capacity grid's rows (one total per shown day, one capacity cell per used work station
    /// and day) and the production calendar mapping lists of the selected facility calendar.
    /// </summary>
    public partial class ConfigureCalendarViewModel
    {
        /// <summary>
        /// Rebuilds the day totals, the summation row and every work station's cells for the shown
        /// range from the selected facility calendar's capacities. With resetWorkStations the work
        /// station rows are first rebuilt from the used work stations.
        /// </summary>
        private void ResetAllWrappers(bool resetWorkStations)
        {
            if (resetWorkStations)
            {
                _workStations.Clear();
                _workStationCapacityWrapperCollections.Clear();
                foreach (var usedWorkStation in _usedWorkStations)
                {
                    CreateWorkStationWrapper(usedWorkStation);
                }
            }
            else
            {
                foreach (var workStationId in _workStationCapacityWrapperCollections.Keys.ToList())
                {
                    _workStationCapacityWrapperCollections[workStationId] = new ObservableCollection<IWorkStationCapacity>();
                }
            }

            _workStationCapacityTotals.Clear();
            _workStationCapacitySummations.Clear();

            if (_selectedFacilityCalendar != null)
            {
                for (var date = _startDate.Date; date <= _endDate.Date; date = date.AddDays(1))
                {
                    var total = new WorkStationCapacityTotal(0, date);
                    _workStationCapacityTotals.Add(total);

                    foreach (var workStation in _workStations)
                    {
                        AddDayToWorkStationCapacityCollection(workStation.WorkStationId, total, true);
                    }

                    _workStationCapacitySummations.Add(new WorkStationCapacitySummation(date, total.TotalCapacity, total, _selectedFacilityCalendar));
                }
            }

            SetWorkStationCapacityWrapperInWorkStationWrappers();
        }

        /// <summary>
        /// Adds the work station's cell for the total's day, over the calendar's stored capacity of
        /// that day where there is one; addToTotal counts that capacity in the day's total.
        /// </summary>
        private void AddDayToWorkStationCapacityCollection(Guid workStationId, WorkStationCapacityTotal total, bool addToTotal)
        {
            var capacity = _selectedFacilityCalendar?.WorkStationCapacities.FirstOrDefault(wsc => wsc.WorkStationId == workStationId && wsc.CapacityDate.Date == total.Date.Date);

            if (!_workStationCapacityWrapperCollections.TryGetValue(workStationId, out var cells))
            {
                cells = new ObservableCollection<IWorkStationCapacity>();
                _workStationCapacityWrapperCollections.Add(workStationId, cells);
            }

            cells.Add(new WorkStationCapacityWrapper(workStationId, capacity, total, total.Date, _selectedFacilityCalendar));

            if (addToTotal && capacity != null)
            {
                total.TotalCapacity += capacity.SetCapacity;
            }
        }

        private void CreateWorkStationWrapper(WorkStation workStation)
        {
            _workStations.Add(new WorkStationWrapper(workStation));
            _workStationCapacityWrapperCollections[workStation.Id] = new ObservableCollection<IWorkStationCapacity>();
        }

        /// <summary>
        /// Takes the work station's row away; its capacities leave the day totals.
        /// </summary>
        private void RemoveWorkStationWrapper(WorkStationWrapper workStationWrapper)
        {
            _workStations.Remove(workStationWrapper);

            if (_workStationCapacityWrapperCollections.TryGetValue(workStationWrapper.WorkStationId, out var cells))
            {
                foreach (var cell in cells.OfType<WorkStationCapacityWrapper>())
                {
                    cell.TotalCapacity -= cell.Capacity;
                }

                _workStationCapacityWrapperCollections.Remove(workStationWrapper.WorkStationId);
            }
        }

        /// <summary>
        /// Points each work station row at its cell of the selected date; those cells are the
        /// selected date's capacities.
        /// </summary>
        private void SetWorkStationCapacityWrapperInWorkStationWrappers()
        {
            var selectedCells = new ObservableCollection<IWorkStationCapacity>();

            if (_selectedDate.HasValue)
            {
                foreach (var workStation in _workStations)
                {
                    if (_workStationCapacityWrapperCollections.TryGetValue(workStation.WorkStationId, out var cells))
                    {
                        var cell = cells.FirstOrDefault(c => c.ScheduledDate.Date == _selectedDate.Value.Date);
                        if (cell != null)
                        {
                            workStation.WorkStationCapacityWrapper = cell;
                            selectedCells.Add(cell);
                        }
                    }
                }
            }

            SelectedWorkStationsCapacityWrappers = selectedCells;
        }

        /// <summary>
        /// Keeps the shown range's cells, summations and totals before the range moves, so that
        /// saving puts their capacities back into the facility calendar (a later keep of the same
        /// day replaces the earlier one).
        /// </summary>
        private void SaveChangedWorkStationCapacityInfo()
        {
            foreach (var pair in _workStationCapacityWrapperCollections)
            {
                if (!_changedWorkStationCapacityWrapperCollections.TryGetValue(pair.Key, out var changedCells))
                {
                    changedCells = new List<IWorkStationCapacity>();
                    _changedWorkStationCapacityWrapperCollections.Add(pair.Key, changedCells);
                }

                changedCells.RemoveAll(changed => pair.Value.Any(cell => cell.ScheduledDate == changed.ScheduledDate));
                changedCells.AddRange(pair.Value);
            }

            _changedWorkStationCapacitySummations.RemoveAll(changed => _workStationCapacitySummations.Any(s => s.ScheduledDate == changed.ScheduledDate));
            _changedWorkStationCapacitySummations.AddRange(_workStationCapacitySummations);
            _changedWorkStationCapacityTotals.RemoveAll(changed => _workStationCapacityTotals.Any(t => t.Date == changed.Date));
            _changedWorkStationCapacityTotals.AddRange(_workStationCapacityTotals);
        }

        private void ClearChangedWorkStationCapacityInfo()
        {
            _changedWorkStationCapacityWrapperCollections.Clear();
            _changedWorkStationCapacitySummations.Clear();
            _changedWorkStationCapacityTotals.Clear();
        }

        /// <summary>
        /// An edit of the selected facility calendar is a change of the screen.
        /// </summary>
        private void SelectedFacilityCalendar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// The calendar types are the active items of the selection list the facility calendar's
        /// mapping names; none without one.
        /// </summary>
        private void RefreshProductionCalendarMappingCalendarTypes()
        {
            var listId = _selectedFacilityCalendar?.ProductionCalendarMappingListId;
            var category = listId.HasValue ? _applicationSelectionListCategories.FirstOrDefault(c => c.Id == listId.Value) : null;

            _productionCalendarMappingCalendarTypes = category != null ? category.ActiveApplicationSelectionListItems.ToList() : new List<ApplicationSelectionListItem>();
            OnPropertyChanged(() => ProductionCalendarMappingCalendarTypes);
        }

        /// <summary>
        /// The group types are the active production group types, where the scheduling level has
        /// a production calendar mapping; none elsewhere.
        /// </summary>
        private void RefreshProductionCalendarMappingGroupTypes()
        {
            _productionCalendarMappingGroupTypes = _selectedFacilityCalendar != null && IsProductionCalendarMappingVisible
                ? ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProductionGroupType, true).ToList()
                : new List<ApplicationSelectionListItem>();
            OnPropertyChanged(() => ProductionCalendarMappingGroupTypes);
        }

        private void AddProductionCalendarMapping()
        {
            if (_selectedFacilityCalendar == null)
            {
                return;
            }

            _selectedFacilityCalendar.ProductionCalendarMappings.Add(new FacilityCalendarMapping(_selectedFacilityCalendar.Id));
            HasChanges = true;
        }

        /// <summary>
        /// Removes the given mappings (a snapshot is taken: the list may be the mappings themselves).
        /// </summary>
        private void RemoveProductionCalendarMapping(IList mappings)
        {
            if (_selectedFacilityCalendar == null || mappings == null)
            {
                return;
            }

            var removed = false;
            foreach (var mapping in mappings.OfType<FacilityCalendarMapping>().ToList())
            {
                removed |= _selectedFacilityCalendar.ProductionCalendarMappings.Remove(mapping);
            }

            if (removed)
            {
                HasChanges = true;
            }
        }
    }
}
