/*
 * Holds one schedulable work unit on a calendar: the calendar and owner it belongs to, its unit
 * size and how that size is calculated, an optional facility, and the attribute rows shown for it.
 * The constructors only fill fields. The first takes the attribute list and database id, the
 * second adds a facility on top of the first, and the third takes a unit size and timestamp but
 * leaves the attribute list empty. Conditional formatting reads the attribute rows through
 * Properties and writes a colour into BackgroundColorValue, which is kept out of serialization.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    [Serializable]
    public class SchedulableEntity : CacheableEntity, IScheduleItemInfo, IConditionalFormattedEntity, ICalendarDraggable, ISchedulableCalendarEntry, IScheduleCalendarEntry
    {
        #region Fields:

        /// <summary>
        /// Starts as an empty list, so AttributesInfoList and Properties still work after the
        /// parameterless constructor and the third constructor, neither of which assigns it.
        /// </summary>
        private IList<SchedulingAttributesInfo> _attributesInfoList = new List<SchedulingAttributesInfo>();
        private SchedulingUnitSizeCalculationType _unitSizeCalculationType;
        private Guid _calendarID;
        private decimal _unitSize;
        private Guid _ownerID;
        private Guid? _facilitiesID;
        private long _ownerDbId;
        private BusinessObjectType _ownerType;
        /// <summary>
        /// Left out of serialization, so a deserialized entity comes back with null here and the
        /// colour has to be set again.
        /// </summary>
        [NonSerialized]
        private Object _backgroundColorValue;

        #endregion

        #region Constructors:

        public SchedulableEntity()
        {
        }

        public SchedulableEntity(
            Guid id,
            Guid calendarId,
            Guid ownerId,
            IList<SchedulingAttributesInfo> attributesInfoList,
            long databaseid,
            long ownerDbId,
            BusinessObjectType ownerType,
            SchedulingUnitSizeCalculationType unitSizeCalculationType)
            : base(id)
        {
            _calendarID = calendarId;
            _ownerID = ownerId;
            // Stores the caller's list reference, not a copy, so the caller's later edits show up
            // here. Passing null replaces the empty default.
            _attributesInfoList = attributesInfoList;
            _databaseId = databaseid;
            _ownerDbId = ownerDbId;
            _ownerType = ownerType;
            _unitSizeCalculationType = unitSizeCalculationType;
        }

        public SchedulableEntity(
            Guid id,
            Guid calendarId,
            Guid ownerId,
            IList<SchedulingAttributesInfo> attributesInfoList,
            Guid? facilitiesID,
            long databaseid,
            long ownerDbId,
            BusinessObjectType ownerType,
            SchedulingUnitSizeCalculationType unitSizeCalculationType)
            : this(id, calendarId, ownerId, attributesInfoList, databaseid, ownerDbId, ownerType, unitSizeCalculationType)
        {
            // Runs after the chained constructor, so the facility id is the last field set.
            _facilitiesID = facilitiesID;
        }

        public SchedulableEntity(
            Guid id,
            Guid calendarID,
            Guid ownerID,
            decimal unitSize,
            SchedulingUnitSizeCalculationType unitSizeCalculationType,
            SqlBinary timestamp,
            Guid? facilitiesID,
            long ownerDbId,
            BusinessObjectType ownerType,
            long databaseId)
            : base(id)
        {
            _facilitiesID = facilitiesID;
            _ownerDbId = ownerDbId;
            _ownerType = ownerType;
            _databaseId = databaseId;
            _calendarID = calendarID;
            _ownerID = ownerID;
            _unitSize = unitSize;
            _unitSizeCalculationType = unitSizeCalculationType;
            // Assigned through the inherited TimeStamp property. This is the only constructor that
            // takes a timestamp or a unit size.
            TimeStamp = timestamp;
        }

        #endregion

        #region Properties:

        public SchedulingUnitSizeCalculationType UnitSizeCalculationType
        {
            get
            {
                return _unitSizeCalculationType;
            }

            set
            {
                // Goes through the inherited Set helper, while OwnerDbId and OwnerType below
                // assign their fields directly.
                Set(ref _unitSizeCalculationType, value);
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
        /// Gets or sets the owner database id
        /// </summary>
        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { _ownerDbId = value; }
        }

        /// <summary>
        /// Gets or sets the Owner Type of the work unit
        /// </summary>
        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }

        public Guid EntityId
        {
            get { return _id; }
        }

        public IList<IConditionalFormattedProperty> Properties
        {
            // Builds a new list on each call, so adding to or removing from the result leaves
            // _attributesInfoList unchanged. The cast succeeds because SchedulingAttributesInfo
            // implements IConditionalFormattedProperty, and a null attribute list makes Cast
            // throw.
            get {  return _attributesInfoList.Cast<IConditionalFormattedProperty>().ToList(); }
        }

        public object BackgroundColorValue
        {
            get { return _backgroundColorValue; }
            set { _backgroundColorValue = value; }
        }

        #endregion
    }
}
