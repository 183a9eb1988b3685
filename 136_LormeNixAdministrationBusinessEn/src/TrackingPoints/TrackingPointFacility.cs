/*
 * Holds the settings of one tracking point definition at one facility. These are an active flag,
 * an optional day offset, an optional production tracking link, custom tracking options, a
 * work-day schedule, an optional scheduled date, and initial values for selection-list or text
 * entry. Most setters go through the base class's Set helper. ProductionTrackingPointId compares
 * and raises OnPropertyChanged itself so that it can store Guid.Empty as null. The
 * TrackingPointDefinition setter copies the definition's Id into TrackingPointDefinitionId
 * whenever Set reports a change, which keeps the object and its key in step. The full constructor
 * loads every field directly, including the SqlBinary timestamp, without going through any setter.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

using System;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// Summary description for TrackingPointFacility.
    /// </summary>
    [Serializable]
    [ReferencesEntityCache(typeof(Facility))]
    public class TrackingPointFacility: BaseEntity, IParentId
    {
        private Guid _trackingPointDefinitionId;
        /// <summary>
        /// The Associate attribute pairs this object reference with the _trackingPointDefinitionId
        /// field named in its first argument.
        /// </summary>
        [Associate("_trackingPointDefinitionId", true)]
        private TrackingPointDefinition _trackingPointDefinition;
        private Guid _facilityId;
        private bool _isActive;
        private int? _offsetDays;
        /// <summary>
        /// Null means no production tracking point is linked; the property setter never stores
        /// Guid.Empty here.
        /// </summary>
        private Guid? _productionTrackingPointId;
        private ProductionCustomTrackingOptions _productionCustomTrackingOptions;
        private Guid _workDayScheduleId;
        private Guid? _scheduledDateId;
        private Guid? _selectionListInitialValueId;
        private String _textEntryInitialValue;

        /// <summary>
        /// default ctor for serialization
        /// </summary>
        public TrackingPointFacility()
        {
        }

        #region public properties

        public Guid? SelectionListInitialValueId
        {
            get
            {
                return _selectionListInitialValueId;
            }
            set
            {
                Set(ref _selectionListInitialValueId, value);
            }
        }

        public String TextEntryInitialValue
        {
            get
            {
                return _textEntryInitialValue;
            }
            set
            {
                Set(ref _textEntryInitialValue, value);
            }
        }


        public Guid TrackingPointDefinitionId
        {
            get
            {
                return _trackingPointDefinitionId;
            }
            set
            {
                Set(ref _trackingPointDefinitionId, value);
            }
        }

        public TrackingPointDefinition TrackingPointDefinition
        {
            get
            {
                return _trackingPointDefinition;
            }
            set
            {
                // The id is copied only when Set returns true, so assigning the same definition
                // again leaves TrackingPointDefinitionId as it is.
                if (Set(ref _trackingPointDefinition, value))
                    TrackingPointDefinitionId = value.Id;
            }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
            set
            {
                Set(ref _facilityId, value);
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                Set(ref _isActive, value);
            }
        }

        public int? OffsetDays
        {
            get
            {
                return _offsetDays;
            }
            set
            {
                Set(ref _offsetDays, value);
            }
        }

        // used for generic parent id and child id.
        public Guid ParentId
        {
            // The facility acts as the parent for IParentId consumers, so this value follows every
            // change to FacilityId.
            get { return _facilityId;}
        }

        public Guid? ProductionTrackingPointId
        {
            get
            {
                return _productionTrackingPointId;
            }
            set
            {
                // This setter skips Set so that it can normalise the value before storing it.
                if (_productionTrackingPointId != value)
                {
                    // Guid.Empty is treated as no link: assigning Guid.Empty stores null, while
                    // any other Guid is stored as given.
                    _productionTrackingPointId = value == Guid.Empty ? null : value;
                    OnPropertyChanged("ProductionTrackingPointId");
                }
            }
        }

        public ProductionCustomTrackingOptions ProductionCustomTrackingOptions
        {
            get
            {
                return _productionCustomTrackingOptions;
            }
            set
            {
                Set(ref _productionCustomTrackingOptions, value);
            }
        }

        public Guid WorkDayScheduleId
        {
            get { return _workDayScheduleId; }
            set
            {
                Set(ref _workDayScheduleId, value);
            }
        }

        public Guid? ScheduledDateId
        {
            get
            {
                return _scheduledDateId;
            }
            set
            {
                Set(ref _scheduledDateId, value);
            }
        }

        #endregion
        /// <param name="id"></param>
        /// <param name="trackingPointDefinitionId"></param>
        /// <param name="facilityId"></param>
        /// <param name="isActive"></param>
        /// <param name="productionTrackingPointId"></param>
        /// <param name="workDayScheduleId"></param>
        /// <param name="offsetDays"></param>
        /// <param name="timeStamp"></param>
        /// <param name="productionCustomTrackingOptions"></param>
        /// <param name="textEntryInitialValue"></param>
        /// <param name="selectionListInitialValueId"></param>
        /// <param name="scheduledDateId"></param>
        public TrackingPointFacility(Guid id, Guid trackingPointDefinitionId, Guid facilityId,
            bool isActive, Guid? productionTrackingPointId, SqlBinary timeStamp, ProductionCustomTrackingOptions productionCustomTrackingOptions,
            Guid workDayScheduleId, int? offsetDays, Guid? selectionListInitialValueId, String textEntryInitialValue, Guid? scheduledDateId)
            : base(id)
        {
            // After this constructor only the definition id is filled in; the
            // _trackingPointDefinition reference stays null until the property is assigned.
            _trackingPointDefinitionId = trackingPointDefinitionId;
            _facilityId = facilityId;
            _isActive = isActive;
            // Stored as passed, so unlike the property setter a Guid.Empty argument stays
            // Guid.Empty here rather than becoming null.
            _productionTrackingPointId = productionTrackingPointId;
            // TimeStamp is a base-class member, so it is assigned through its property rather than
            // a field of this class.
            TimeStamp = timeStamp;
            _productionCustomTrackingOptions = productionCustomTrackingOptions;
            _workDayScheduleId =  workDayScheduleId;
            _offsetDays = offsetDays;
            _selectionListInitialValueId = selectionListInitialValueId;
            _textEntryInitialValue = textEntryInitialValue;
            _scheduledDateId = scheduledDateId;
        }
    }
}
