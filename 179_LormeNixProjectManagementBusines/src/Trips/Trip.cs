/*
 * Trip entity for scheduling: a dated, prioritized entry on a calendar for one facility, with a
 * driver, a truck, an optional trailer, the scheduled entities assigned to it and per-trip
 * scheduling attributes. Vehicles are held both as objects and as database ids; assigning a new
 * Truck or Trailer updates the matching id, but setting an id alone leaves the object as it was.
 * Most setters go through Set so change tracking sees them, while the scheduling level is fixed at
 * construction.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessEntities.Trips
{
    public class Trip : CacheableEntity, IScheduledItem, ICalendarDraggable, IScheduledCalendarEntry
    {
        /// <summary>
        /// Readonly, so only the full constructors set it; the other constructors leave the default
        /// value.
        /// </summary>
        private readonly BusinessObjectType _schedulingLevel;
        private DateTime _scheduledDate;
        private int _scheduledPriority;
        private string _referenceNumber;
        private Guid _calendarId;
        private Guid _driverPersonnelId;
        private readonly EntityCollection<ScheduledEntity> _assignedScheduledEntities = new EntityCollection<ScheduledEntity>();
        private Guid _facilitiesId;
        /// <summary>
        /// Each vehicle field is tagged with the name of the database id field that goes with it.
        /// </summary>
        [Associate("_truckDatabaseId")] private Truck _truck;
        [Associate("_trailerDatabaseId")] private Trailer _trailer;
        private Employee _driver;
        private long _truckDatabaseId;
        private long? _trailerDatabaseId = null;
        private bool _isCompleted;
        private float? _maxAlternateHeight;
        private float? _totalItemWeight;
        private decimal? _totalContractPrice;

        IList<SchedulingAttributesInfo> _attributesInfoList = new List<SchedulingAttributesInfo>();

        /// <summary>
        /// Creates a trip for a facility using the base parameterless constructor; no truck id is
        /// set, so TruckDatabaseId is 0.
        /// </summary>
        public Trip(Guid facilitiesId)
        {
            _facilitiesId = facilitiesId;
        }

        public Trip(Guid id, long? databaseId)
            : base(id)
        {
            DatabaseId = databaseId;
        }

        /// <summary>
        /// personellId becomes the driver id and deliveryDate the scheduled date; the Driver, Truck
        /// and Trailer objects stay null.
        /// </summary>
        public Trip(Guid id, long? databaseId, Guid facilitiesId, Guid personellId, DateTime deliveryDate, string referenceNumber, int scheduledPriority, Guid calendarId, BusinessObjectType schedulingLevel, bool isCompleted)
            : this(id, databaseId)
        {
            _facilitiesId = facilitiesId;
            _driverPersonnelId = personellId;
            _scheduledDate = deliveryDate;
            _referenceNumber = referenceNumber;
            _scheduledPriority = scheduledPriority;
            _calendarId = calendarId;
            _schedulingLevel = schedulingLevel;
            _isCompleted = isCompleted;
        }

        /// <summary>
        /// Adds the timestamp and vehicle ids; the trailer id and the optional totals default to
        /// null. Only ids are set, so Truck and Trailer stay null until assigned.
        /// </summary>
        public Trip(Guid id, long? databaseId, Guid facilitiesId, Guid personellId, DateTime deliveryDate, string referenceNumber, int scheduledPriority, Guid calendarId, BusinessObjectType schedulingLevel, SqlBinary timeStamp,
            long truckDatabaseId, bool isCompleted, long? trailerDatabaseId = null, float? maxAlternateHeight = null,
            decimal? totalContractPrice = null, float? totalItemWeight = null)
            : this(id, databaseId, facilitiesId, personellId, deliveryDate, referenceNumber, scheduledPriority, calendarId, schedulingLevel, isCompleted)
        {
            TimeStamp = timeStamp;
            _truckDatabaseId = truckDatabaseId;
            _trailerDatabaseId = trailerDatabaseId;
            _maxAlternateHeight = maxAlternateHeight;
            _totalContractPrice = totalContractPrice;
            _totalItemWeight = totalItemWeight;
        }

        public string ReferenceNumber
        {
            get { return _referenceNumber; }
            set
            {
                Set(ref _referenceNumber, value);
            }
        }

        public Truck Truck
        {
            get { return _truck; }
            set
            {
                // A null truck is ignored, so a trip cannot lose its truck this way. On a change
                // the database id is copied, and a truck whose DatabaseId is null makes .Value
                // throw InvalidOperationException.
                if (value != null && Set(ref _truck, value))
                {
                    TruckDatabaseId = _truck.DatabaseId.Value;
                }
            }
        }

        public Trailer Trailer
        {
            get { return _trailer; }
            set
            {
                // Unlike Truck, null is accepted and sets TrailerDatabaseId to null, which unlinks
                // the trailer.
                if (Set(ref _trailer, value))
                {
                    TrailerDatabaseId = _trailer?.DatabaseId;
                }
            }
        }

        public long TruckDatabaseId
        {
            get { return _truckDatabaseId; }
            set
            {
                Set(ref _truckDatabaseId, value);
            }
        }

        public long? TrailerDatabaseId
        {
            get { return _trailerDatabaseId; }
            set
            {
                Set(ref _trailerDatabaseId, value);
            }
        }

        public Guid CalendarId
        {
            get { return _calendarId; }
            set
            {
                Set(ref _calendarId, value);
            }
        }

        /// <summary>
        /// Driver and DriverPersonnelId are kept separately; setting one does not update the other.
        /// </summary>
        public Employee Driver
        {
            get { return _driver; }
            set
            {
                Set(ref _driver, value);
            }
        }

        public Guid DriverPersonnelId
        {
            get { return _driverPersonnelId; }
            set
            {
                Set(ref _driverPersonnelId, value);
            }
        }

        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
            set
            {
                Set(ref _facilitiesId, value);
            }
        }

        public BusinessObjectType SchedulingLevel
        {
            get { return _schedulingLevel; }
        }

        public DateTime ScheduledDate
        {
            get { return _scheduledDate; }
            set
            {
                Set(ref _scheduledDate, value);
            }
        }

        public int ScheduledPriority
        {
            get { return _scheduledPriority; }
            set
            {
                Set(ref _scheduledPriority, value);
            }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                Set(ref _isCompleted, value);
            }
        }

        public float? TotalItemWeight
        {
            get { return _totalItemWeight; }
            set
            {
                Set(ref _totalItemWeight, value);
            }
        }

        public float? MaxAlternateHeight
        {
            get { return _maxAlternateHeight; }
            set
            {
                Set(ref _maxAlternateHeight, value);
            }
        }

        public decimal? TotalContractPrice
        {
            get { return _totalContractPrice; }
            set
            {
                Set(ref _totalContractPrice, value);
            }
        }

        /// <summary>
        /// Only the reference is readonly; items are added and removed through the collection
        /// itself.
        /// </summary>
        public EntityCollection<ScheduledEntity> AssignedScheduledEntities
        {
            get { return _assignedScheduledEntities; }
        }

        /// <summary>
        /// Not actually used but exists to satisfy IScheduledItem interface
        /// </summary>
        public Guid WorkStationsID
        {
            get { return Guid.Empty; }
            set { }
        }

        /// <summary>
        /// Not actually used but exists to satisfy IScheduledItem interface
        /// </summary>
        public decimal UnitSize
        {
            get { return 0.1M; }
            set { }
        }

        /// <summary>
        /// Returns the live list; changes made through it raise no property notification, unlike
        /// AddOrUpdateAttributeInfo.
        /// </summary>
        public IList<SchedulingAttributesInfo> AttributesInfoList
        {
            get { return _attributesInfoList; }
        }

        /// <summary>
        /// IndexOf finds an existing entry by SchedulingAttributesInfo's equality, so an equal
        /// entry is replaced in place and any other is appended; the notification is raised in both
        /// cases.
        /// </summary>
        public void AddOrUpdateAttributeInfo(SchedulingAttributesInfo attributesInfo)
        {
            int index = _attributesInfoList.IndexOf(attributesInfo);

            if (index >= 0)
            {
                _attributesInfoList[index] = attributesInfo;
            }
            else
            {
                _attributesInfoList.Add(attributesInfo);
            }

            OnPropertyChanged("AttributesInfoList");
        }
    }
}
