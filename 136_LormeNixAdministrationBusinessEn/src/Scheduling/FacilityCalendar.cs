/*
 * Holds how one facility uses one calendar: the ids of both, the scheduling unit, workstation
 * options, formula settings, per-view attribute counts, a work day schedule, auto-schedule
 * settings and several child collections. FacilityCalendarMapping pairs a calendar-type selection
 * list id with a group-type one under the owning facility calendar's id. Most setters go through
 * the base Set helper, while the constructors write fields directly. The copy constructor gives
 * the copy a new id and rebuilds mappings, auto-assignment conditions and auto-schedule settings
 * against it. Clone starts from the base clone and replaces the two observable collections with
 * element-wise clones.
 */
namespace LormeNix.Administration.BusinessEntities.Scheduling
{
    using LormeNix.Administration.BusinessEntities.WorkStations;
    using LormeNix.Administration.BusinessEntities.Attributes;
    using LormeNix.Administration.BusinessEntities.SelectionLists;
    using LormeNix.Infrastructure.Entity;
    using System;
    using System.Collections.ObjectModel;
    using System.Data.SqlTypes;
    using System.Linq;

    [Serializable]
    public class FacilityCalendar : CacheableEntity
    {
        #region Fields
        private bool _allowOverride;
        private Guid _calendarId;
        private bool _isActive;
        private SchedulingUnitType _schedulingUnitType;
        private Guid _facilitiesId;
        private bool _useWorkStations;
        private bool _showUnassignedWorkstations;
        /// <summary>
        /// Null means no formula is set; the explicit initialiser matches the default for a
        /// nullable Guid anyway.
        /// </summary>
        private Guid? _formulaId = null;
        private int _defaultFormulaValue;
        /// <summary>
        /// Backing field of ConstantValue.
        /// </summary>
        private int _contantValue;
        private bool _isSyncWSWithPG;
        /// <summary>
        /// The three view counts are bytes, so each ranges from 0 to 255.
        /// </summary>
        private byte _weekViewAttributeCount;
        private byte _twoWeekViewAttributeCount;
        private byte _monthViewAttributeCount;
        private bool _autoAssignWorkstations;
        private Guid _workDayScheduleId;
        private bool _hideEmptyWeekendDays;
        /// <summary>
        /// Readonly, yet both the full constructor and the copy constructor replace it; a readonly
        /// field may be assigned in a constructor, which runs after this initialiser. The default
        /// and id-only constructors keep the instance created here.
        /// </summary>
        private readonly AutoScheduleSettings _autoScheduleSettings = new AutoScheduleSettings();
        private Guid? _productionCalendarMappingListId;        

        /// <summary>
        /// The attribute's arguments give BusinessMgmt, ConfigureCalendarWorkStations,
        /// FacilityConfigureCalendarsId and WorkStationsId, with Sort as OrderFieldName. No
        /// constructor here fills this collection or the capacities one, so an instance made by the
        /// copy constructor starts with both empty.
        /// </summary>
        [AssociateChildren("BusinessMgmt", "ConfigureCalendarWorkStations", "FacilityConfigureCalendarsId", "WorkStationsId", OrderFieldName = "Sort")]
        private EntityCollection<WorkStation> _workStationCollection = new EntityCollection<WorkStation>();
        /// <summary>
        /// Readonly and never reassigned, so one capacities collection lasts for the life of the
        /// instance; Clone does not replace it.
        /// </summary>
        private readonly EntityCollection<WorkStationCapacity> _workStationCapacities = new EntityCollection<WorkStationCapacity>();

        /// <summary>
        /// Not readonly, because Clone assigns fresh collections to these two fields on the cloned
        /// instance.
        /// </summary>
        private ObservableCollection<FacilityCalendarMapping> _productionCalendarMappings = new ObservableCollection<FacilityCalendarMapping>();
        private ObservableCollection<WorkStationAutoAssignmentCondition> _autoAssignmentConditions = new ObservableCollection<WorkStationAutoAssignmentCondition>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Read-only property; only a constructor puts a different settings instance in place.
        /// </summary>
        public AutoScheduleSettings AutoScheduleSettings => _autoScheduleSettings;
        /// <summary>
        /// Gets or sets IsSyncWsWithPg
        /// </summary>
        public bool IsSyncWSWithPG
        {
            get { return _isSyncWSWithPG; }
            set { Set(ref _isSyncWSWithPG, value, "IsSyncWSWithPG"); }
        }

