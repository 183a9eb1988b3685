using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Scheduling.UI.Converters;
using LormeNix.Scheduling.UI.Events;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Main
{
	/// <summary>
	/// View model that displays the Work Stations as a list.
	/// </summary>
	public sealed class WorkStationsViewModel : EmptyViewModel
	{
		#region variables

		private readonly ISchedulingController _controller;
		private readonly DelegateCommand<ListBox> _toggleWorkStationsCommand;
		private readonly DelegateCommand<IList> _workStationSelectedCommand;
		private readonly SchedulingDropValidator _dropValidator;
		private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;

  /// <summary>
  /// Holds no entries in the shown code; the panel's selection is kept on the controller through
  /// SetSelectedWorkStations.
  /// </summary>
  private List<WorkStation> _selectedWorkStations = new List<WorkStation>();

		#endregion variables

		#region properties

		private ObservableCollection<WorkStationDetailsForSelectedDay> _workStationFilterList = new ObservableCollection<WorkStationDetailsForSelectedDay>();

		#endregion

		#region constructors

		#region WorkStationViewModel
		/// <summary>
		/// Initializes a new instance of the <see cref="WorkStationsViewModel"/> class.
		/// </summary>
		/// <param name="controller">The controller.</param>
		/// <param name="scheduledEntityManager">The scheduled entity manager.</param>
		public WorkStationsViewModel(ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManager)
		{
			// Both commands are built before any controller subscription, so the bound properties
			// are never null once the view binds.
			_toggleWorkStationsCommand = new DelegateCommand<ListBox>(ToggleWorkStations);
			_workStationSelectedCommand = new DelegateCommand<IList>(WorkStationSelected);

			_controller = controller;
			_scheduledEntityManagerBC = scheduledEntityManager;

			// Drops on a station row are routed to ProcessDroppedObject.
			_dropValidator = new SchedulingDropValidator(_controller, ProcessDroppedObject, null);

			// Runs once with null args, which takes the reset branch and builds the list from the
			// facility calendar before any event has fired.
			PopulateWorkStations(null);
			FillWorkstationCapacities();

			// Only a CalendarChanged whose args have ResetWorkStations set rebuilds the list; the
			// other handlers keep the rows and recompute only the UnitsAndCap text.
			_controller.CalendarChanged += (sender, e) => PopulateWorkStations(e);
			_controller.SelectedCalendarItem.PropertyChanged += (sender, e) => FillWorkstationCapacities();
			_controller.HideCompleted.PropertyChanged += (sender, e) => FillWorkstationCapacities();
			_controller.RequestWorkStationRefresh += (sender, e) => FillWorkstationCapacity(e.WorkStation);
		}

		#endregion

		#region Controller
		/// <summary>
		/// Gets the controller.
		/// </summary>
		/// <value>
		/// The controller.
		/// </value>
		public ISchedulingController Controller
		{
			get { return _controller; }
		}

		#endregion

		#region WorkStationFilterList
		/// <summary>
		/// Gets the work station filter list.
		/// </summary>
		/// <value>
		/// The work station filter list.
		/// </value>
		public ObservableCollection<WorkStationDetailsForSelectedDay> WorkStationFilterList
		{
			get { return _workStationFilterList; }
		}

		#endregion

		#region ToggleWorkStationsCommand
		/// <summary>
		/// Gets the toggle work stations command.
		/// </summary>
		/// <value>
		/// The toggle work stations command.
		/// </value>
		public ICommand ToggleWorkStationsCommand
		{
			get { return _toggleWorkStationsCommand; }
		}

		#endregion

		#region WorkStationSelectedCommand
		/// <summary>
		/// Gets the work station selected command.
		/// </summary>
		/// <value>
		/// The work station selected command.
		/// </value>
		public ICommand WorkStationSelectedCommand
		{
			get { return _workStationSelectedCommand; }
		}
		#endregion

		/// <summary>
		/// Gets the drop validator.
		/// </summary>
		/// <value>
		/// The drop validator.
		/// </value>
		public DropTargetValidator SchedulingWorkStationsDropTargetValidator
		{
			get { return _dropValidator; }
		}

		#endregion

		#region Methods...

		/// <summary>
		/// Rebuilds one row's "units/remaining" text for the selected day. A station that is not in
		/// the filter list, being inactive or hidden, is skipped.
		/// </summary>
		private void FillWorkstationCapacity(WorkStation workStation)
		{
			var filterWorkStation = _workStationFilterList.FirstOrDefault(x => x.WorkStation.Id.Equals(workStation.Id));

			if (filterWorkStation != null)
			{
				// With no selected day or no facility calendar the row gets an empty string,
				// clearing any earlier figures.
				var unitsAndCapString = string.Empty;

				if (_controller.SelectedCalendarItem.Value != null && _controller.FacilityCalendar != null)
				{
					var selectedDate = _controller.SelectedCalendarItem.Value.Date;
					var capacity = _controller.FacilityCalendar.WorkStationCapacities.FirstOrDefault(wsc => wsc.WorkStationId.Equals(workStation.Id) && wsc.CapacityDate.Date == selectedDate);

					// Counts scheduled units only, never servicing periods. When some stations are
					// selected, a station outside that selection shows 0 units.
					var totalUnits = _controller.ScheduledEntities.Where(s =>
					s.ScheduledDate.Date == selectedDate
					&& !(s is ServicingPeriod)
					&& s.WorkStationsID == workStation.Id
					&& (!_controller.SelectedWorkStations.Any() //consider all workstations
						|| _controller.SelectedWorkStations.Any(ws => ws.Id == s.WorkStationsID)) //else, consider only the workStations selected
					  && (!_controller.HideCompleted.Value || !s.IsCompleted)
					)
					  .Sum(se => se.UnitSize);

					// Pass only this work station with the flag set to true because we are fetching just this work station's totalUnits and not the complex calculations on other work stations
					var totalUnitsAndServicingPeriodsFor1Ws = (decimal)TotalUnitSizeConverter.Convert(new object[] { selectedDate, selectedDate, _controller.ScheduledEntities.OfType<IScheduledCalendarEntry>(), null, null, false, new[] {workStation},  true, null});
					// Clamped at 0 so an overbooked station never shows a negative remainder, and
					// 0 when no capacity row matches the day. Example: SetCapacity 100 with 120
					// booked gives 0, not -20.
					var remainder = capacity != null ? Math.Max(capacity.SetCapacity - totalUnitsAndServicingPeriodsFor1Ws, 0) : 0;

					// Units take two decimals with grouping, e.g. 1234.5 gives "1,234.50/40".
					unitsAndCapString = string.Format("{0:#,#0.00}/{1}", totalUnits, remainder);
				}
				
				filterWorkStation.UnitsAndCap = unitsAndCapString;
			}
		}

		private void FillWorkstationCapacities()
		{
			if (_controller.FacilityCalendar != null)
			{
				FillWorkstationCapacities(_controller.FacilityCalendar.WorkStationCollection);
			}
		}

		private void FillWorkstationCapacities(IEnumerable<WorkStation> workStationCollection)
		{
			foreach (var workStation in workStationCollection)
			{
				FillWorkstationCapacity(workStation);
			}
		}

		/// <summary>
		/// Populates the work stations.
		/// </summary>
		/// <param name="e">The <see cref="CalendarChangedEventArgs"/> instance containing the event data.</param>
		private void PopulateWorkStations(CalendarChangedEventArgs e)
		{
			//if null or e.ResetWorkStations is true
			if (e == null || e.ResetWorkStations)
			{
				_workStationFilterList.Clear();

				if (_controller.FacilityCalendar != null)
				{
					var workStations = _controller.FacilityCalendar.WorkStationCollection.Where(x => x.IsActive);

					foreach (var workStation in workStations)
					{
						// System-defined stations are listed only when the facility calendar has
						// ShowUnassignedWorkstations set.
						if (!workStation.IsSystemDefined || _controller.FacilityCalendar.ShowUnassignedWorkstations)
						{
							_workStationFilterList.Add(new WorkStationDetailsForSelectedDay(workStation));
						}
					}
				}
			}

			if (_controller.SelectedCalendarItem != null)
			{
				FillWorkstationCapacities();
			}
		}

		/// <summary>
		/// Toggles the work stations.
		/// </summary>
		/// <param name="theListBox">The ListBox.</param>
		private void ToggleWorkStations(ListBox theListBox)
		{
			if (theListBox != null)
			{
				// Setting the index to -1 clears the selection, and that fires WorkStationSelected
				// with an empty list, so every station counts again.
				theListBox.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// Works the station selected.
		/// </summary>
		/// <param name="items">The items.</param>
		private void WorkStationSelected(IList items)
		{
			if (items != null)
			{
				// An empty selection means "all stations" to the unit filter in
				// FillWorkstationCapacity.
				_controller.SetSelectedWorkStations(items.OfType<WorkStationDetailsForSelectedDay>().Select(x => x.WorkStation));

				// Every station is refreshed, because a selection change alters the totals shown
				// on rows that are not selected too.
				foreach (var workStation in _controller.AllWorkStations.Values)
				{
					FillWorkstationCapacity(workStation);
				}
			}
		}
		#region UpdateScheduledEntityWorkStation
		/// <summary>
		/// Updates the scheduled entity work station.
		/// </summary>
		/// <param name="scheduledEntity">The scheduled entity.</param>
		/// <param name="targetWorkStation">The target work station.</param>
		/// <returns>SchedulingLockAndRefreshStatus</returns>
		private SchedulingLockAndRefreshStatus UpdateScheduledEntityWorkStation(ScheduledEntity scheduledEntity, WorkStation targetWorkStation)
		{
    // The source is looked up before the assignment so its old capacity can be refreshed after the
    // entity moves.
    var sourceWorkstation = _controller.FacilityCalendar.WorkStationCollection.Where(ws => ws.Id == scheduledEntity.WorkStationsID).FirstOrDefault();

    Guid? originalWorkStationId = null;

    if (sourceWorkstation != null)
    {
      originalWorkStationId = sourceWorkstation.Id;
    }

    var updateScheduledEntityStatus = _scheduledEntityManagerBC.AssignScheduledEntityToWorkStation(_controller.Calendar, scheduledEntity, targetWorkStation.Id, _controller.FacilityCalendar.FacilitiesId, _controller.ScheduledEntities);
				
			if (updateScheduledEntityStatus != SchedulingLockAndRefreshStatus.NoActionRequired)
			{
				// On a concurrency refresh the owner data is re-synced and both the old and new
				// stations are recomputed; other non-trivial statuses are left to the controller's
				// view refresh.
				if (updateScheduledEntityStatus == SchedulingLockAndRefreshStatus.ConcurrencyRefreshRequired)
				{
					_controller.SyncOwnerData(scheduledEntity, originalWorkStationId, true, false);

					var capacities = new List<WorkStation> { targetWorkStation };
					if (sourceWorkstation != null)
					{
						capacities.Add(sourceWorkstation);
					}

					FillWorkstationCapacities(capacities);
				}
				else
				{
					// With no source station there is no id to pass, so no view refresh is
					// requested.
					if (sourceWorkstation != null)
					{
						_controller.RefreshViewAfterRefreshingSchedulingEntity(scheduledEntity, sourceWorkstation.Id, updateScheduledEntityStatus);
					}
				}
			}

			// Returned so the caller can reschedule to the drop day after a concurrency refresh.
			return updateScheduledEntityStatus;
		}
		#endregion UpdateScheduledEntityWorkStation

		#region UpdateServicingPeriodWorkStation
		/// <summary>
		/// Updates the servicing period work station.
		/// </summary>
		/// <param name="servicingPeriod">The servicing period.</param>
		/// <param name="targetWorkStation">The target work station.</param>
		private void UpdateServicingPeriodWorkStation(ServicingPeriod servicingPeriod, WorkStation targetWorkStation)
		{
			var sourceWorkstation = _controller.FacilityCalendar.WorkStationCollection.Where(ws => ws.Id == servicingPeriod.WorkStationsID).FirstOrDefault();

			ManagerBCMapper.Instance.GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>().AssignServicingPeriodToWorkStation(servicingPeriod, targetWorkStation.Id, _controller.ScheduledEntities);

			var capacities = new List<WorkStation> { targetWorkStation };
			if (sourceWorkstation != null)
			{
				capacities.Add(sourceWorkstation);
			}

			FillWorkstationCapacities(capacities);
		}
		#endregion UpdateServicingPeriodWorkStation
		#region ProcessDroppedObject

		/// <summary>
		/// Processes the dropped object.
		/// </summary>
		/// <param name="dropInfo">The drop info.</param>
		/// <param name="droppedItems">The dropped items.</param>
		private void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems)
		{
			// Items from another calendar, and entities the controller reports as archived or
			// purged, are filtered out below; servicing periods are filtered only by calendar.
			if (droppedItems == null)
			{
				return;
			}

			var uiElement = dropInfo.TargetItemContainer;

			var calendarId = _controller.Calendar?.Id;
			var scheduledEntities = droppedItems.OfType<ScheduledEntity>().Where(x => x.CalendarID == calendarId && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x)).ToList();
			var schedulableEntities = droppedItems.OfType<SchedulableEntity>().Where(x => x.CalendarID == calendarId && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x)).ToList();
			var scheduledServicingPeriods = droppedItems.OfType<ServicingPeriod>().Where(sp => sp.IsScheduled && sp.CalendarID == calendarId).ToList();
			var unscheduledServicingPeriods = droppedItems.OfType<ServicingPeriod>().Where(sp => !sp.IsScheduled && sp.CalendarID == calendarId).ToList();

			WorkStation workStation = null;

			var droppedWorkStationDetails = uiElement.DataContext as WorkStationDetailsForSelectedDay;

			if (droppedWorkStationDetails != null && droppedWorkStationDetails.WorkStation != null)
			{
				workStation = droppedWorkStationDetails.WorkStation;
			}

			// A drop anywhere other than a station row does nothing.
			if (workStation == null)
			{
				return;
			}

			// Every dropped item lands on the day selected in the calendar, not on its own date.
			if (_controller.SelectedCalendarItem.Value == null)
			{
				return;
			}

			var selectedDate = _controller.SelectedCalendarItem.Value.Date;

			if (schedulableEntities.Any())
			{
				foreach (var schedulableEntity in schedulableEntities)
				{
					_controller.Schedule(schedulableEntity, selectedDate, workStation);
				}
			}

			if (scheduledEntities.Any())
			{
				var facilitiesId = _controller.FacilityCalendar?.FacilitiesId;

				foreach (var scheduledEntity in scheduledEntities)
				{
					//If the scheduledEntity's facility Id does not match the current facility - the current drag operation
					//will need to work on creating a copy of the entity
					if (scheduledEntity.FacilitiesID != facilitiesId)
					{
						_controller.Reschedule(scheduledEntity.ToEnumerable(), selectedDate);

						//Get a newly created ScheduledEntity so as not to have to create a new ScheduledEntity copy and have to deal with setting up 
						//a new calendar facility and a new Calendar key.
						var createdEntity = _controller.ScheduledEntities.OfType<ScheduledEntity>().First(x => x.OwnerID == scheduledEntity.OwnerID);
						UpdateScheduledEntityWorkStation(createdEntity, workStation);
					}
					else
					{
						var status = UpdateScheduledEntityWorkStation(scheduledEntity, workStation);

						// Only after a concurrency refresh is the entity moved to the selected
						// day, and only when its date differs from it.
						if (status == SchedulingLockAndRefreshStatus.ConcurrencyRefreshRequired)
						{
              if (scheduledEntity.ScheduledDate.Date != selectedDate)
              {
                _controller.Reschedule(scheduledEntity.ToEnumerable(), selectedDate);
              }
            }
					}
				}
			}

			if (scheduledServicingPeriods.Any())
			{
				foreach (var servicingPeriod in scheduledServicingPeriods)
				{
					// The station changes first; then only periods not already on the selected day
					// are rescheduled, so they are not rescheduled twice.
					UpdateServicingPeriodWorkStation(servicingPeriod, workStation);
				}

				_controller.Reschedule(scheduledServicingPeriods.Where(sp => sp.ScheduledDate.Date != selectedDate), selectedDate, null); 
			}

			if(unscheduledServicingPeriods.Any())
			{
				foreach (var servicingPeriod in unscheduledServicingPeriods)
				{
					_controller.Schedule(servicingPeriod, selectedDate, workStation, null);
				}
			}
		}
	  #endregion ProcessDroppedObject

		#endregion Methods...


	}
}
