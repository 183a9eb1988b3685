/*
 * Holds one immutable scheduling record for a given date. It carries the calendar, facility and
 * work station names, the work station's set capacity, the total daily capacity, the scheduled
 * unit size and an optional owner id and type. All values come from the single constructor and are
 * exposed only through getters, so a changed schedule needs a new object.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Contains the scheduling data for Report Services
    /// </summary>
    public class SchedulingData
    {
        #region Variables

        private readonly DateTime _date;
        private readonly string _calendarName;
        private readonly string _facilityName;
        private readonly string _workStationName;
        private readonly decimal _workStationSetCapacity;
        private readonly decimal _totalDailyCapacity;
        /// <summary>
        /// Owner id and owner type are both nullable and stored independently, so one can be null
        /// while the other has a value.
        /// </summary>
        private readonly long? _owner_Id;
        private readonly byte? _ownerType;
        private readonly decimal _scheduledUnitSize;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// The last three parameters are scheduledUnitSize, owner_Id and ownerType, which differs
        /// from the field order, so positional calls must follow this list. Nothing checks the
        /// scheduled unit size against either capacity.
        /// </summary>
        public SchedulingData(DateTime date, string calendarName, string facilityName, string workStationName,
                                decimal workStationSetCapacity, decimal totalDailyCapacity, 
                                decimal scheduledUnitSize, long? owner_Id, byte? ownerType)
        {
            _date = date;
            _calendarName = calendarName;
            _facilityName = facilityName;
            _workStationName = workStationName;
            _workStationSetCapacity = workStationSetCapacity;
            _totalDailyCapacity = totalDailyCapacity;
            _scheduledUnitSize = scheduledUnitSize;
            _owner_Id = owner_Id;
            _ownerType = ownerType;
        }

        #endregion Constructors

        #region Properties

        public DateTime Date
        {
            get { return _date; }
        }

        public long? Owner_Id
        {
            get { return _owner_Id; }
        }

        public byte? OwnerType
        {
            get { return _ownerType; }
        }

        public string CalendarName
        {
            get { return _calendarName; }
        }
        public string FacilityName
        {
            get { return _facilityName; }
        }

        public string WorkStationName
        {
            get { return _workStationName; }
        }

        public decimal WorkStationSetCapacity
        {
            get { return _workStationSetCapacity; }
        }

        public decimal TotalDailyCapacity
        {
            get { return _totalDailyCapacity; }
        }

        public decimal ScheduledUnitSize
        {
            get { return _scheduledUnitSize; }
        }
        #endregion Properties
    }
}
