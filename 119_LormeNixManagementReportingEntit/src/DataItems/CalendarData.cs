/*
 * Holds one read-only calendar row for reporting and turns it into a name-to-value map for output.
 * The constructor copies all eight values into private fields, and the getters only read them
 * back. BuildCalenderFields packs seven of those values into a fresh dictionary under output key
 * names.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities.DataItems
{
    /// <summary>
    /// Class representing viewable Calendar data
    /// </summary>
    public class CalendarData
    {
        private Guid _configureCalendarsId;
        private decimal _unitSize;
        private bool _isAnchorSplit;
        private decimal _scheduledUnitSize;
        private bool _isCompleted;
        private long _trips_Id;
        private string _workstationName;
        private byte? _tripsOrder;

        /// <summary>
        /// unitSize and scheduledUnitSize are both decimal, so swapping them in a positional call
        /// still compiles and silently reverses the two values.
        /// </summary>
        public CalendarData(Guid configureCalendarId, decimal unitSize, bool isAnchorSplit, decimal scheduledUnitSize, bool isCompleted, long trips_Id, string workStationName, byte? tripsOrder)
        {
            _configureCalendarsId = configureCalendarId;
            _unitSize = unitSize;
            _isAnchorSplit = isAnchorSplit;
            _scheduledUnitSize = scheduledUnitSize;
            _isCompleted = isCompleted;
            _trips_Id = trips_Id;
            _workstationName = workStationName;
            _tripsOrder = tripsOrder;
        }
        public Guid ConfigureCalendarsId { get { return _configureCalendarsId; } }
        public decimal UnitSize { get { return _unitSize; } }
        public bool IsAnchorSplit { get { return _isAnchorSplit; } }
        public decimal ScheduledUnitSize { get { return _scheduledUnitSize; } }
        public bool IsCompleted { get { return _isCompleted; } }
        public long Trips_Id { get { return _trips_Id; } }
        public string WorkstationName { get { return _workstationName; } }
        public byte? TripsOrder { get { return _tripsOrder; } }

        /// <summary>
        /// Builds a new dictionary on every call, so callers may change it freely. Three keys
        /// differ from the property names: IsAnchorSplit goes out as IsSplit, Trips_Id as TripsId
        /// and TripsOrder as DropOrder. ConfigureCalendarsId is left out. A null TripsOrder is
        /// stored as a null value, not omitted.
        /// </summary>
        public Dictionary<string, object> BuildCalenderFields()
        {
            return new Dictionary<string, object>() {
                            {"UnitSize" , this.UnitSize},
                            {"IsSplit" , this.IsAnchorSplit},
                            {"WorkStationName" , this.WorkstationName},
                            {"ScheduledUnitSize" , this.ScheduledUnitSize},
                            {"IsCompleted" , this.IsCompleted},
                            {"TripsId" , this.Trips_Id},
                            {"DropOrder" , this.TripsOrder}
            };

        }
    }
}
