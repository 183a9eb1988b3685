using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Administration.BusinessEntities.WorkStations;
using Calendar = LormeNix.Administration.BusinessEntities.Scheduling.Calendar;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// The calendar screen's auto-scheduling and set capacity dialogs, over the selected facility
    /// calendar.
    /// </summary>
    public partial class ConfigureCalendarViewModel
    {
        /// <summary>
        /// Edits the selected facility calendar's auto-scheduling settings; the calendars it may be
        /// chained to are the other calendars with a facility calendar in this facility. The
        /// settings change only when the dialog is confirmed.
        /// </summary>
        private void OpenAutoScheduling()
        {
            if (_selectedFacilityCalendar == null || _selectedCloneCalendar == null)
            {
                return;
            }

            IEnumerable<Calendar> chainableCalendars = _clonedCalendars.Where(calendar => calendar.Id != _selectedCloneCalendar.Id
                && calendar.FacilityCalendarsCollection.Any(facilityCalendar => facilityCalendar.FacilitiesId == _cloneOfCurrentOrganization.Id)).ToList();
            var settings = _selectedFacilityCalendar.AutoScheduleSettings;
            var args = new AutoSchedulingArgs(settings, _selectedCloneCalendar.SchedulingLevel, chainableCalendars);
            if (_calendarService.ShowAutoSchedulingDialog(args) != true)
            {
                return;
            }

            settings.IsEnabled = args.IsEnabled;
            settings.Offset = args.Offset;
            settings.CutOff = args.CutOff;
            settings.StartingPoint = args.StartingPoint;
            settings.UseDeliveryRules = args.UseDeliveryRules;
            settings.ChainedFacilityCalendarId = args.SelectedFacilityCalendarId;
            settings.CloseGapWithChainedCalendar = args.CloseGapWithChainedCalendar;
            settings.AreConditionsEnabled = args.AreConditionsEnabled;
            settings.ConditionsLimit = args.ConditionsLimit;
            settings.Conditions = args.Conditions;
            HasChanges = true;
        }

        /// <summary>
        /// Sets a capacity per weekday over a date range (from the selected day) for the selected
        /// work stations, or for the calendar's system-defined station where the calendar uses no
        /// work stations; the shown capacities are then read again.
        /// </summary>
        private void OpenSetCapacity()
        {
            if (!CanSetCapacity())
            {
                return;
            }

            DateTime firstDay = (_selectedDate ?? _startDate).Date;
            _setCapacityArgs.StartDate = firstDay;
            _setCapacityArgs.EndDate = firstDay;
            _setCapacityArgs.DayCapacities = new decimal?[7];
            _setCapacityArgs.IsWorkStationSelected = _selectedFacilityCalendar.UseWorkStations;
            _setCapacityArgs.SelectedWorkStations = _selectedFacilityCalendar.UseWorkStations
                ? _workStations.Where(workStation => workStation.IsSelected).Select(workStation => workStation.WorkStation).ToList()
                : new List<WorkStation> { _workStationManagerBC.GetSystemDefinedDummyWorkStation() };

            if (_calendarService.ShowSetCapacityDialog(_setCapacityArgs))
            {
                SetCapacities(_setCapacityArgs);
            }
        }

        /// <summary>
        /// Each day of the range takes its weekday's capacity (a day without one keeps its
        /// capacities) at every work station of the arguments.
        /// </summary>
        private void SetCapacities(SetCapacityArgs args)
        {
            for (DateTime day = args.StartDate.Date; day <= args.EndDate.Date; day = day.AddDays(1))
            {
                decimal? capacity = args.DayCapacities[(int)day.DayOfWeek];
                if (!capacity.HasValue)
                {
                    continue;
                }

                foreach (WorkStation workStation in args.SelectedWorkStations)
                {
                    WorkStationCapacity stored = _selectedFacilityCalendar.WorkStationCapacities
                        .FirstOrDefault(workStationCapacity => workStationCapacity.WorkStationId == workStation.Id && workStationCapacity.CapacityDate.Date == day);
                    if (stored != null)
                    {
                        stored.SetCapacity = capacity.Value;
                    }
                    else
                    {
                        _selectedFacilityCalendar.WorkStationCapacities.Add(new WorkStationCapacity
                        {
                            WorkStationId = workStation.Id,
                            FacilityCalendarId = _selectedFacilityCalendar.Id,
                            CapacityDate = day,
                            SetCapacity = capacity.Value
                        });
                    }
                }
            }

            ResetAllWrappers(false);
            HasChanges = true;
        }
    }
}
