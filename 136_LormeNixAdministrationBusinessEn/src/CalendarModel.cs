/*
 * Holds one calendar's settings as a data model: its Guid identity, display name, an override
 * flag, and the SchedulingItem and SchedulingUnitType it is tied to. It derives from Notifiable,
 * yet every setter here writes its field directly without raising a change event, so bound views
 * do not see updates made through these properties.
 */
using System;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessEntities
{
    public class CalendarModel : Notifiable
    {
        /// <summary>
        /// Guid.Empty until set, since no constructor assigns it.
        /// </summary>
        private Guid _calendarId;
        private string _calendarName;
        private bool _allowOverRide;
        private SchedulingItem _schedulingItem;
        private SchedulingUnitType _schedulingUnitType;


        public Guid CalendarId 
        {
            get { return _calendarId; }
            set
            {
                _calendarId = value;
            }
        }

        public string CalendarName 
        {
            get { return _calendarName; }
            set
            {
                _calendarName = value;
            }
        }

        public bool AllowOverRide
        {
            get { return _allowOverRide; }
            set
            {
                _allowOverRide = value;
            }
        }

        public SchedulingItem SchedulingItem 
        {
            get { return _schedulingItem; }
            set
            {
                _schedulingItem = value;
            }
        }

        public SchedulingUnitType SchedulingUnitType
        {
            get { return _schedulingUnitType; }
            set
            {
                _schedulingUnitType = value;
            }
        }
    }
}
