/*
 * Holds one placement of an owner's work on a calendar: the date, the calendar unit and
 * workstation it sits in, its priority within that unit, completion and split flags, unit sizes,
 * and an optional trip id and order. The constructors form one chain: every other constructor ends
 * in the shortest one, which sets the owner, calendar and trip fields, and the longest adds only
 * the database id after the rest. Most setters go through the inherited Set helper, but IsSplit,
 * OwnerDbId, OwnerType and BackgroundColorValue assign their fields directly. The attribute list
 * has no setter, so after editing its items callers use RaiseAttributesInfoListChanged to signal
 * the change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    [Serializable]
    public class ScheduledEntity : CacheableEntity, IScheduleItemInfo, IScheduledItem, IConditionalFormattedEntity, IScheduledCalendarEntry, ICalendarDraggable, IScheduleCalendarEntry
    {
        #region Fields:

        /// <summary>
        /// A const, so the value 1 is built into any code that reads it rather than looked up at
        /// run time.
        /// </summary>
        [NonSerialized]
        public const byte LowestTripOrderNumber = 1;

        /// <summary>
        /// Empty by default. Only the constructor that takes an attribute list replaces it, so
        /// after any other constructor Properties returns an empty list.
        /// </summary>
        private IList<SchedulingAttributesInfo> _attributesInfoList = new List<SchedulingAttributesInfo>();
        private DateTime _scheduledDate;
        private bool _isCompleted;
        /// <summary>
        /// No constructor sets this, so it starts false and changes only through IsSplit.
        /// </summary>
        private bool _isSplit;
        private bool _isAnchorSplit;
        private int _scheduledPriority;
        private long _calendarUnitsDbID;
        private Guid _workStationsID;
        private Guid _calendarUnitsID;
        private Guid _calendarID;
        private decimal _unitSize;
        /// <summary>
        /// No constructor sets this either, so it stays 0 until UnitSizeTotal is assigned.
        /// </summary>
        private decimal _unitSizeTotal;
        private Guid _ownerID;
        private Guid? _facilitiesID;
        private long _ownerDbId;
        private BusinessObjectType _ownerType;
        private SchedulingUnitSizeCalculationType _unitSizeCalculationType;
        private long? _tripsId;
        private byte? _tripsOrder;



        /// <summary>
        /// Left out of serialization, so it is null after deserialization.
        /// </summary>
        [NonSerialized]
        private Object _backgroundColorValue;

        #endregion Fields:

        #region Constructors:
        public ScheduledEntity()
        {

        }

        /// <summary>
        /// Root of the constructor chain. tripsId and tripsOrder default to null when omitted.
        /// </summary>
        public ScheduledEntity(Guid id, Guid ownerID, Guid calendarID, long ownerDbId, BusinessObjectType ownerType, long? tripsId = null, byte? tripsOrder = null)
            : base(id)
        {
            _ownerID = ownerID;
            _calendarID = calendarID;
            _ownerDbId = ownerDbId;
            _ownerType = ownerType;
            _tripsId = tripsId;
            _tripsOrder = tripsOrder;
        }

        public ScheduledEntity(Guid id, Guid ownerID, Guid calendarID, IList<SchedulingAttributesInfo> attributesInfoList, long ownerDbId, BusinessObjectType ownerType, Guid facilityId, long? tripsId = null, byte? tripsOrder = null)
            : this(id, ownerID, calendarID, ownerDbId, ownerType, tripsId, tripsOrder)
        {
            // A plain Guid widened into the nullable field, so this constructor always gives
            // FacilitiesID a value, which can be Guid.Empty.
            _facilitiesID = facilityId;
            // Stores the caller's list reference, not a copy.
            _attributesInfoList = attributesInfoList;
        }
       
        public ScheduledEntity(Guid id,
                               Guid calendarUnitsID,
                               Guid calendarID,
                               Guid ownerID,
                               bool isCompleted,
                               DateTime scheduledDate,
                               int scheduledPriority,
                               decimal unitSize,
                               Guid workStationsID,
                               bool isAnchorSplit,
                               SqlBinary timestamp,
                               Guid? facilitiesID,
                               long calendarUnitsDbId,
                               long ownerDbId,
                               BusinessObjectType ownerType,
                               SchedulingUnitSizeCalculationType unitSizeCalculationType,
                               long? tripsId = null,
                               byte? tripsOrder = null)
            : this(id, ownerID, calendarID, ownerDbId, ownerType, tripsId, tripsOrder)
        {
            // Runs after the root constructor has set the owner, calendar and trip fields. This
            // constructor leaves the attribute list at its empty default.
            _calendarUnitsDbID = calendarUnitsDbId;
            _isCompleted = isCompleted;
            _scheduledDate = scheduledDate;
            _scheduledPriority = scheduledPriority;
            _unitSize = unitSize;
            _workStationsID = workStationsID;
            _isAnchorSplit = isAnchorSplit;
            // Passed through the inherited TimeStamp property, unlike the plain field assignments
            // around it.
            TimeStamp = timestamp;
            _calendarUnitsID = calendarUnitsID;
            _facilitiesID = facilitiesID;
            _unitSizeCalculationType = unitSizeCalculationType;
            
            
        }

        public ScheduledEntity(Guid id,
                               Guid calendarUnitsID,
                               Guid calendarID,
                               Guid ownerID,
                               bool isCompleted,
                               DateTime scheduledDate,
                               int scheduledPriority,
                               decimal unitSize,
                               Guid workStationsID,
                               bool isAnchorSplit,
                               SqlBinary timestamp,
                               Guid? facilitiesID,
                               long calendarUnitsDbId,
                               long databaseId,
                               long ownerDbId,
                               BusinessObjectType ownerType,
                               SchedulingUnitSizeCalculationType unitSizeCalculationType,
                               long? tripsId = null,
                               byte? tripsOrder = null)
            : this(id,
                   calendarUnitsID,
                   calendarID,
                   ownerID,
                   isCompleted,
                   scheduledDate,
                   scheduledPriority,
                   unitSize,
                   workStationsID,
                   isAnchorSplit,
                   timestamp,
                   facilitiesID,
                   calendarUnitsDbId,
                   ownerDbId,
                   ownerType,
                   unitSizeCalculationType,
                   tripsId,
                   tripsOrder)
        {
            // The only difference from the constructor it calls: the database id is set last,
            // after every other field.
            _databaseId = databaseId;
        }


        #endregion Constructors:

        #region Properties:

        /// <summary>
        /// Gets or sets the owner database id
        /// </summary>
        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { _ownerDbId = value; }
        }

        /// <summary>
        /// Gets or sets the Calendar units Id
        /// </summary>
        public Guid CalendarUnitsID
        {
            get { return _calendarUnitsID; }
            set { Set(ref _calendarUnitsID, value); }
        }

        /// <summary>
        /// Gets or sets the sequence priority in the calendar unit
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
        /// Gets or sets the boolean flag for is complete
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
        /// Gets or sets the boolean flag for is split
        /// </summary>
        public bool IsSplit
        {
            get
            {
                return _isSplit;
            }
            set
            {
                // Assigns directly instead of using Set, unlike IsAnchorSplit, IsCompleted and the
                // other scheduling fields.
                _isSplit = value;
            }
        }

        /// <summary>
        /// Gets or sets the boolean to check if this is part of an Anchor split
        /// </summary>
        public bool IsAnchorSplit
        {
            get
            {
                return _isAnchorSplit;
            }
            set
            {
                Set(ref _isAnchorSplit, value);
            }
        }

        /// <summary>
        /// Gets or sets the date when the job is scheduled
        /// </summary>
        public DateTime ScheduledDate
        {
            get { return _scheduledDate; }
            set { Set(ref _scheduledDate, value); }
        }

        /// <summary>
        /// Gets or sets the Id value of the work center
        /// that has the scheduling priority for the job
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
        /// Gets the SchedulingAttributesInfo list for the particular entity
        /// </summary>
        public IList<SchedulingAttributesInfo> AttributesInfoList
        {
            get
            {
                return _attributesInfoList;
            }
        }

        /// <summary>
        /// Gets the owner ID of the work unit
        /// </summary>
        public Guid OwnerID
        {
            get
            {
                return _ownerID;
            }
        }

        /// <summary>
        /// Gets the Calendar ID of the work unit
        /// </summary>
        public Guid CalendarID
        {
            get
            {
                return _calendarID;
            }
        }

        /// <summary>
        /// Gets or sets the Database ID of the Calendar Unit
        /// </summary>
        public long CalendarUnitsDbID
        {
            get { return _calendarUnitsDbID; }
            set { Set(ref _calendarUnitsDbID, value); }
        }

        /// <summary>
        /// Gets or sets the total unit size of the calendar unit
        /// across the multi days
        /// </summary>
        public decimal UnitSizeTotal
        {
            get
            {
                return _unitSizeTotal;
            }
            set
            {
                // Not derived from UnitSize anywhere in this class; it changes only when assigned.
                Set(ref _unitSizeTotal, value);
            }
        }

        public decimal UnitSize
        {
            get { return _unitSize; }
            set { Set(ref _unitSize, value); }
        }
        
        public Guid? FacilitiesID
        {
            get
            {
                return _facilitiesID;
            }
        }

        /// <summary>
        /// Gets or sets the Owner Type of the work unit
        /// </summary>
        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }

        public SchedulingUnitSizeCalculationType UnitSizeCalculationType
        {
            get
            {
               return _unitSizeCalculationType;
            }

            set
            {
                Set(ref _unitSizeCalculationType, value);
            }
        }

        public Guid EntityId
        {
            // Reads the inherited Id property, whereas SchedulableEntity reads the _id field.
            get { return Id; }
        }

        public IList<IConditionalFormattedProperty> Properties
        {
            // Builds a new list of the same items on each call, so changes to the returned list do
            // not reach AttributesInfoList. A null attribute list makes Cast throw.
            get { return AttributesInfoList.Cast<IConditionalFormattedProperty>().ToList(); }
        }

        public object BackgroundColorValue
        {
            get { return _backgroundColorValue; }
            set { _backgroundColorValue = value; }
        }

        public long? TripsId
        {
            get
            {
                return _tripsId;
            }
            set
            {
                // Trip id and order come in through the root constructor and afterwards change
                // only through these setters.
                Set(ref _tripsId, value);
            }
        }

        public byte? TripsOrder
        {
            get
            {
                return _tripsOrder;
            }
            set
            {
                Set(ref _tripsOrder, value);
            }
        }

        /// <summary>
        /// Raise AttributesInfoList Changed notification if we edit something int the collection and have to update UI.
        /// </summary>
        public void RaiseAttributesInfoListChanged()
        {
            // Raises the notification under the AttributesInfoList name by hand, because changing
            // items inside the list never calls a setter.
            OnPropertyChanged("AttributesInfoList");
        }


        #endregion Properties:
    }
}
