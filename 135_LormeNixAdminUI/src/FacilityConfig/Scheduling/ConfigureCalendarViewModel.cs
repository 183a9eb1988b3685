/*
 * Sets up the calendar configuration view model. The constructor stores the injected managers and
 * services, computes the month view's date range, binds the command fields to their handlers, and
 * prepares the collections and views the screen binds to. Every SchedulingUnitType value is sorted
 * once, at construction, into either a pricing list or a general list. The general list is shown
 * through a ListCollectionView whose filter depends on the selected scheduling level, so it must
 * be refreshed whenever that level changes. A clone of the controller's current organization backs
 * the admin locking info, and a feature suppression lookup decides whether production
 * communication is available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Prism.Commands;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.ConditionalFormatting;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using Calendar = LormeNix.Administration.BusinessEntities.Scheduling.Calendar;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using Organization = LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public partial class ConfigureCalendarViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Built in the constructor from the calendar locking id and the organization clone below,
        /// so locking works against the clone rather than the controller's live organization
        /// object.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminController _controller;
        private readonly ICalendarManagerBC _calendarManagerBC;
        private readonly IFacilityCalendarManagerBC _facilityCalendarManagerBC;
        private readonly ICommonDialogService _commonDialogService;
        private readonly CalendarService _calendarService;
        /// <summary>
        /// Taken once in the constructor via Clone(). It is the organization handed to the locking
        /// info.
        /// </summary>
        private readonly Organization _cloneOfCurrentOrganization;
        private readonly FormulaLookUpViewModel _formulaLookUpViewModel;
        private readonly IConditionalFormattingParser _formattingParser;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly IWorkDayScheduleManagerBC _workDayScheduleManagerBC;
        private readonly IWorkStationManagerBC _workStationManagerBC;
        /// <summary>
        /// Direction offsets passed to SwapWorkStation by the move commands: the up command passes
        /// -1 and the down command passes 1.
        /// </summary>
        private readonly int MoveUp = -1;
        private readonly int MoveDown = 1;

        /// <summary>
        /// Holds calendars as an EntityCollection, apart from the clones that the screen lists
        /// through the view below.
        /// </summary>
        private readonly EntityCollection<Calendar> _cachedCalendars = new EntityCollection<Calendar>();
        /// <summary>
        /// Backing list for _calendarsView, so adding or removing a clone here shows up in the
        /// calendar list the screen binds to.
        /// </summary>
        private readonly ObservableCollection<Calendar> _clonedCalendars = new ObservableCollection<Calendar>();
        private readonly ObservableCollection<TrackingPointDefinition> _appearsOnToDoListTriggers = new ObservableCollection<TrackingPointDefinition>();
        private readonly ObservableCollection<TrackingPointDefinition> _appearsOnScheduleTriggers = new ObservableCollection<TrackingPointDefinition>();
        private readonly ObservableCollection<TrackingPointDefinition> _completedWorkOrderTriggers = new ObservableCollection<TrackingPointDefinition>();
        /// <summary>
        /// The empty list created here is replaced in the constructor by the calendar service's
        /// SchedulingBusinessObjectTypes. A readonly field may still be assigned inside the
        /// constructor.
        /// </summary>
        private readonly IList<BusinessObjectType> _businessObjectLevels = new List<BusinessObjectType>();
        /// <summary>
        /// Filled in the constructor with every SchedulingUnitType that is not a pricing unit. The
        /// screen sees it only through _schedulingUnitTypesView.
        /// </summary>
        private readonly ObservableCollection<SchedulingUnitType> _schedulingUnitTypes = new ObservableCollection<SchedulingUnitType>();
        /// <summary>
        /// Filled in the constructor with the four pricing units: BoardFoot, Plates, LumberPieces
        /// and LinearFoot. No filtered view is built over it.
        /// </summary>
        private readonly ObservableCollection<SchedulingUnitType> _schedulingUnitPricingTypes = new ObservableCollection<SchedulingUnitType>();
        private readonly List<TrackingPointDefinition> _trackingPointsOfStructureLevelGroups = new List<TrackingPointDefinition>();
        private readonly ObservableCollection<BusinessObjectMetadata> _relatedBusinessObjects = new ObservableCollection<BusinessObjectMetadata>();
        private readonly EnhancedObservableCollection<QueryProperty> _assignedProperties = new EnhancedObservableCollection<QueryProperty>();
        private EnhancedObservableCollection<BusinessPropertyMetadata> _availableProperties = new EnhancedObservableCollection<BusinessPropertyMetadata>();
        private readonly ObservableCollection<WorkStationWrapper> _workStations = new ObservableCollection<WorkStationWrapper>();
        private readonly SetCapacityArgs _setCapacityArgs = new SetCapacityArgs();
        /// <summary>
        /// All three dates start at today's date with no time part. The constructor then overwrites
        /// _startDate and _endDate with the month range that MonthView computes from BaseStartDate.
        /// </summary>
        private DateTime _baseStartDate = DateTime.Now.Date;
        private DateTime _startDate = DateTime.Now.Date;
        private DateTime _endDate = DateTime.Now.Date;
        private ObservableCollection<WorkStation> _usedWorkStations = new ObservableCollection<WorkStation>();
        private IList<BusinessPropertyMetadata> _allAvailableProperties = new List<BusinessPropertyMetadata>();
        private ObservableCollection<IWorkStationCapacity> _selectedWorkStationsCapacityWrappers = new ObservableCollection<IWorkStationCapacity>();
        private Dictionary<Guid, ObservableCollection<IWorkStationCapacity>> _workStationCapacityWrapperCollections = new Dictionary<Guid, ObservableCollection<IWorkStationCapacity>>();
        private ObservableCollection<IWorkStationCapacity> _workStationCapacitySummations = new ObservableCollection<IWorkStationCapacity>();
        private ObservableCollection<WorkStationCapacityTotal> _workStationCapacityTotals = new ObservableCollection<WorkStationCapacityTotal>();
        private List<ApplicationSelectionListItem> _productionCalendarMappingCalendarTypes = new List<ApplicationSelectionListItem>();
        private List<ApplicationSelectionListItem> _productionCalendarMappingGroupTypes = new List<ApplicationSelectionListItem>();
        /// <summary>
        /// Set once in the constructor from the application model's selection list categories,
        /// filtered and sorted by name.
        /// </summary>
        private readonly List<ApplicationSelectionListCategory> _applicationSelectionListCategories;
        private Dictionary<Guid, List<IWorkStationCapacity>> _changedWorkStationCapacityWrapperCollections = new Dictionary<Guid, List<IWorkStationCapacity>>();
        private List<IWorkStationCapacity> _changedWorkStationCapacitySummations = new List<IWorkStationCapacity>();
        private List<WorkStationCapacityTotal> _changedWorkStationCapacityTotals = new List<WorkStationCapacityTotal>();
        private readonly DelegateCommand _addCalendarCommand;
        private readonly DelegateCommand _addWorkStationCommand;
        private readonly DelegateCommand<IList> _removeWorkStationCommand;
        private readonly DelegateCommand _activeCheckboxToggledCommand;
        private readonly DelegateCommand<object[]> _syncWithActiveCheckboxCommand;
        private readonly DelegateCommand _syncCheckboxToggledCommand;
        private readonly DelegateCommand _addConditionsCommand;
        private readonly DelegateCommand<Calendar> _calendarSelectionChangedCommand;
        private readonly DelegateCommand<IList> _addPropertyCommand;
        private readonly DelegateCommand _addAllPropertiesCommand;
        private readonly DelegateCommand _removePropertyCommand;
        private readonly DelegateCommand _removeAllPropertiesCommand;
        private readonly DelegateCommand _moveUpCommand;
        private readonly DelegateCommand _moveDownCommand;
        private readonly DelegateCommand _moveWorkStationDownCommand;
        private readonly DelegateCommand _moveWorkStationUpCommand;
        private readonly DelegateCommand _openAutoSchedulingCommand;
        private readonly DelegateCommand _openSetCapacityCommand;
        private readonly DelegateCommand<ListBoxItem> _selectCalendarDayCommand;
        private readonly DelegateCommand _copyCalendarCommand;
        private readonly DelegateCommand _populateCalendarCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _modifyFormattingConditionsCommand;
        private readonly DelegateCommand _addConditionalFormattingCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _removeConditionalFormattingCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _copyConditionalFormattingCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _formattingTypeSelectionChangedCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _movePacketUpCommand;
        private readonly DelegateCommand<ConditionalFormattingPacket> _movePacketDownCommand;
        private readonly DelegateCommand _addProductionCalendarMappingCommand;
        private readonly DelegateCommand<IList> _removeProductionCalendarMappingCommand;
        private readonly DelegateCommand _editWorkstationAutoAssignRulesCommand;
        /// <summary>
        /// Wraps _clonedCalendars, so the calendar list reflects the cloned calendars rather than
        /// the cached ones.
        /// </summary>
        private readonly ListCollectionView _calendarsView;
        /// <summary>
        /// Filtered by SchedulingUnitTypesFilter; call RefreshSchedulingUnitTypesView after the
        /// scheduling level changes so WIPStockDetail is shown or hidden again.
        /// </summary>
        private readonly ListCollectionView _schedulingUnitTypesView;
        private Calendar _selectedCloneCalendar;
        private FacilityCalendar _selectedFacilityCalendar;
        private FacilityCalendar _previouslySelectedFacilityCalendar;
        private TrackingPointDefinition _selectedAppearsOnToDoListTrigger;
        private TrackingPointDefinition _selectedAppearsOnScheduleTrigger;
        private TrackingPointDefinition _selectedCompletedWorkOrderTrigger;
        private Formula _selectedFormula;
        private bool _isNameFocused;
        private bool _creatingNewCalendar;
        private bool _activeCheckboxChanges;
        private bool _showPopulatePopupOnSave;
        private bool _displayDialog;
        private bool _hasChangeForIsSyncWSWithPGCheckbox;
        private FacilityCalendar _cachedPreviousIsSyncWSWithPGFacilityCalendar;
        private bool _hasWorkStationAutoAssignChanges;
        private ListCollectionView _businessObjectsView;
        private BusinessObjectMetadata _selectedBusinessObjectFilter;
        private QueryProperty _selectedAssignedProperty;
        private WorkStation _selectedWorkStation;
        private CalendarItem _selectedCalendarItem;
        private DateTime? _selectedDate;
        private bool _workStationCapacitiesEditable;
        private bool _areSchedulingUnitsAssociatedWithCalendar;
        private bool _allowFilterEditing;
        private ConditionalFormattingSet _conditionalFormattingSet;
        private ConditionalFormattingPacket _selectedFormattingPacket;
        private bool _copyingCalendar;
        private bool _enableShowUnassignedWorkstationsButton;
        private bool _enableAutoAssignWorkstationsButton;
        private SchedulingUnitType _selectedType;
        private SchedulingUnitType _selectedPricingType;
        private bool _selectedPricingTypeChanged;
        private bool _isRequireSyncMsgDisplayed;
        private Func<IList> _getVisiblePropertiesDelegate;
        private Action _availablePropertiesCollectionChangedDelegate;
        /// <summary>
        /// True unless production communication is suppressed at system default level for the
        /// current organization. It is fixed at construction.
        /// </summary>
        private readonly bool _isProductionCommunicationAvailable;

        public ConfigureCalendarViewModel(IAdminController controller, ICalendarManagerBC calendarManagerBC, IFacilityCalendarManagerBC facilityCalendarManagerBC, FormulaLookUpViewModel formulaLookUpViewModel, CalendarService calendarService, SavableViewModelDependencies dependencies, ICommonDialogService commonDialogService, IConditionalFormattingParser formattingParser, IMessageBoxService messageBoxService, IScheduledEntityManagerBC scheduledEntityManagerBC, IWorkDayScheduleManagerBC workDayScheduleManagerBC, IWorkStationManagerBC workStationManagerBC) : base(dependencies)
        {
            _controller = controller;
            _calendarManagerBC = calendarManagerBC;
            _facilityCalendarManagerBC = facilityCalendarManagerBC;
            _commonDialogService = commonDialogService;
            _messageBoxService = messageBoxService;
            _calendarService = calendarService;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _workDayScheduleManagerBC = workDayScheduleManagerBC;
            _workStationManagerBC = workStationManagerBC;
            // The out arguments write straight into the date fields, so the field initializers'
            // values are replaced before the constructor continues.
            MonthView.GetStartDateAndEndDate(BaseStartDate, out _startDate, out _endDate);
            _formulaLookUpViewModel = formulaLookUpViewModel;
            // Initialize is called on the injected lookup view model here, as part of
            // construction, before any command of this view model can run.
            _formulaLookUpViewModel.Initialize();
            // Filter editing starts enabled for a newly built view model.
            _allowFilterEditing = true;
            _addCalendarCommand = new DelegateCommand(AddCalendar);
            _activeCheckboxToggledCommand = new DelegateCommand(ActiveCheckboxToggled);
            _syncWithActiveCheckboxCommand = new DelegateCommand<object[]>(SyncWithActiveCheckbox);
            _copyCalendarCommand = new DelegateCommand(Copy);
            _syncCheckboxToggledCommand = new DelegateCommand(SyncWorkStationWithProductionGroup);
            _addConditionsCommand = new DelegateCommand(OpenConditionsBuilderWindow);
            _modifyFormattingConditionsCommand = new DelegateCommand<ConditionalFormattingPacket>(OpenConditionalFormattingBuilderWindow);
            _addWorkStationCommand = new DelegateCommand(OpenAddRemoveWorkStationRibbonWindow);
            _removeWorkStationCommand = new DelegateCommand<IList>(RemoveWorkStation);
            _calendarSelectionChangedCommand = new DelegateCommand<Calendar>(CalendarSelectionChanged);
            _addPropertyCommand = new DelegateCommand<IList>(AddProperties);
            _addAllPropertiesCommand = new DelegateCommand(AddAllProperties);
            _removePropertyCommand = new DelegateCommand(RemoveProperty);
            _removeAllPropertiesCommand = new DelegateCommand(RemoveAllProperties);
            // CanMoveUp and CanMoveDown decide when the property move commands can execute; the
            // other commands here are built without a guard.
            _moveUpCommand = new DelegateCommand(MovePropertyUp, CanMoveUp);
            _moveDownCommand = new DelegateCommand(MovePropertyDown, CanMoveDown);
            // The lambdas read SelectedWorkStation each time the command runs, not when it is
            // created, so they move whichever workstation is selected at that moment.
            _moveWorkStationDownCommand = new DelegateCommand(() => SwapWorkStation(SelectedWorkStation, MoveDown), CanMoveWorkStationDown);
            _moveWorkStationUpCommand = new DelegateCommand(() => SwapWorkStation(SelectedWorkStation, MoveUp), CanMoveWorkStationUp);
            _movePacketUpCommand = new DelegateCommand<ConditionalFormattingPacket>(MovePacketUp);
            _movePacketDownCommand = new DelegateCommand<ConditionalFormattingPacket>(MovePacketDown);
            _openAutoSchedulingCommand = new DelegateCommand(OpenAutoScheduling);
            // OpenSetCapacity is guarded by CanSetCapacity, so the command can be disabled when
            // that check returns false.
            _openSetCapacityCommand = new DelegateCommand(OpenSetCapacity, CanSetCapacity);
            // The lambda calls PopulateCalendar with no arguments each time the command executes.
            _populateCalendarCommand = new DelegateCommand(() => PopulateCalendar());
            _selectCalendarDayCommand = new DelegateCommand<ListBoxItem>(SelectCalendarDayForUI);
            _addConditionalFormattingCommand = new DelegateCommand(AddConditionalFormatting);
            _removeConditionalFormattingCommand = new DelegateCommand<ConditionalFormattingPacket>(RemoveConditionalFormatting);
            _copyConditionalFormattingCommand = new DelegateCommand<ConditionalFormattingPacket>(CopyConditionalFormatting);
            _formattingTypeSelectionChangedCommand = new DelegateCommand<ConditionalFormattingPacket>(SetDefaultFormattingColor);
            _addProductionCalendarMappingCommand = new DelegateCommand(AddProductionCalendarMapping);
            _removeProductionCalendarMappingCommand = new DelegateCommand<IList>(RemoveProductionCalendarMapping);
            _editWorkstationAutoAssignRulesCommand = new DelegateCommand(EditWorkstationAutoAssignRules);

            // Replaces the empty list from the field initializer with the business object types
            // the calendar service offers for scheduling.
            _businessObjectLevels = _calendarService.SchedulingBusinessObjectTypes;

            // Enum.GetValues returns the values ordered by their underlying numbers, so both lists
            // keep that order. Each value goes into exactly one list: for example, BoardFoot goes
            // to the pricing list and WIPStockDetail to the general list.
            foreach (SchedulingUnitType type in Enum.GetValues(typeof(SchedulingUnitType)))
            {
                if (IsSchedulingUnitPricingType(type))
                {
                    _schedulingUnitPricingTypes.Add(type);
                }
                else
                {
                    _schedulingUnitTypes.Add(type);
                }
            }

            // Only the general list gets a filtered view. The filter runs against each item when
            // the view is built and again on every Refresh.
            _schedulingUnitTypesView = new ListCollectionView(_schedulingUnitTypes)
            {
                Filter = new Predicate<object>(SchedulingUnitTypesFilter)
            };

            // The as cast gives null rather than throwing if Clone returns some other type. The
            // same clone is then passed to the locking info on the next line.
            _cloneOfCurrentOrganization = _controller.CurrentOrganization.Clone() as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureCalendarLockingId, _cloneOfCurrentOrganization);
            // The view is created over the clone collection while it is still empty; later changes
            // to _clonedCalendars flow into it.
            _calendarsView = new ListCollectionView(_clonedCalendars);
            _formattingParser = formattingParser;
            // Attaches AssignedPropertiesOnCollectionChanged, so any add, remove or move in the
            // assigned properties runs that handler.
            AssignedProperties.CollectionChanged += AssignedPropertiesOnCollectionChanged;

            // GetIsSuppressed answers whether the feature is turned off, so the result is negated:
            // suppressed means no production communication.
            _isProductionCommunicationAvailable = !new FeatureSuppressionSettingsHelper().GetIsSuppressed(_controller.CurrentOrganization.Id, FeatureSuppressionTypes.ProductionCommunication, FeatureSuppressionLevel.SystemDefault);

            // Keeps categories that are not predefined, plus predefined ones that users may
            // extend, then sorts them by CategoryName. For example, a predefined, non-extensible
            // category is dropped, while a user-created one is always kept.
            _applicationSelectionListCategories = ApplicationModel.SelectionListCategories
                .Where((ApplicationSelectionListCategory ap) => !ap.IsPredefined || ap.IsPredefined && ap.IsUserExtensible)
                .OrderBy((ApplicationSelectionListCategory ap) => ap.CategoryName).ToList();

            // The flag starts out false for each new view model.
            _isRequireSyncMsgDisplayed = false;
        }

        // Runs the scheduling-unit filter again, after the scheduling level changed.
        private void RefreshSchedulingUnitTypesView()
        {
            _schedulingUnitTypesView.Refresh();
            // Raising the change for SchedulingUnitTypesView makes bindings read the refreshed
            // view again.
            OnPropertyChanged(() => SchedulingUnitTypesView);
        }

        /// <summary>
        /// The view passes each item as object, and the cast unboxes it back to SchedulingUnitType.
        /// WIPStockDetail passes only at the ProductionGroup or Structure scheduling level. For
        /// example, at Structure it is listed, and at any other level it is hidden. Every other
        /// unit type always passes.
        /// </summary>
        private bool SchedulingUnitTypesFilter(object parameter)
        {
            if ((SchedulingUnitType)parameter == SchedulingUnitType.WIPStockDetail)
            {
                return SelectedSchedulingLevel == BusinessObjectType.ProductionGroup ||
                       SelectedSchedulingLevel == BusinessObjectType.Structure;
            }

            return true;
        }

        /// <summary>
        /// Returns true only for BoardFoot, Plates, LumberPieces and LinearFoot, and false for
        /// every other unit type. The constructor uses this to split the enum values between the
        /// pricing list and the general list.
        /// </summary>
        private bool IsSchedulingUnitPricingType(SchedulingUnitType schedulingUnitType)
        {
            bool isPricingUnit = false;

            if (schedulingUnitType == SchedulingUnitType.BoardFoot
                || schedulingUnitType == SchedulingUnitType.Plates
                || schedulingUnitType == SchedulingUnitType.LumberPieces
                || schedulingUnitType == SchedulingUnitType.LinearFoot)
            {
                isPricingUnit = true;
            }
            else
            {
                isPricingUnit = false;
            }

            return isPricingUnit;
        }
    }
}
