using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    /// <summary>
    /// A maintenance period that takes up capacity on a calendar. It can be placed on a date and a
    /// work station like a scheduled item, or stay unscheduled while its date is null.
    /// </summary>
    public class ServicingPeriod : CacheableEntity, IScheduledItem, IScheduledCalendarEntry, ICalendarDraggable, ISchedulableCalendarEntry
    {
        #region Fields

        private string _name;
        private Guid _calendarID;
        private Guid _facilitiesId;
        private Guid _workStationsID;
        private decimal _unitSize;
        private DateTime? _scheduledDate;
        private int _scheduledPriority;
        private bool _isCompleted;
        private Guid _periodTypeId;
        
        /// <summary>
        /// The Associate attribute ties this selection item to the _periodTypeId field, which holds
        /// the key that is stored.
        /// </summary>
        [Associate("_periodTypeId")]
        private ApplicationSelectionListItem _periodType;

        private IList<SchedulingAttributesInfo> _attributesInfoList = new List<SchedulingAttributesInfo>();

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Constructor for new items
        /// </summary>
        /// <param name="calendarID">The parent ID</param>
        /// <param name="facilitiesId">The facility ID</param>
        public ServicingPeriod(Guid calendarID, Guid facilitiesId)
        {
            _calendarID = calendarID;
            _facilitiesId = facilitiesId;
        }

        /// <summary>
        /// Constructor for database items
        /// </summary>
        /// <param name="id">Guid of the item</param>
        /// <param name="databaseId">The Id value that identifies the row containing this item in the database</param>
        /// <param name="name">Period name</param>
        /// <param name="calendarID">The parent ID</param>
        /// <param name="facilitiesId">The facility ID</param>
        /// <param name="workStationsID">The Work Station ID if any, otherwise Guid.Empty</param>
        /// <param name="unitSize">The unit size for this period</param>
        /// <param name="scheduledDate">The date when the period is scheduled</param>
        /// <param name="scheduledPriority">The priority if the period is queued up</param>
        /// <param name="isCompleted">Is period finished</param>
        /// <param name="timeStamp">Timestamp of the record</param>
        /// <param name="periodTypeId">The id of the ApplicationSelectionListItem for period type</param>
        public ServicingPeriod(
            Guid id,
            long? databaseId,
            string name,
            Guid calendarID,
            Guid facilitiesId,
            Guid workStationsID,
            decimal unitSize,
            DateTime? scheduledDate,
            int scheduledPriority,
            bool isCompleted,
            SqlBinary timeStamp,
            Guid periodTypeId)
            : base(id)
        {
            DatabaseId = databaseId;
            _name = name;
            _calendarID = calendarID;
            _facilitiesId = facilitiesId;
            _workStationsID = workStationsID;
            _unitSize = unitSize;
            _scheduledDate = scheduledDate;
            _scheduledPriority = scheduledPriority;
            _isCompleted = isCompleted;
            _periodTypeId = periodTypeId;
            TimeStamp = timeStamp;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name of the Servicing period
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(ref _name, value);
            }
        }

        /// <summary>
        /// Gets the Calendar ID of the Servicing period
        /// </summary>
        public Guid CalendarID
        {
            get { return _calendarID; }
        }

        /// <summary>
        /// Gets the  facility ID of the Servicing period
        /// </summary>
        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
        }

        /// <summary>
        /// Gets or sets the Work Station Id of the Servicing period
        /// </summary>
        public Guid WorkStationsID
        {
            get
            {
                return _workStationsID;
            }
            set
            {
                Set(ref _workStationsID, value);
            }
        }

        /// <summary>
        /// Gets or sets the Unit size of the Servicing period
        /// </summary>
        public decimal UnitSize
        {
            get { return _unitSize; }
            set { Set(ref _unitSize, value); }
        }

        /// <summary>
        /// Gets or sets the ScheduledDate [Without time] of the Servicing period.
        /// Changes also raise notifications for ScheduledDate and IsScheduled.
        /// </summary>
        public DateTime? ActualScheduledDate
        {
            get { return _scheduledDate; }
            set
            {
                // Dependent notifications are raised only when the value really changed.
                // ScheduledDate and IsScheduled are both derived from this field.
                if (Set(ref _scheduledDate, value))
                {
                    OnPropertyChanged("ScheduledDate");
                    OnPropertyChanged("IsScheduled");
                }
            }
        }

        /// <summary>
        /// Gets or sets the date when the period is scheduled
        /// </summary>
        public DateTime ScheduledDate
        {
            // An unscheduled period reads as DateTime.MinValue here. Use IsScheduled or
            // ActualScheduledDate to tell it apart from a real date.
            get { return _scheduledDate ?? default(DateTime); }
            // Assigning through here always schedules the period, even with default(DateTime).
            // Only ActualScheduledDate can set it back to null.
            set { ActualScheduledDate = value; }
        }        
        
        /// <summary>
        /// Gets if the period is already scheduled
        /// </summary>
        public bool IsScheduled
        {
            get { return _scheduledDate != null; }
        }

        /// <summary>
        /// Gets or sets the scheduled priority of the Servicing period
        /// </summary>
        public int ScheduledPriority
        {
            get
            {
                return _scheduledPriority;
            }
            set
            {
                Set(ref _scheduledPriority, value);
            }
        }

        /// <summary>
        /// Gets or sets if the Servicing period is completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
            set
            {
                Set(ref _isCompleted, value);
            }
        }

        /// <summary>
        /// Gets or sets the id for period type application selection list item
        /// </summary>
        public Guid PeriodTypeId
        {
            get
            {
                return _periodTypeId;
            }
            set
            {
                Set(ref _periodTypeId, value);
            }
        }

        /// <summary>
        /// Gets or sets period type selection
        /// </summary>
        public ApplicationSelectionListItem PeriodType
        {
            get
            {
                return _periodType;
            }
            set
            {
                // The id is kept in step with the object, and null maps to Guid.Empty. Setting
                // PeriodTypeId directly does not update PeriodType.
                if (Set(ref _periodType, value))
                {
                    PeriodTypeId = value == null ? Guid.Empty : value.Id;
                }
            }
        }

        /// <summary>
        /// Gets the SchedulingAttributesInfo list for the particular entity
        /// </summary>
        public IList<SchedulingAttributesInfo> AttributesInfoList
        {
            get
            {
                return _attributesInfoList;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Adds an Attribute Info or Updates the Info  
        /// </summary>
        /// <param name="attributesInfo">AttributesInfo</param>
        public void AddOrUpdateAttributeInfo(SchedulingAttributesInfo attributesInfo)
        {
            // IndexOf uses the attribute's Equals. SchedulingAttributesInfo shows no override, so
            // only the same instance is found and replaced; an equal-looking new instance is
            // appended.
            int currentIndex = _attributesInfoList.IndexOf(attributesInfo);

            if (currentIndex >= 0)
            {
                _attributesInfoList[currentIndex] = attributesInfo;
            }
            else
            {
                _attributesInfoList.Add(attributesInfo);
            }

            // Notification is raised even when the same instance is stored again, so views always
            // refresh.
            OnPropertyChanged("AttributesInfoList");
        }

        #endregion // Methods
    }
}
