/*
 * Links a calendar, by id, to a tracking point definition and records the trigger type for that
 * link. The tracking point is held both as an id and as an associated object. The id setters
 * return early on unchanged values before notifying.
 */
namespace LormeNix.Administration.BusinessEntities.Scheduling
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Infrastructure.Entity;
    using System;
    using System.Data.SqlTypes;

    [Serializable]
    public class CalendarTrackingPoint : BaseEntity
    {
        #region Fields
        private Guid _configureTrackingPointId;
        /// <summary>
        /// The attribute names _configureTrackingPointId as the field holding this object's id.
        /// </summary>
        [Associate("_configureTrackingPointId")]
        private TrackingPointDefinition _configureTrackingPoint;
        private Guid _configureCalendarId;
        private CalendarTriggerType _triggerType;
        #endregion

        #region Public Properties
        /// <summary>
        /// Changing the trigger type writes the field directly and raises no notification.
        /// </summary>
        public CalendarTriggerType TriggerType { get { return _triggerType; } set { _triggerType = value; } }

        public Guid ConfigureTrackingPointId
        {
            get { return _configureTrackingPointId; }
            set
            {
                // Guid.Equals compares values, so assigning the same id again returns early
                // without notifying.
                if (_configureTrackingPointId.Equals(value)) return;
                _configureTrackingPointId = value;
                OnPropertyChanged("ConfigureTrackingPointId");
            }
        }

        public TrackingPointDefinition ConfigureTrackingPoint
        {
            get { return _configureTrackingPoint; }
            set
            {
                if (_configureTrackingPoint == value) return;
                _configureTrackingPoint = value;
                // A non-null value copies its Id into the field directly, so only
                // ConfigureTrackingPoint is announced and ConfigureTrackingPointId is not.
                // Assigning null keeps the previous id.
                if (value != null)
                    _configureTrackingPointId = value.Id;

                OnPropertyChanged("ConfigureTrackingPoint");
            }
        }

        public Guid ConfigureCalendarId
        {
            get { return _configureCalendarId; }
            set
            {
                if (_configureCalendarId.Equals(value)) return;
                _configureCalendarId = value;
                OnPropertyChanged("ConfigureCalendarId");
            }
        }


        #endregion


        #region Constructors

        /// <summary>
        /// Default "Empty" constructor.
        /// </summary>
        public CalendarTrackingPoint()
        {
        }

        /// <summary>
        /// Loose typed constructor.
        /// </summary>
        /// <remarks>
        /// This should only be used by the DataContext when rehydrating objects
        /// from the database
        /// </remarks>
        /// <param name="id">Primary Key value</param>
        public CalendarTrackingPoint(Guid id)
            : this()
        {
            // Sets the base _id field directly.
            _id = id;
        }

        /// <summary>
        /// Creates a new instance containing all the information.
        /// For use when rehydrating a persistent object.  Also ideal for test harness.
        /// </summary>
        public CalendarTrackingPoint(
            Guid id,
            Guid configureTrackingPointId,
            Guid configureCalendarId,
            CalendarTriggerType triggerType,
            SqlBinary timeStamp
            )
            : this(id)
        {
            // Rehydration sets only the ids, so ConfigureTrackingPoint stays null until it is
            // assigned. Fields are written directly, so no notifications fire.
            _configureCalendarId = configureCalendarId;
            _configureTrackingPointId = configureTrackingPointId;
            _triggerType = triggerType;
            TimeStamp = timeStamp;
        }

        #endregion

    }

}
