/*
 * Read-only holder pairing a trip's reference number and scheduled date with a calendar name; the
 * constructor sets all three values and the class offers no way to change them afterward.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Trips
{
    public class TrackingPointTripAndCalendarDetails
    {
        private readonly string _tripReferenceNumber;
        private readonly DateTime _tripScheduledDate;
        private readonly string _calendarName;

        /// <summary>
        /// Values are stored as given; null strings are not checked.
        /// </summary>
        public TrackingPointTripAndCalendarDetails(string tripReferenceNumber, DateTime tripScheduledDate, string calendarName)
        {
            _tripReferenceNumber = tripReferenceNumber;
            _tripScheduledDate = tripScheduledDate;
            _calendarName = calendarName;
        }

        public string TripReferenceNumber
        {
            get
            {
                return _tripReferenceNumber;
            }
        }

        public DateTime TripScheduledDate
        {
            get
            {
                return _tripScheduledDate;
            }
        }

        public string CalendarName
        {
            get
            {
                return _calendarName;
            }
        }
    }
}