        /// <summary>
        /// Gets or sets WeekViewAttributeCount
        /// </summary>
        public byte WeekViewAttributeCount
        {
            get { return _weekViewAttributeCount; }
            set { Set(ref _weekViewAttributeCount, value, "WeekViewAttributeCount"); }
        }

        /// <summary>
        /// Gets or sets TwoWeekViewAttributeCount
        /// </summary>
        public byte TwoWeekViewAttributeCount
        {
            get { return _twoWeekViewAttributeCount; }
            set { Set(ref _twoWeekViewAttributeCount, value, "TwoWeekViewAttributeCount"); }
        }

        /// <summary>
        /// Gets or sets MonthViewAttributeCount
        /// </summary>
        public byte MonthViewAttributeCount
        {
            get { return _monthViewAttributeCount; }
            set { Set(ref _monthViewAttributeCount, value, "MonthViewAttributeCount"); }
        }

        /// <summary>
        /// Gets WorkStationCapacities collection
        /// </summary>
        public EntityCollection<WorkStationCapacity> WorkStationCapacities
        {
            get { return _workStationCapacities; }
        }

        /// <summary>
        /// Unlike most properties here, setting CalendarId raises no change notification.
        /// </summary>
        public Guid CalendarId
        {
            get { return _calendarId; }
            set { _calendarId = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { Set(ref _isActive, value, "IsActive"); }
        }

        public bool AllowOverride
        {
            get { return _allowOverride; }
            set { Set(ref _allowOverride, value, "AllowOverride"); }
        }

        public SchedulingUnitType SchedulingUnitType
        {
            get { return _schedulingUnitType; }
            set { Set(ref _schedulingUnitType, value, "SchedulingUnitType"); }
        }

        public Guid? FormulaId
        {
            get { return _formulaId; }
            set { Set(ref _formulaId, value, "FormulaId"); }
        }

        public Int32 DefaultFormulaValue
        {
            get { return _defaultFormulaValue; }
            set { Set(ref _defaultFormulaValue, value, "DefaultFormulaValue"); }
        }

        public Int32 ConstantValue
        {
            get { return _contantValue; }
            set { Set(ref _contantValue, value, "ConstantValue"); }
        }

        public Guid FacilitiesId
        {
            get { return _facilitiesId; }
            set
            {
                // A same-value assignment returns early. The notification uses the expression
                // overload of OnPropertyChanged instead of a string name.
                if (_facilitiesId.Equals(value)) return;
                _facilitiesId = value;
                OnPropertyChanged(() => FacilitiesId);
            }
        }


        public bool UseWorkStations
        {
            get { return _useWorkStations; }
            set { Set(ref _useWorkStations, value, "UseWorkStations"); }
        }

        public bool ShowUnassignedWorkstations
        {
            get { return _showUnassignedWorkstations; }
            set { Set(ref _showUnassignedWorkstations, value, "ShowUnassignedWorkstations"); }
        }

        public bool AutoAssignWorkstations
        {
            get { return _autoAssignWorkstations; }
            set { Set(ref _autoAssignWorkstations, value, "AutoAssignWorkstations"); }
        }

        public EntityCollection<WorkStation> WorkStationCollection
        {
            get
            {
                return _workStationCollection;
            }
        }

        /// <summary>
        /// Nullable selection list id, null when none is set.
        /// </summary>
        public Guid? ProductionCalendarMappingListId
        {
            get { return _productionCalendarMappingListId; }
            set { Set(ref _productionCalendarMappingListId, value, "ProductionCalendarMappingListId"); }
        }
               
        /// <summary>
        /// Non-nullable, so the calendar always carries a work day schedule id, which is Guid.Empty
        /// if it was never set.
        /// </summary>
        public Guid WorkDayScheduleId
        {
            get { return _workDayScheduleId; }
            set { Set(ref _workDayScheduleId, value, "WorkDayScheduleId"); }
        }

        public bool HideEmptyWeekendDays
        {
            get { return _hideEmptyWeekendDays; }
            set { Set(ref _hideEmptyWeekendDays, value, "HideEmptyWeekendDays"); }
        }
        /// <summary>
        /// Getter only; the copy constructor fills this collection and Clone replaces it on the
        /// cloned instance.
        /// </summary>
        public ObservableCollection<FacilityCalendarMapping> ProductionCalendarMappings
        {
            get { return _productionCalendarMappings; }            
        }


        /// <summary>
        /// Getter only; the copy constructor rebuilds these conditions under the new id and Clone
        /// copies them element by element.
        /// </summary>
        public ObservableCollection<WorkStationAutoAssignmentCondition> AutoAssignmentConditions
        {
            get
            {
                return _autoAssignmentConditions;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default "Empty" constructor
        /// </summary>
        public FacilityCalendar() { }

        /// <summary>
        /// Loose typed constructor
        /// </summary>
        /// <remarks>
        /// This should only be used by the DataContext when rehydrating objects
        /// from the database
        /// </remarks>
        /// <param name="id">Primary Key value</param>
        public FacilityCalendar(Guid id)
            : this()
        {
            _id = id;
        }
        /// <summary>
        /// Constructor containing all the information
        /// For use wwhen rehydrating a persistent object
        /// Also ideal for a test harness
        /// </summary>
        /// <param name="id">Primary Key value</param>
        /// <param name="allowOverride">Allow override field</param>
        /// <param name="calendarId">Calendar Id for this facility</param>
        /// <param name="facilitiesId">Facility Id for this facility</param>
        /// <param name="isActive">If this calendar is active or not</param>
        /// <param name="schedulingUnitType">SchedulingUnitType for this facility</param>
        /// <param name="useWorkStations">If this facility is using workstations</param>
        /// <param name="showUnassignedWorkstations">If this facility is showing unassigned workstations</param>
        /// <param name="timeStamp">Sql BinaryTimeStamp</param>
        /// <param name="formulaId">See FormulaId</param>
        /// <param name="defaultFormulaValue">See DefaultFormulaValue</param>
        /// <param name="constantValue">See ConstantValue</param>
        /// <param name="isSyncWSWithPG">Sync workstation with production group for this facility</param>
        /// <param name="weekViewAttributeCount">Max number of attributes for weekly view</param>
        /// <param name="twoWeekViewAttributeCount">Max number of attributes for bi weekly view</param>
        /// <param name="monthViewAttributeCount">Max number of attributes for monthly view</param>
        /// <param name="isAutoSchedulingEnabled">auto schedule setting</param>
        /// <param name="autoScheduleOffset">auto schedule offset setting</param>
        /// <param name="autoScheduleCutOff">auto schedule cutoff setting</param>
        /// <param name="autoScheduleStartingPoint">auto schedule starting point setting</param>
        /// <param name="autoScheduleCalendarId">auto schedule calendar setting</param>
        /// <param name="useDeliveryRules">auto schedule use delivery rules setting</param>
        /// <param name="productionCalendarMappingListId">Selection list id for mapping production group to calendar types</param>
        /// <param name="autoAssignWorkstation">if this calendar should auto assign work stations</param>
        /// <param name="workDayScheduleId">Id of the work day schedule on the calendar</param>
        /// <param name="hideEmptyWeekendDays">enable or disable showing empty week ends</param>
        public FacilityCalendar(Guid id, bool allowOverride, Guid calendarId, Guid facilitiesId, bool isActive, SchedulingUnitType schedulingUnitType, bool useWorkStations, bool showUnassignedWorkstations, SqlBinary timeStamp,
                                Guid? formulaId, int defaultFormulaValue, int constantValue, bool isSyncWSWithPG, byte weekViewAttributeCount, byte twoWeekViewAttributeCount, byte monthViewAttributeCount, bool isAutoSchedulingEnabled, short autoScheduleOffset,
                                short autoScheduleCutOff, AutoScheduleStartingPoint autoScheduleStartingPoint, Guid? autoScheduleCalendarId, bool useDeliveryRules, bool closeCalendarGap, Guid? productionCalendarMappingListId, bool areConditionsEnabled, string autoScheduleConditions, short autoScheduleConditionsLimit, bool autoAssignWorkstations, Guid workDayScheduleId, bool hideEmptyWeekendDays = false)
            : this(id)
        {
            // Fields are written directly, so no notifications fire, and TimeStamp goes through
            // its property. hideEmptyWeekendDays is optional and defaults to false when a caller
            // leaves it out.
            _id = id;
            _allowOverride = allowOverride;
            _calendarId = calendarId;
            _facilitiesId = facilitiesId;
            _isActive = isActive;
            _schedulingUnitType = schedulingUnitType;
            _useWorkStations = useWorkStations;
            _showUnassignedWorkstations = showUnassignedWorkstations;
            _autoAssignWorkstations = autoAssignWorkstations;
            TimeStamp = timeStamp;
            _formulaId = formulaId;
            _defaultFormulaValue = defaultFormulaValue;
            _contantValue = constantValue;
            _isSyncWSWithPG = isSyncWSWithPG;
            _weekViewAttributeCount = weekViewAttributeCount;
            _monthViewAttributeCount = monthViewAttributeCount;
            _twoWeekViewAttributeCount = twoWeekViewAttributeCount;
            _productionCalendarMappingListId = productionCalendarMappingListId;
            _workDayScheduleId = workDayScheduleId;
            _hideEmptyWeekendDays = hideEmptyWeekendDays;
            // The ten auto-schedule arguments are bundled into a new settings object, replacing
            // the default one from the field initialiser. Their order differs from the parameter
            // list: the starting point comes before the offset, and delivery rules come before the
            // calendar id, so a change on either side must keep this mapping.
            _autoScheduleSettings = new AutoScheduleSettings(isAutoSchedulingEnabled, autoScheduleStartingPoint, autoScheduleOffset,
                                                          autoScheduleCutOff, useDeliveryRules, autoScheduleCalendarId, closeCalendarGap, areConditionsEnabled, autoScheduleConditions, autoScheduleConditionsLimit);
        }

        /// <summary>
        /// The copy constructor
        /// </summary>
        /// <param name="source">The calendar facility to copy</param>
        public FacilityCalendar(FacilityCalendar source) : base(Guid.NewGuid())
        {
            _allowOverride = source.AllowOverride;
            _calendarId = source.CalendarId;
            _facilitiesId = source.FacilitiesId;
            _isActive = source.IsActive;
            _schedulingUnitType = source.SchedulingUnitType;
            _useWorkStations = source.UseWorkStations;
            _showUnassignedWorkstations = source.ShowUnassignedWorkstations;
            _autoAssignWorkstations = source.AutoAssignWorkstations;
            _formulaId = source.FormulaId;
            _defaultFormulaValue = source.DefaultFormulaValue;
            _contantValue = source.ConstantValue;
            _isSyncWSWithPG = source.IsSyncWSWithPG;
            _weekViewAttributeCount = source.WeekViewAttributeCount;
            _twoWeekViewAttributeCount = source.TwoWeekViewAttributeCount;
            _monthViewAttributeCount = source.MonthViewAttributeCount;
            _productionCalendarMappingListId = source.ProductionCalendarMappingListId;
            _workDayScheduleId = source.WorkDayScheduleId;
            _hideEmptyWeekendDays = source.HideEmptyWeekendDays;
            // Each mapping is rebuilt with the new Id as its owner and keeps only its two
            // selection list ids, so the copy's mappings point at the copy rather than the source.
            // For example, a source with two mappings yields two new mappings that carry the
            // source's list ids under the new Id.
            foreach (var mapping in source.ProductionCalendarMappings)
            {
                _productionCalendarMappings.Add(new FacilityCalendarMapping(Id, mapping.CalendarTypeSelectionListId, mapping.GroupTypeSelectionListId));
            }
            // Auto-assignment conditions are rebuilt the same way, keeping each WorkStationId and
            // AutoAssignmentConditions value under the new Id.
            foreach (var pair in source.AutoAssignmentConditions)
            {
                _autoAssignmentConditions.Add(new WorkStationAutoAssignmentCondition(Id, pair.WorkStationId, pair.AutoAssignmentConditions));
            }
            // The settings are copied through AutoScheduleSettings' own copy constructor. The
            // object initialiser then sets ChainedFacilityCalendarId to the new Id once that
            // constructor has finished.
            _autoScheduleSettings = new AutoScheduleSettings(source.AutoScheduleSettings)
            {
                ChainedFacilityCalendarId = Id
            };

        }
        #endregion

        #region Clone
        /// <summary>
        /// Starts from the base Clone and casts the result, then replaces the two observable
        /// collections so the clone does not share them with this instance. Each mapping clone
        /// keeps its FacilityCalendarId, so unlike the copy constructor, no new owner id is given
        /// to the children here.
        /// </summary>
        public override object Clone()
        {
            var calendar = base.Clone() as FacilityCalendar;
            // ToList materialises the cloned elements before they are handed to the
            // ObservableCollection constructor.
            calendar._productionCalendarMappings = new ObservableCollection<FacilityCalendarMapping>(_productionCalendarMappings.Select(x => x.Clone() as FacilityCalendarMapping).ToList());
            calendar._autoAssignmentConditions = new ObservableCollection<WorkStationAutoAssignmentCondition>(_autoAssignmentConditions.Select(x => x.Clone() as WorkStationAutoAssignmentCondition).ToList());
            return calendar;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a calendar-type selection list id with a group-type selection list id for one facility
    /// calendar. The owner id is fixed at construction, while the two list ids raise notifications
    /// when they change.
    /// </summary>
    [Serializable]
    public class FacilityCalendarMapping : Notifiable, ICloneable
    {
        private readonly Guid _facilityCalendarId;
        public Guid FacilityCalendarId => _facilityCalendarId;


        private Guid _calendarTypeSelectionListId;
        public Guid CalendarTypeSelectionListId
        {
            get => _calendarTypeSelectionListId;
            set
            {
                // Assigning the same Guid again raises no notification; GroupTypeSelectionListId
                // behaves the same way.
                if (_calendarTypeSelectionListId != value)
                {
                    _calendarTypeSelectionListId = value;
                    OnPropertyChanged(nameof(CalendarTypeSelectionListId));
                }
            }
        }

        private Guid _groupTypeSelectionListId;
        public Guid GroupTypeSelectionListId
        {
            get => _groupTypeSelectionListId;
            set
            {
                if (_groupTypeSelectionListId != value)
                {
                    _groupTypeSelectionListId = value;
                    OnPropertyChanged(nameof(GroupTypeSelectionListId));
                }
            }
        }

        /// <summary>
        /// Both list ids stay Guid.Empty until they are set through their properties or the
        /// three-argument constructor.
        /// </summary>
        public FacilityCalendarMapping(Guid facilityCalendarId)
        {
            _facilityCalendarId = facilityCalendarId;
        }
        /// <summary>
        /// Chains to the owner-only constructor, then writes the list ids to their fields directly,
        /// so no notifications fire.
        /// </summary>
        public FacilityCalendarMapping(Guid facilityCalendarId, Guid calendarTypeSelectionListId, Guid groupTypeSelectionListId) : this(facilityCalendarId)
        {
            _calendarTypeSelectionListId = calendarTypeSelectionListId;
            _groupTypeSelectionListId = groupTypeSelectionListId;
        }


        /// <summary>
        /// Returns a new mapping with the same three ids, owner included, so the clone belongs to
        /// the same facility calendar id as the original; FacilityCalendar's copy constructor is
        /// the path that gives mappings a new owner.
        /// </summary>
        public object Clone()
        {
            return new FacilityCalendarMapping(FacilityCalendarId, CalendarTypeSelectionListId, GroupTypeSelectionListId);
        }
    }

}
