/*
 * Describes a scheduling calendar: its name, scheduling level and item, work order template,
 * conditional formatting text, edit flag and optional facility type. It also owns two child
 * collections, one of tracking-point triggers and one of per-facility calendar settings. Most
 * setters go through the base Set or SetString helpers, while the constructors write fields
 * directly when rehydrating. ShallowLoaded exposes a flag for the IShallowLoadable contract.
 */
namespace LormeNix.Administration.BusinessEntities.Scheduling
{
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Infrastructure.Entity;
    using System;
    using System.Data.SqlTypes;

    [Serializable]
    public class Calendar : CacheableEntity, IShallowLoadable
    {
        #region Fields
        private string _calendarName;
        /// <summary>
        /// Both collections are created here and exposed without setters, so every instance starts
        /// with empty ones and callers change their contents rather than replace them. None of the
        /// constructors fills them.
        /// </summary>
        private EntityCollection<CalendarTrackingPoint> _triggerCollection = new EntityCollection<CalendarTrackingPoint>();
        private EntityCollection<FacilityCalendar> _facilityCalendarsCollection = new EntityCollection<FacilityCalendar>();
        private FacilityTypes? _facilityType;
        private BusinessObjectType _schedulingLevel;
        private SchedulingItem _schedulingItem;
        private string _workOrderTemplate;
        /// <summary>
        /// Stays false until a caller sets ShallowLoaded; nothing in this class sets it.
        /// </summary>
        private bool _shallowLoaded = false;
        private bool _canEdit;
        private string _conditionalFormatting;
        #endregion  //Fields

        #region Public Properties

        public string CalendarName
        {
            get { return _calendarName; }
            set { SetString(ref _calendarName, value, true, "CalendarName"); }
        }

        /// <summary>
        /// Gets or sets CanEdit
        /// </summary>
        public bool CanEdit
        {
            get { return _canEdit; }
            set { Set(ref _canEdit, value, "CanEdit"); }
        }

        /// <summary>
        /// Nullable, so a calendar can carry no facility type; the full constructor stores whatever
        /// it is given, null included.
        /// </summary>
        public FacilityTypes? FacilityType
        {
            get { return _facilityType; }
            set { Set(ref _facilityType, value, "FacilityType"); }
        }

        public BusinessObjectType SchedulingLevel
        {
            get { return _schedulingLevel; }
            set { Set(ref _schedulingLevel, value, "SchedulingLevel"); }
        }

        public SchedulingItem SchedulingItem
        {
            get { return _schedulingItem; }
            set { Set(ref _schedulingItem, value, "SchedulingItem"); }
        }

        public EntityCollection<CalendarTrackingPoint> TriggerCollection
        {
            get { return _triggerCollection; }
        }

        public EntityCollection<FacilityCalendar> FacilityCalendarsCollection
        {
            get { return _facilityCalendarsCollection; }
        }

        public string WorkOrderTemplate
        {
            get { return _workOrderTemplate; }
            set { SetString(ref _workOrderTemplate, value, true, "WorkOrderTemplate"); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default "Empty" constructor
        /// </summary>
        public Calendar()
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
        public Calendar(Guid id) : this()
        {
            // Writes the base entity's _id field directly instead of passing the id to a base
            // constructor.
            _id = id;
        }

        /// <summary>
        /// Creates a new instance containing all the information.
        /// For use when rehydrating a persistent object.  Also ideal for test harness.
        /// </summary>
        public Calendar(
            Guid id,
            string name,
            SchedulingItem schedulingItem,
            BusinessObjectType schedulingLevel,
            string workOrderTemplate,
            string conditionalFormatting,
            bool canEdit,
            FacilityTypes? facilityType,
            SqlBinary timeStamp)
            : this(id)
        {
            // Fields are assigned without setters, so rehydration raises no change notifications;
            // TimeStamp is the only value set through a property.
            _calendarName = name;
            _schedulingItem = schedulingItem;
            _schedulingLevel = schedulingLevel;
            _workOrderTemplate = workOrderTemplate;
            _conditionalFormatting = conditionalFormatting;
            _canEdit = canEdit; ;
            _facilityType = facilityType;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Unlike the other properties, ShallowLoaded and ConditionalFormatting write their fields
        /// without any change notification.
        /// </summary>
        public bool ShallowLoaded
        {
            get { return _shallowLoaded; }
            set { _shallowLoaded = value; }
        }

        public string ConditionalFormatting
        {
            get { return _conditionalFormatting; }
            set { _conditionalFormatting = value; }
        }
        #endregion
    }
}
