/*
 * Cells of a work station capacity grid that has one row per date. Each WorkStationCapacityWrapper
 * exposes one work station's capacity on one date and shares a WorkStationCapacityTotal with the
 * other cells given the same total. Editing a cell adjusts that shared total by the difference. It
 * also creates a capacity entity in the facility calendar the first time a nonzero value is
 * entered. WorkStationCapacitySummation holds a row's summary value and reads the same shared
 * total.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using System;
using WorkStationCapacity = LormeNix.Administration.BusinessEntities.WorkStations.WorkStationCapacity;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    // provides the capacity for a given work station, date
    public class WorkStationCapacityWrapper : ObservableObject, IWorkStationCapacity
    {
        private readonly DateTime          _scheduledDate;
        private readonly Guid              _workStationId;
        private readonly FacilityCalendar  _facilityCalendar;
        private readonly WorkStationCapacityTotal _workStationCapacityTotal;
        /// <summary>
        /// Null until the cell holds a stored capacity; the getter then reports 0.
        /// </summary>
        private WorkStationCapacity        _workStationCapacity;

        public WorkStationCapacityWrapper(Guid workStationId, WorkStationCapacity workStationCapacity, WorkStationCapacityTotal workStationCapacityTotal, DateTime scheduledDate, FacilityCalendar facilityCalendar)
        {
            _workStationId = workStationId;
            _workStationCapacity = workStationCapacity;
            _workStationCapacityTotal = workStationCapacityTotal;
            _scheduledDate = scheduledDate;
            _facilityCalendar = facilityCalendar;
        }

        #region IWorkStationCapacity Members
        public Guid WorkStationId => _workStationId;

        public decimal TotalCapacity
        {
            get
            {
                return _workStationCapacityTotal.TotalCapacity;
            }
            // Writes go to the shared total, so every cell that holds the same total object sees
            // the new value.
            set { _workStationCapacityTotal.TotalCapacity = value; }
        }

        public decimal Capacity
        {
            get
            {
                return _workStationCapacity == null ? 0 : _workStationCapacity.SetCapacity;
            }
            set
            {
                if (_workStationCapacity != null)
                {
                    // The old value is swapped out of the total. For example, with a total of 20
                    // and this cell at 8, setting 5 gives 20 - 8 = 12, then 12 + 5 = 17.
                    TotalCapacity -= _workStationCapacity.SetCapacity;
                    _workStationCapacity.SetCapacity = value;
                    TotalCapacity += value;
                }
                else
                {
                    // Entering 0 on a cell with no entity creates nothing and leaves the total
                    // unchanged. Setting 0 on an existing entity keeps the entity with a capacity
                    // of 0.
                    if (value != 0)
                    {
                        _workStationCapacity = new WorkStationCapacity
                        {
                            WorkStationId = _workStationId,
                            FacilityCalendarId = _facilityCalendar.Id,
                            CapacityDate = _scheduledDate,
                            SetCapacity = value
                        };
                        // The new entity is added to the calendar's collection so it is kept with
                        // the calendar's other capacities.
                        _facilityCalendar.WorkStationCapacities.Add(_workStationCapacity);
                        TotalCapacity += value;
                    }
                }

                // Both notifications are raised even when nothing was stored.
                OnPropertyChanged(() => Capacity);
                OnPropertyChanged(() => TotalCapacity);
            }
        }

        public DateTime ScheduledDate => _scheduledDate;

        public int ScheduledPriority => 0;

        public LormeNix.Administration.BusinessEntities.WorkStations.WorkStationCapacity WorkStationCapacity => _workStationCapacity;
        #endregion
    }

    // Used in DataGrid to TotalWorkStationCapacity summarization column. This allows for the WorkStationCapacityGroup to
    // match up with the summary. Summarization columns are expected to implement IScheduledItem
    public class WorkStationCapacitySummation : ObservableObject, IWorkStationCapacity
    {
        private readonly DateTime _scheduledDate;
        private readonly FacilityCalendar _facilityCalendar;
        private readonly WorkStationCapacityTotal _workStationCapacityTotal;
        private decimal _capacity;

        public WorkStationCapacitySummation(DateTime scheduledDate, decimal capacity, WorkStationCapacityTotal workStationCapacityTotal, FacilityCalendar facilityCalendar)
        {
            _scheduledDate = scheduledDate;
            _capacity = capacity;
            _workStationCapacityTotal = workStationCapacityTotal;
            _facilityCalendar = facilityCalendar;
        }

        #region IWorkStationCapacity Members
        public Guid WorkStationId
        {
            get
            {
                // Empty Id: the summary is not tied to any work station.
                return Guid.Empty;
            }
        }

        public decimal Capacity
        {
            get
            {
                return _capacity;
            }
            set
            {
                // TotalCapacity is re-announced only when the stored value changes. The total
                // itself comes from the shared object and cannot be set here.
                if (Set(ref _capacity, value))
                {
                    OnPropertyChanged(() => TotalCapacity);
                }
            }
        }

        public decimal TotalCapacity
        {
            get
            {
                return _workStationCapacityTotal.TotalCapacity;
            }
        }

        public DateTime ScheduledDate
        {
            get
            {
                return _scheduledDate;
            }
        }

        public int ScheduledPriority
        {
            get
            {
                return 0;
            }
        }
        #endregion
    }

}
