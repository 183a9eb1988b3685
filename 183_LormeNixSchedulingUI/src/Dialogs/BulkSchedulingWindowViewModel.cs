namespace LormeNix.Scheduling.UI.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Administration.BusinessEntities.Scheduling;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Administration.BusinessEntities.WorkStations;
    using LormeNix.Administration.BusinessManagers;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Common.BusinessManagers.ConditionalFormatting;
    using LormeNix.Common.UI.Services;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.Converters;
    using LormeNix.Foundation.UI.Dialogs;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
    using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
    using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
    using LormeNix.ProjectManagement.Resources;
    using LormeNix.Scheduling.UI.Services;
    using Projects.UI.Services;
    using SchedulableEntity = LormeNix.ProjectManagement.BusinessEntities.Scheduling.SchedulableEntity;
    using ScheduledEntity = LormeNix.ProjectManagement.BusinessEntities.Scheduling.ScheduledEntity;
    using Foundation.Validation;
    using Foundation.Utilities.Threading;
    using Common.BusinessEntities.ConditionalFormatting;
    using Prism.Commands;
    using LormeNix.Common.UI.DragAndDrop;
    using LormeNix.Administration.Resources;
    using LormeNix.Reporting.UI.SelectionAPI;
    using LormeNix.ProjectManagement.BusinessEntities;
    using LormeNix.Foundation.Utilities.Extensions;
    using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
    using System.Windows;
    using Resource = LormeNix.ProjectManagement.Resources.Resource;
    using LormeNix.Infrastructure.AuditTracking.Formatters;

    /// <summary>
    /// View model for the bulk scheduling and rescheduling window
    /// </summary>
    public sealed class BulkSchedulingWindowViewModel : ValidatableViewModel, IViewAware<IBulkSchedulingWindow>
    {
        #region Fields

        private readonly ISchedulingController _controller;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly IServicingPeriodManagerBC _servicingPeriodManagerBC;
        private readonly IConditionalFormattingController _formattingController;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ProjectsDialogService _projectsDialogService;
        private readonly SchedulingService _schedulingService;
        private readonly IDateResolutionUtility _dateResolutionUtility;
        private readonly TrackingPointMessenger _trackingPointMessenger;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly IAuditor _auditor;
        private readonly IBulkSchedulingWindow _bulkSchedulingView;
        private readonly bool _isBulkScheduling;
        private readonly EnhancedObservableCollection<ISchedulableCalendarEntry> _originalUnscheduledEntities;
        private readonly EnhancedObservableCollection<IScheduledCalendarEntry> _originalScheduledEntities;
        private readonly Calendar _calendar;
        private readonly LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility _facility;
        private readonly Guid _workDayScheduleId;
        private readonly bool _useWorkStations;
        private readonly Dictionary<Guid, WorkStation> _allWorkStations;
        private DateTime _scheduledItemsListStartDate;
        private DateTime _scheduledItemsListEndDate;
        private readonly EnhancedObservableCollection<ISchedulableCalendarEntry> _unscheduledEntities;
        private readonly EnhancedObservableCollection<ISchedulableCalendarEntry> _unscheduledEntitiesToProcess;
        private readonly EnhancedObservableCollection<ISchedulableCalendarEntry> _selectedUnscheduledEntities;
        private readonly EnhancedObservableCollection<ISchedulableCalendarEntry> _selectedUnscheduledEntitiesToProcess;
        private readonly EnhancedObservableCollection<IScheduledCalendarEntry> _scheduledEntities;
        private readonly EnhancedObservableCollection<IScheduledCalendarEntry> _scheduledEntitiesToProcess;
        private readonly EnhancedObservableCollection<IScheduledCalendarEntry> _selectedScheduledEntities;
        private readonly EnhancedObservableCollection<IScheduledCalendarEntry> _selectedScheduledEntitiesToProcess;
        private readonly DelegateCommand _selectAllSourceItemsCommand;
        private readonly DelegateCommand _deselectAllSourceItemsCommand;
        private readonly DelegateCommand _selectAllItemsToProcessCommand;
        private readonly DelegateCommand _deselectAllItemsToProcessCommand;
        private readonly DelegateCommand _clearItemsToProcessCommand;
        private readonly DelegateCommand _addItemsToProcessCommand;
        private readonly DelegateCommand _removeItemsToProcessCommand;
        private readonly DelegateCommand _updateScheduledItemsListCommand;
        private readonly DelegateCommand _moveItemsToProcessUpCommand;
        private readonly DelegateCommand _moveItemsToProcessDownCommand;
        private readonly DelegateCommand _processItemsCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand<CancelEventArgs> _xButtonClickedCommand;
        private readonly BulkSchedulingDropValidator _dropValidator;
        private bool _isSchedulingItems;
        private DateTime _scheduleItemsStartDate;
        private int _scheduleItemsDayFrequency;
        private int _scheduleItemsQtyPerDay;
        private int _moveItemsDaysToMove;
        private bool _noScheduledItemsListEndDate;
        private bool _ignoreCollectionChanges;
        private bool _hasProcessedItems;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkSchedulingWindowViewModel"/> class.
        /// </summary>
        public BulkSchedulingWindowViewModel(ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC,
                                             IServicingPeriodManagerBC servicingPeriodManagerBC, IConditionalFormattingController formattingController,
                                             ICommonDialogService commonDialogService,
                                             ProjectsDialogService projectsDialogService,
                                             SchedulingService schedulingService,
                                             TrackingPointMessenger trackingPointMessenger,
                                             ReportingContextBuilder reportingContextBuilder,
                                             IReportingSelectionApi reportingSelectionApi,
                                             IDateResolutionUtility dateResolutionUtility,
                                             IAuditor auditor,
                                             IBulkSchedulingWindow bulkSchedulingView,
                                             bool isBulkScheduling,
                                             EnhancedObservableCollection<ISchedulableCalendarEntry> unscheduledEntities,
                                             EnhancedObservableCollection<IScheduledCalendarEntry> scheduledEntities,
                                             Calendar calendar,
                                             LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility,
                                             Guid workDayScheduleId,
                                             bool useWorkStations,
                                             Dictionary<Guid, WorkStation> allWorkStations,
                                             DateTime scheduledEntitiesStartDate,
                                             DateTime scheduledEntitiesEndDate
                                             )
        {
            _controller = controller;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _servicingPeriodManagerBC = servicingPeriodManagerBC;
            _formattingController = formattingController;
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;
            _schedulingService = schedulingService;
            _dateResolutionUtility = dateResolutionUtility;
            _trackingPointMessenger = trackingPointMessenger;
            _reportingContextBuilder = reportingContextBuilder;
            _reportingSelectionApi = reportingSelectionApi;
            _auditor = auditor;
            // The auditor resolves the facility through this view model while the window is open;
            // Cleanup sets the delegate back to null so the auditor does not keep calling into a
            // closed dialog.
            _auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;

            _bulkSchedulingView = bulkSchedulingView;

            _isBulkScheduling = isBulkScheduling;

            _originalUnscheduledEntities = unscheduledEntities;
            _originalScheduledEntities = scheduledEntities;

            _calendar = calendar;
            _facility = facility;

            _workDayScheduleId = workDayScheduleId;
            _useWorkStations = useWorkStations;
            _allWorkStations = allWorkStations;

            _scheduledItemsListStartDate = scheduledEntitiesStartDate;
            _scheduledItemsListEndDate = scheduledEntitiesEndDate;
            _noScheduledItemsListEndDate = false;

            _unscheduledEntities = new EnhancedObservableCollection<ISchedulableCalendarEntry>();
            _scheduledEntities = new EnhancedObservableCollection<IScheduledCalendarEntry>();
            if (isBulkScheduling)
            {
                _unscheduledEntities.AddRange(_originalUnscheduledEntities);
            }
            else
            {
                // Scheduled items start in calendar order, date first and then priority within a
                // day, which matches the order GetScheduledItemsForTimePeriod returns when the
                // list is refreshed.
                _scheduledEntities.AddRange(_originalScheduledEntities.OrderBy(sd => sd.ScheduledDate).ThenBy(sp => sp.ScheduledPriority));
            }

            _unscheduledEntitiesToProcess = new EnhancedObservableCollection<ISchedulableCalendarEntry>();
            _selectedUnscheduledEntities = new EnhancedObservableCollection<ISchedulableCalendarEntry>();
            _selectedUnscheduledEntitiesToProcess = new EnhancedObservableCollection<ISchedulableCalendarEntry>();
            _scheduledEntitiesToProcess = new EnhancedObservableCollection<IScheduledCalendarEntry>();
            _selectedScheduledEntities = new EnhancedObservableCollection<IScheduledCalendarEntry>();
            _selectedScheduledEntitiesToProcess = new EnhancedObservableCollection<IScheduledCalendarEntry>();

            AddCollectionChangedHandlers();

            _selectAllSourceItemsCommand = new DelegateCommand(SelectAllSourceItems, CanSelectAllSourceItems);
            _deselectAllSourceItemsCommand = new DelegateCommand(DeselectAllSourceItems, CanDeselectAllSourceItems);
            _selectAllItemsToProcessCommand = new DelegateCommand(SelectAllItemsToProcess, CanSelectAllItemsToProcess);
            _deselectAllItemsToProcessCommand = new DelegateCommand(DeselectAllItemsToProcess, CanDeselectAllItemsToProcess);
            _clearItemsToProcessCommand = new DelegateCommand(ClearItemsToProcess, CanClearItemsToProcess);
            _addItemsToProcessCommand = new DelegateCommand(AddItemsToProcess, CanAddItemsToProcess);
            _removeItemsToProcessCommand = new DelegateCommand(RemoveItemsToProcess, CanRemoveItemsToProcess);
            _updateScheduledItemsListCommand = new DelegateCommand(UpdateScheduledItemsList);
            _moveItemsToProcessUpCommand = new DelegateCommand(MoveItemsToProcessUp, CanMoveItemsToProcessUp);
            _moveItemsToProcessDownCommand = new DelegateCommand(MoveItemsToProcessDown, CanMoveItemsToProcessDown);
            _processItemsCommand = new DelegateCommand(ProcessItems, CanProcessItems);
            _closeCommand = new DelegateCommand(OnCloseClicked);
            _xButtonClickedCommand = new DelegateCommand<CancelEventArgs>(OnXButtonClicked);

            _dropValidator = new BulkSchedulingDropValidator(ProcessDroppedObject);

            // Bulk scheduling always starts in scheduling mode. In rescheduling mode this flag
            // chooses between rescheduling to new dates (true) and shifting by a number of days
            // (false).
            _isSchedulingItems = _isBulkScheduling;
            _scheduleItemsStartDate = DateTime.Today;
            // Frequency and quantity start at zero. ProcessItems runs Validate first and returns
            // on any broken rule, and the quantity is a divisor in the date calculations, so it
            // must be positive before processing.
            _scheduleItemsDayFrequency = 0;
            _scheduleItemsQtyPerDay = 0;
            _moveItemsDaysToMove = 0;
        }

        #endregion // Constructors

        /// <summary>
        /// Gets the window title
        /// </summary>
        public string WindowTitle
        {
            get
            {
                string function = _isBulkScheduling ? Resource.Scheduling_BulkScheduling_Function_Scheduling : Resource.Scheduling_BulkScheduling_Function_Rescheduling;

                return string.Format(Resource.Scheduling_BulkScheduling_WindowTitle, function, _calendar.CalendarName, _facility.Name);
            }
        }

        public string SourceItemsHeaderText
        {
            get
            {
                return _isBulkScheduling ? Resource.Scheduling_UnscheduledItems_Title : Resource.Scheduling_ScheduledItems_Title;
            }
        }

        /// <summary>
        /// Get whether this is bulk scheduling or bulk rescheduling
        /// </summary>
        public bool IsBulkScheduling
        {
            get
            {
                return _isBulkScheduling;
            }
        }

        /// <summary>
        /// Gets available UnscheduledEntities for Processing
        /// </summary>
        public EnhancedObservableCollection<ISchedulableCalendarEntry> UnscheduledEntities
        {
            get
            {
                return _unscheduledEntities;
            }
        }

        /// <summary>
        /// Gets available ScheduleEntities for Processing
        /// </summary>
        public EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntities
        {
            get
            {
                return _scheduledEntities;
            }
        }

        /// <summary>
        /// Gets UnscheduledEntities to be Processed
        /// </summary>
        public EnhancedObservableCollection<ISchedulableCalendarEntry> UnscheduledEntitiesToProcess
        {
            get
            {
                return _unscheduledEntitiesToProcess;
            }
        }

        /// <summary>
        /// Gets ScheduleEntities to be Processed
        /// </summary>
        public EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntitiesToProcess
        {
            get
            {
                return _scheduledEntitiesToProcess;
            }
        }

        /// <summary>
        /// Gets the selected items in the unscheduled item list
        /// </summary>
        public EnhancedObservableCollection<ISchedulableCalendarEntry> SelectedUnscheduledEntities
        {
            get
            {
                return _selectedUnscheduledEntities;
            }
        }

        /// <summary>
        /// Gets the selected items in the scheduled item list
        /// </summary>
        public EnhancedObservableCollection<IScheduledCalendarEntry> SelectedScheduledEntities
        {
            get
            {
                return _selectedScheduledEntities;
            }
        }

        /// <summary>
        /// Gets the selected items in the unscheduled items to process list
        /// </summary>
        public EnhancedObservableCollection<ISchedulableCalendarEntry> SelectedUnscheduledEntitiesToProcess
        {
            get
            {
                return _selectedUnscheduledEntitiesToProcess;
            }
        }

        /// <summary>
        /// Gets the selected items in the scheduled items to process list
        /// </summary>
        public EnhancedObservableCollection<IScheduledCalendarEntry> SelectedScheduledEntitiesToProcess
        {
            get
            {
                return _selectedScheduledEntitiesToProcess;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we are scheduling or moving items
        /// </summary>
        public bool IsSchedulingItems
        {
            get
            {
                return _isSchedulingItems;
            }
            set
            {
                Set(ref _isSchedulingItems, value, nameof(IsSchedulingItems));
            }
        }

        /// <summary>
        /// Gets or sets the date to use when the process items button is clicked
        /// </summary>
        public DateTime ScheduleItemsStartDate
        {
            get
            {
                return _scheduleItemsStartDate;
            }
            set
            {
                Set(ref _scheduleItemsStartDate, value, nameof(ScheduleItemsStartDate));
            }
        }

        /// <summary>
        /// Gets or sets the day frequency to use when the process items button is clicked
        /// </summary>
        public int ScheduleItemsDayFrequency
        {
            get
            {
                return _scheduleItemsDayFrequency;
            }
            set
            {
                Set(ref _scheduleItemsDayFrequency, value, nameof(ScheduleItemsDayFrequency));
            }
        }

        /// <summary>
        /// Gets or sets the qty per day to use when the process items button is clicked
        /// </summary>
        public int ScheduleItemsQtyPerDay
        {
            get
            {
                return _scheduleItemsQtyPerDay;
            }
            set
            {
                Set(ref _scheduleItemsQtyPerDay, value, nameof(ScheduleItemsQtyPerDay));
            }
        }

        /// <summary>
        /// Gets or sets the number of days to move the selected items from there current calendar date
        /// </summary>
        public int MoveItemsDaysToMove
        {
            get
            {
                return _moveItemsDaysToMove;
            }
            set
            {
                Set(ref _moveItemsDaysToMove, value, nameof(MoveItemsDaysToMove));
            }
        }

        /// <summary>
        /// Gets or sets the start date for the scheduled items source items list
        /// </summary>
        public DateTime ScheduledItemsListStartDate
        {
            get
            {
                return _scheduledItemsListStartDate;
            }
            set
            {
                Set(ref _scheduledItemsListStartDate, value, nameof(ScheduledItemsListStartDate));
            }
        }

        /// <summary>
        /// Gets or sets the end date for the scheduled items source items list
        /// </summary>
        public DateTime ScheduledItemsListEndDate
        {
            get
            {
                return _scheduledItemsListEndDate;
            }
            set
            {
                Set(ref _scheduledItemsListEndDate, value, nameof(ScheduledItemsListEndDate));
            }
        }

        /// <summary>
        /// Get or set whether all time is shown for the scheduled items list
        /// </summary>
        public bool NoScheduledItemsListEndDate
        {
            get
            {
                return _noScheduledItemsListEndDate;
            }
            set
            {
                Set(ref _noScheduledItemsListEndDate, value, nameof(NoScheduledItemsListEndDate));
            }
        }

        /// <summary>
        /// Gets the drop validation logic
        /// </summary>
        public DropTargetValidator DropTargetValidator
        {
            get
            {
                return _dropValidator;
            }
        }

        /// <summary>
        /// Gets the command bound to the Select All in Source Items list button
        /// </summary>
        public ICommand SelectAllSourceItemsCommand
        {
            get
            {
                return _selectAllSourceItemsCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Deselect All in Source Items list button
        /// </summary>
        public ICommand DeselectAllSourceItemsCommand
        {
            get
            {
                return _deselectAllSourceItemsCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Select All in Items To Process list button
        /// </summary>
        public ICommand SelectAllItemsToProcessCommand
        {
            get
            {
                return _selectAllItemsToProcessCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Deselect All in Items To Process list button
        /// </summary>
        public ICommand DeselectAllItemsToProcessCommand
        {
            get
            {
                return _deselectAllItemsToProcessCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Clear Items To Process list button
        /// </summary>
        public ICommand ClearItemsToProcessCommand
        {
            get
            {
                return _clearItemsToProcessCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Update Scheduled Items List button
        /// </summary>
        public ICommand UpdateScheduledItemsListCommand
        {
            get
            {
                return _updateScheduledItemsListCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Add Items To Process list button
        /// </summary>
        public ICommand AddItemsToProcessCommand
        {
            get
            {
                return _addItemsToProcessCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Remove Items To Process list button
        /// </summary>
        public ICommand RemoveItemsToProcessCommand
        {
            get
            {
                return _removeItemsToProcessCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Move Items To Process Up button
        /// </summary>
        public ICommand MoveItemsToProcessUpCommand
        {
            get
            {
                return _moveItemsToProcessUpCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Move Items To Process Down button
        /// </summary>
        public ICommand MoveItemsToProcessDownCommand
        {
            get
            {
                return _moveItemsToProcessDownCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Process Items List button
        /// </summary>
        public ICommand ProcessItemsCommand
        {
            get
            {
                return _processItemsCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the Close button
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
        }

        /// <summary>
        /// Gets the command bound to the X Button click.
        /// </summary>
        public ICommand XButtonClickedCommand
        {
            get
            {
                return _xButtonClickedCommand;
            }
        }

        /// <summary>
        /// Gets the calendar currently beig used
        /// </summary>
        public Calendar Calendar
        {
            get
            {
                return _calendar;
            }
        }

        /// <summary>
        /// Gets the id of the current facility
        /// </summary>
        public Guid FacilityId
        {
            get { return _facility.Id; }
        }

        /// <summary>
        /// Gets whether work stations are being used
        /// </summary>
        public bool UseWorkStations
        {
            get
            {
                return _useWorkStations;
            }
        }

        /// <summary>
        /// Gets a reference to all the available work stations for scheduling
        /// </summary>
        public Dictionary<Guid, WorkStation> AllWorkStations
        {
            get { return _allWorkStations; }
        }

        #region IViewAware<IBulkSchedulingWindow> Implementation

        public IBulkSchedulingWindow View => _bulkSchedulingView;

        #endregion

        /// <summary>
        /// Gets whether any processing was completed
        /// </summary>
        public bool HasProcessedItems
        {
            get
            {
                return _hasProcessedItems;
            }
        }

        #region Public and Protected Methods

        /// <summary>
        /// This method is used to cleanup the resources used by this View Model
        /// </summary>
        public void Cleanup()
        {
            // unregister the collection changed events
            RemoveCollectionChangedHandlers();

            _auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
        }

        private Guid ResolveFacilityId()
        {
            return _facility.Id;
        }

        #endregion Public and Protected Methods

        #region Private Methods

        /// <summary>
        /// Add the collection changed handlers for commands
        /// </summary>
        private void AddCollectionChangedHandlers()
        {
            _unscheduledEntities.CollectionChanged += UpdateCommands;
            _scheduledEntities.CollectionChanged += UpdateCommands;
            _unscheduledEntitiesToProcess.CollectionChanged += UpdateCommands;
            _scheduledEntitiesToProcess.CollectionChanged += UpdateCommands;
            _selectedUnscheduledEntities.CollectionChanged += UpdateCommands;
            _selectedScheduledEntities.CollectionChanged += UpdateCommands;
            _selectedUnscheduledEntitiesToProcess.CollectionChanged += UpdateCommands;
            _selectedScheduledEntitiesToProcess.CollectionChanged += UpdateCommands;
        }

        /// <summary>
        /// Remove the collection changed handlers for commands
        /// </summary>
        private void RemoveCollectionChangedHandlers()
        {
            _unscheduledEntities.CollectionChanged -= UpdateCommands;
            _scheduledEntities.CollectionChanged -= UpdateCommands;
            _unscheduledEntitiesToProcess.CollectionChanged -= UpdateCommands;
            _scheduledEntitiesToProcess.CollectionChanged -= UpdateCommands;
            _selectedUnscheduledEntities.CollectionChanged -= UpdateCommands;
            _selectedScheduledEntities.CollectionChanged -= UpdateCommands;
            _selectedUnscheduledEntitiesToProcess.CollectionChanged -= UpdateCommands;
            _selectedScheduledEntitiesToProcess.CollectionChanged -= UpdateCommands;
        }

        /// <summary>
        /// Update the state of the commands in the Bulk Scheduling View Model
        /// </summary>
        /// <param name="sender">Sender of the collection changed event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateCommands(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Don't update while items are being added or removed from a collection
            if (!_ignoreCollectionChanges)
            {
                _selectAllSourceItemsCommand.RaiseCanExecuteChanged();
                _deselectAllSourceItemsCommand.RaiseCanExecuteChanged();
                _selectAllItemsToProcessCommand.RaiseCanExecuteChanged();
                _deselectAllItemsToProcessCommand.RaiseCanExecuteChanged();
                _clearItemsToProcessCommand.RaiseCanExecuteChanged();
                _addItemsToProcessCommand.RaiseCanExecuteChanged();
                _removeItemsToProcessCommand.RaiseCanExecuteChanged();
                _moveItemsToProcessUpCommand.RaiseCanExecuteChanged();
                _moveItemsToProcessDownCommand.RaiseCanExecuteChanged();
                _processItemsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Start making data changes and ignore all collection changed events while changing the data
        /// </summary>
        private void BeginDataChanges()
        {
            // The flag and the handler removal both stop UpdateCommands while collections change.
            // EndDataChanges must always follow, or the commands stay subscribed off and their
            // CanExecute states go stale.
            _ignoreCollectionChanges = true;
            RemoveCollectionChangedHandlers();
        }

        /// <summary>
        /// End the data changes and process all collection changed events again
        /// </summary>
        private void EndDataChanges()
        {
            _ignoreCollectionChanges = false;
            AddCollectionChangedHandlers();
            // After a batch of changes, CanExecute is re-evaluated once here; the arguments are
            // null because UpdateCommands does not read them.
            UpdateCommands(null, null);
        }

        /// <summary>
        /// Determines whether [can select all source items].
        /// </summary>
        /// <returns>Returns true if select all source items can execute.  Otherwise false.</returns>
        private bool CanSelectAllSourceItems()
        {
            if (_isBulkScheduling)
            {
                return _unscheduledEntities.Any();
            }
            else
            {
                return _scheduledEntities.Any();
            }
        }

        /// <summary>
        /// Handles the Execute event of the SelectAllSourceItems command.
        /// </summary>
        private void SelectAllSourceItems()
        {
            if (_isBulkScheduling)
            {
                _selectedUnscheduledEntities.Reset(_unscheduledEntities);
            }
            else
            {
                _selectedScheduledEntities.Reset(_scheduledEntities);
            }
        }

        /// <summary>
        /// Determines whether [can deselect all source items].
        /// </summary>
        /// <returns>Returns true if deselect all source items can execute.  Otherwise false.</returns>
        private bool CanDeselectAllSourceItems()
        {
            if (_isBulkScheduling)
            {
                return _selectedUnscheduledEntities.Any();
            }
            else
            {
                return _selectedScheduledEntities.Any();
            }
        }

        /// <summary>
        /// Handles the Execute event of the DeselectAllSourceItems command.
        /// </summary>
        private void DeselectAllSourceItems()
        {
            if (_isBulkScheduling)
            {
                _selectedUnscheduledEntities.Clear();
            }
            else
            {
                _selectedScheduledEntities.Clear();
            }
        }

        /// <summary>
        /// Determines whether [can select all items to process].
        /// </summary>
        /// <returns>Returns true if select all items to process can execute.  Otherwise false.</returns>
        private bool CanSelectAllItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                return _unscheduledEntitiesToProcess.Any();
            }
            else
            {
                return _scheduledEntitiesToProcess.Any();
            }
        }
        /// <summary>
        /// Handles the Execute event of the SelectAllItemsToProcess command.
        /// </summary>
        private void SelectAllItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                _selectedUnscheduledEntitiesToProcess.Reset(_unscheduledEntitiesToProcess);
            }
            else
            {
                _selectedScheduledEntitiesToProcess.Reset(_scheduledEntitiesToProcess);
            }
        }

        /// <summary>
        /// Determines whether [can deselect all items to process].
        /// </summary>
        /// <returns>Returns true if deselect all items to process can execute.  Otherwise false.</returns>
        private bool CanDeselectAllItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                return _selectedUnscheduledEntitiesToProcess.Any();
            }
            else
            {
                return _selectedScheduledEntitiesToProcess.Any();
            }
        }

        /// <summary>
        /// Handles the Execute event of the DeselectAllItemsToProcess command.
        /// </summary>
        private void DeselectAllItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                _selectedUnscheduledEntitiesToProcess.Clear();
            }
            else
            {
                _selectedScheduledEntitiesToProcess.Clear();
            }
        }

        /// <summary>
        /// Determines whether [can clear items to process].
        /// </summary>
        /// <returns>Returns true if clear items to process can execute.  Otherwise false.</returns>
        private bool CanClearItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                return _unscheduledEntitiesToProcess.Any();
            }
            else
            {
                return _scheduledEntitiesToProcess.Any();
            }
        }

        /// <summary>
        /// Clearing selects everything in the process list and then removes it, so all items go
        /// back to the end of the source list through the same path as a manual remove.
        /// </summary>
        private void ClearItemsToProcess()
        {
            SelectAllItemsToProcess();
            RemoveItemsToProcess();
        }

        private void UpdateScheduledItemsList()
        {
            string message;
            // Without "no end date", a range longer than one year is refused. With it, the end is
            // set to start plus ten years, so the query always has an upper bound. For example,
            // start 1 Mar with no end date queries up to 1 Mar ten years later.
            const int yearRange = 1;
            const int yearRangeNolimit = 10;

            // This check also runs when "no end date" is ticked, so a stored end date earlier than
            // the start still blocks the refresh.
            if (_scheduledItemsListEndDate.Date < _scheduledItemsListStartDate.Date)
            {
                message = Resource.Scheduling_BulkScheduling_ScheduledItemsList_EndDateLessThanStartDate;
                _commonDialogService.ShowInformationMessage(message);
                return;
            }

            if (NoScheduledItemsListEndDate == false)
            {
                if (_scheduledItemsListEndDate.Date > _scheduledItemsListStartDate.AddYears(yearRange).Date)
                {
                    message = string.Format(Resource.Scheduling_BulkScheduling_ScheduledItemsList_EndDateOutsideRangeFromStartDate, yearRange);
                    _commonDialogService.ShowInformationMessage(message);
                    return;
                }
            }

            // The selection is cleared before Reset so that no selected item points at an entry
            // that is no longer in the list.
            _selectedScheduledEntities.Clear();

            DateTime scheduledItemsListEndDate = _scheduledItemsListEndDate;

            if (_noScheduledItemsListEndDate)
            {
                scheduledItemsListEndDate = _scheduledItemsListStartDate.AddYears(yearRangeNolimit);
            }

            // Items already in the process list are left out, so a refresh never shows the same
            // entry in both lists. This is a match by Id and costs source count times process
            // count comparisons.
            _scheduledEntities.Reset(GetScheduledItemsForTimePeriod(_scheduledItemsListStartDate, scheduledItemsListEndDate).
                Where(si => !_scheduledEntitiesToProcess.Any(sse => sse.Id == si.Id)));
        }

        /// <summary>
        /// Returns scheduled entities and servicing periods together in one list, sorted by date
        /// and then priority. The scheduled entities are formatted with conditional formatting
        /// before they are combined.
        /// </summary>
        private List<IScheduledCalendarEntry> GetScheduledItemsForTimePeriod(DateTime startDate, DateTime endDate)
        {
            // The start date is passed twice; the BC's parameter meaning is not shown here, so
            // keep the same value in both places.
            IList<ScheduledEntity> resultSet = _scheduledEntityManagerBC.GetScheduledEntitiesForTimePeriod(_calendar,
                                                                                                                       startDate,
                                                                                                                       endDate,
                                                                                                                       startDate,
                                                                                                                       _facility.Id);

            _formattingController.FormatEntities(resultSet);

            IEnumerable<ScheduledEntity> scheduledItems = resultSet;

            IList<ServicingPeriod> resultSet2 = _servicingPeriodManagerBC.GetServicingPeriodsForTimePeriod(_facility.Id,
                                                                                                            _calendar.Id,
                                                                                                            startDate,
                                                                                                            endDate);

            IEnumerable<ServicingPeriod> servicingPeriods = resultSet2;

            return scheduledItems.Cast<IScheduledCalendarEntry>().Concat(servicingPeriods.Cast<IScheduledCalendarEntry>()).
                OrderBy(sd => sd.ScheduledDate).ThenBy(sp => sp.ScheduledPriority).ToList();
        }

        /// <summary>
        /// Determines whether [can add items to process].
        /// </summary>
        /// <returns>Returns true if add items to process can execute.  Otherwise false.</returns>
        private bool CanAddItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                return _selectedUnscheduledEntities.Any();
            }
            else
            {
                return _selectedScheduledEntities.Any();
            }
        }

        /// <summary>
        /// Handles the Execute event of the AddItemsToProcess command.
        /// </summary>
        private void AddItemsToProcess()
        {
            // Run with a -1 index which will just add the items at the end of the list
            AddItemsToProcess(-1);
        }

        /// <summary>
        /// insertionIndex -1, or any index past the end, means append. After the move, the
        /// selection is set to the item that now sits where the first moved item used to be. If
        /// that was the tail, the new last item is chosen instead, so the user can keep adding with
        /// one click.
        /// </summary>
        private void AddItemsToProcess(int insertionIndex)
        {
            BeginDataChanges();

            if (_isBulkScheduling)
            {
                MoveUnscheduledItemsToProcess(_selectedUnscheduledEntities, _unscheduledEntities, _unscheduledEntitiesToProcess, insertionIndex, out var smallestIndex);

                // Select the first item after the removed items
                _selectedUnscheduledEntities.Clear();
                // smallestIndex is -1 when nothing was moved. An empty source list also gets no
                // selection, which avoids indexing into it.
                if (smallestIndex >= 0 && _unscheduledEntities.Any())
                {
                    _selectedUnscheduledEntities.Add(_unscheduledEntities[Math.Min(smallestIndex, _unscheduledEntities.Count - 1)]);
                }
            }
            else
            {
                MoveScheduledItemsToProcess(_selectedScheduledEntities, _scheduledEntities, _scheduledEntitiesToProcess, insertionIndex, out int smallestIndex);

                // Select the first item after the removed items
                _selectedScheduledEntities.Clear();
                if (smallestIndex >= 0 && _scheduledEntities.Any())
                {
                    _selectedScheduledEntities.Add(_scheduledEntities[Math.Min(smallestIndex, _scheduledEntities.Count - 1)]);
                }
            }

            EndDataChanges();
        }

        /// <summary>
        /// Determines whether [can remove items to process].
        /// </summary>
        /// <returns>Returns true if remove items to process can execute.  Otherwise false.</returns>
        private bool CanRemoveItemsToProcess()
        {
            if (_isBulkScheduling)
            {
                return _selectedUnscheduledEntitiesToProcess.Any();
            }
            else
            {
                return _selectedScheduledEntitiesToProcess.Any();
            }
        }

        /// <summary>
        /// Handles the Execute event of the RemoveItemsToProcess command.
        /// </summary>
        private void RemoveItemsToProcess()
        {
            // Run with a -1 index which will just add the removed items at the end of the source list
            RemoveItemsToProcess(-1);
        }

        /// <summary>
        /// This mirrors AddItemsToProcess in the other direction: items go from the process list
        /// back to the source list at insertionIndex, and -1 or an index out of range means append.
        /// </summary>
        private void RemoveItemsToProcess(int insertionIndex)
        {
            BeginDataChanges();

            if (_isBulkScheduling)
            {
                MoveUnscheduledItemsToProcess(_selectedUnscheduledEntitiesToProcess, _unscheduledEntitiesToProcess, _unscheduledEntities, insertionIndex, out int smallestIndex);

                // Select the first item after the removed items
                _selectedUnscheduledEntitiesToProcess.Clear();
                if (smallestIndex >= 0 && _unscheduledEntitiesToProcess.Any())
                {
                    _selectedUnscheduledEntitiesToProcess.Add(_unscheduledEntitiesToProcess[Math.Min(smallestIndex, _unscheduledEntitiesToProcess.Count - 1)]);
                }
            }
            else
            {
                MoveScheduledItemsToProcess(_selectedScheduledEntitiesToProcess, _scheduledEntitiesToProcess, _scheduledEntities, insertionIndex, out int smallestIndex);

                // Select the first item after the removed items
                _selectedScheduledEntitiesToProcess.Clear();
                if (smallestIndex >= 0 && _scheduledEntitiesToProcess.Any())
                {
                    _selectedScheduledEntitiesToProcess.Add(_scheduledEntitiesToProcess[Math.Min(smallestIndex, _scheduledEntitiesToProcess.Count - 1)]);
                }
            }

            EndDataChanges();
        }

        /// <summary>
        /// Move unscheduled items from the source collection to the destination collection
        /// </summary>
        /// <param name="itemsToMove"></param>
        /// <param name="sourceItems"></param>
        /// <param name="destinationItems"></param>
        /// <param name="insertIndex"></param>
        /// <param name="smallestIndex"></param>
        private void MoveUnscheduledItemsToProcess(IEnumerable<ISchedulableCalendarEntry> itemsToMove, EnhancedObservableCollection<ISchedulableCalendarEntry> sourceItems,
                                                   EnhancedObservableCollection<ISchedulableCalendarEntry> destinationItems,
                                                   int insertIndex, out int smallestIndex)
        {
            // Move the selected items to process
            if (itemsToMove.Any())
            {
                // Sort the list we are moving
                List<ISchedulableCalendarEntry> sortedItemsToMove = new List<ISchedulableCalendarEntry>(itemsToMove);
                // The selection collection is in click order, so it is sorted by source position.
                // That way the moved block keeps its relative order in the destination. IndexOf
                // makes each comparison linear in the source size.
                sortedItemsToMove.Sort((a, b) => sourceItems.IndexOf(a) - sourceItems.IndexOf(b));

                // Get the index of the first item being removed from the list
                smallestIndex = sourceItems.IndexOf(sortedItemsToMove[0]);

                // Make sure the insert index is valid
                if (insertIndex < 0 || insertIndex > destinationItems.Count)
                {
                    // A negative or too-large index becomes an append. The check inside the loop
                    // below can then only fail if the destination shrinks while the loop runs.
                    insertIndex = destinationItems.Count;
                }

                // Insert the items in the process items collection in order
                int itemIndex = insertIndex;
                foreach (ISchedulableCalendarEntry item in sortedItemsToMove)
                {
                    // Each item is inserted at the next slot before it is removed from the source.
                    // When source and destination are different collections, this keeps a
                    // contiguous run starting at insertIndex. For example, inserting 3 items at
                    // index 2 fills indices 2, 3 and 4.
                    if (itemIndex >= 0 && itemIndex <= destinationItems.Count)
                    {
                        // Add the item at its new location
                        destinationItems.Insert(itemIndex, item);

                        // Remove the item from its original location
                        sourceItems.Remove(item);

                        // Increment the items index
                        itemIndex++;
                    }
                }
            }
            else
            {
                smallestIndex = -1;
            }
        }

        private void MoveScheduledItemsToProcess(IEnumerable<IScheduledCalendarEntry> itemsToMove, EnhancedObservableCollection<IScheduledCalendarEntry> sourceItems,
                                                 EnhancedObservableCollection<IScheduledCalendarEntry> destinationItems,
                                                 int insertIndex, out int smallestIndex)
        {
            // Move the selected items
            if (itemsToMove.Any())
            {
                // Sort the list we are moving
                List<IScheduledCalendarEntry> sortedItemsToMove = new List<IScheduledCalendarEntry>(itemsToMove);
                // Same ordering rule as the unscheduled version: the moved items keep their source
                // order.
                sortedItemsToMove.Sort((a, b) => sourceItems.IndexOf(a) - sourceItems.IndexOf(b));

                // Get the index of the first item being removed from the list
                smallestIndex = sourceItems.IndexOf(sortedItemsToMove[0]);

                // Make sure the insert index is valid
                if (insertIndex < 0 || insertIndex > destinationItems.Count)
                {
                    insertIndex = destinationItems.Count;
                }

                // Insert the items in the process items collection in order
                int itemIndex = insertIndex;
                foreach (IScheduledCalendarEntry item in sortedItemsToMove)
                {
                    if (itemIndex >= 0 && itemIndex <= destinationItems.Count)
                    {
                        // Add the item at its new location
                        destinationItems.Insert(itemIndex, item);

                        // Remove the item from its original location
                        sourceItems.Remove(item);

                        // Increment the items index
                        itemIndex++;
                    }
                }
            }
            else
            {
                smallestIndex = -1;
            }
        }

        /// <summary>
        /// Determines whether [can move items to process up].
        /// </summary>
        /// <returns>Returns true if move items to process up can execute.  Otherwise false.</returns>
        private bool CanMoveItemsToProcessUp()
        {
            bool canExecute = false;
            if (_isBulkScheduling)
            {
                if (_selectedUnscheduledEntitiesToProcess.Any())
                {
                    // Moving up is disabled as soon as any selected item is already first, so the
                    // whole block moves together or not at all.
                    canExecute = _selectedUnscheduledEntitiesToProcess.All(x => _unscheduledEntitiesToProcess.IndexOf(x) != 0);
                }
            }
            else
            {
                if (_selectedScheduledEntitiesToProcess.Any())
                {
                    canExecute = _selectedScheduledEntitiesToProcess.All(x => _scheduledEntitiesToProcess.IndexOf(x) != 0);
                }
            }

            return canExecute;
        }

        /// <summary>
        /// Handles the Execute event of the MoveItemsToProcessUp command.
        /// </summary>
        private void MoveItemsToProcessUp()
        {
            BeginDataChanges();

            if (IsBulkScheduling)
            {
                ChangeOrderOfUnscheduledItemsToProcess(_selectedUnscheduledEntitiesToProcess, true, out List<ISchedulableCalendarEntry> sortedItemsToMove);
                if (sortedItemsToMove != null)
                {
                    // The selection is reset to the moved items after the move, so the list
                    // control keeps the same items selected at their new positions.
                    _selectedUnscheduledEntitiesToProcess.Reset(sortedItemsToMove);
                }
            }
            else
            {
                ChangeOrderOfScheduledItemsToProcess(_selectedScheduledEntitiesToProcess, true, out List<IScheduledCalendarEntry> sortedItemsToMove);
                if (sortedItemsToMove != null)
                {
                    _selectedScheduledEntitiesToProcess.Reset(sortedItemsToMove);
                }
            }

            EndDataChanges();
        }

        /// <summary>
        /// Determines whether [can move items to process down].
        /// </summary>
        /// <returns>Returns true if move items to process down can execute.  Otherwise false.</returns>
        private bool CanMoveItemsToProcessDown()
        {
            bool canExecute = false;
            if (_isBulkScheduling)
            {
                if (_selectedUnscheduledEntitiesToProcess.Any())
                {
                    int lastIndex = _unscheduledEntitiesToProcess.Count - 1;
                    // Moving down is disabled when any selected item is already last.
                    canExecute = _selectedUnscheduledEntitiesToProcess.All(x => _unscheduledEntitiesToProcess.IndexOf(x) != lastIndex);
                }
            }
            else
            {
                if (_selectedScheduledEntitiesToProcess.Any())
                {
                    int lastIndex = _scheduledEntitiesToProcess.Count - 1;
                    canExecute = _selectedScheduledEntitiesToProcess.All(x => _scheduledEntitiesToProcess.IndexOf(x) != lastIndex);
                }
            }

            return canExecute;
        }

        /// <summary>
        /// Handles the Execute event of the MoveItemsToProcessDown command.
        /// </summary>
        private void MoveItemsToProcessDown()
        {
            BeginDataChanges();

            if (IsBulkScheduling)
            {
                ChangeOrderOfUnscheduledItemsToProcess(_selectedUnscheduledEntitiesToProcess, false, out List<ISchedulableCalendarEntry> sortedItemsToMove);
                if (sortedItemsToMove != null)
                {
                    _selectedUnscheduledEntitiesToProcess.Reset(sortedItemsToMove);
                }
            }
            else
            {
                ChangeOrderOfScheduledItemsToProcess(_selectedScheduledEntitiesToProcess, false, out List<IScheduledCalendarEntry> sortedItemsToMove);
                if (sortedItemsToMove != null)
                {
                    _selectedScheduledEntitiesToProcess.Reset(sortedItemsToMove);
                }
            }

            EndDataChanges();
        }

        /// <summary>
        /// Move the given items one position up or down in the unscheduled items to process list
        /// </summary>
        /// <param name="itemsToMove">The items to move</param>
        /// <param name="moveUp">True to move the items up, false to move them down</param>
        /// <param name="sortedItemsToMove">The moved items in the order they were moved</param>
        private void ChangeOrderOfUnscheduledItemsToProcess(IList<ISchedulableCalendarEntry> itemsToMove, bool moveUp, out List<ISchedulableCalendarEntry> sortedItemsToMove)
        {
            sortedItemsToMove = null;
            if (itemsToMove.Any())
            {
                // Sort the items being moved
                if (moveUp)
                {
                    // When moving up, the topmost item moves first; when moving down, the
                    // bottommost moves first. Otherwise a moved item could swap back past another
                    // selected item. For example, with items at 3 and 4 moving up: 3 goes to 2,
                    // then 4 goes to 3.
                    sortedItemsToMove = itemsToMove.OrderBy(si => _unscheduledEntitiesToProcess.IndexOf(si)).ToList();
                }
                else
                {
                    sortedItemsToMove = itemsToMove.OrderByDescending(si => _unscheduledEntitiesToProcess.IndexOf(si)).ToList();
                }

                // Move each item up/down one position in the collection if possible
                foreach (ISchedulableCalendarEntry item in sortedItemsToMove)
                {
                    int currentIndex = _unscheduledEntitiesToProcess.IndexOf(item);
                    int newIndex = (moveUp) ? currentIndex - 1 : currentIndex + 1;

                    // The loop stops at the first item that cannot move, and the items already
                    // moved stay where they are. The Can... checks normally prevent this case.
                    if (currentIndex < 0 || currentIndex >= _unscheduledEntitiesToProcess.Count ||
                        newIndex < 0 || newIndex >= _unscheduledEntitiesToProcess.Count)
                    {
                        // Stop moving, we have an invalid index or are at the end of the list
                        break;
                    }

                    // Move the item
                    _unscheduledEntitiesToProcess.Move(currentIndex, newIndex);
                }
            }
        }

        /// <summary>
        /// Move the given items one position up or down in the scheduled items to process list
        /// </summary>
        /// <param name="itemsToMove">The items to move</param>
        /// <param name="moveUp">True to move the items up, false to move them down</param>
        /// <param name="sortedItemsToMove">The moved items in the order they were moved</param>
        private void ChangeOrderOfScheduledItemsToProcess(IList<IScheduledCalendarEntry> itemsToMove, bool moveUp, out List<IScheduledCalendarEntry> sortedItemsToMove)
        {
            sortedItemsToMove = null;
            if (itemsToMove.Any())
            {
                // Sort the items being moved
                if (moveUp)
                {
                    sortedItemsToMove = itemsToMove.OrderBy(si => _scheduledEntitiesToProcess.IndexOf(si)).ToList();
                }
                else
                {
                    sortedItemsToMove = itemsToMove.OrderByDescending(si => _scheduledEntitiesToProcess.IndexOf(si)).ToList();
                }

                // Move each item up/down one position in the collection if possible
                foreach (IScheduledCalendarEntry item in sortedItemsToMove)
                {
                    int currentIndex = _scheduledEntitiesToProcess.IndexOf(item);
                    int newIndex = (moveUp) ? currentIndex - 1 : currentIndex + 1;

                    if (currentIndex < 0 || currentIndex >= _scheduledEntitiesToProcess.Count ||
                        newIndex < 0 || newIndex >= _scheduledEntitiesToProcess.Count)
                    {
                        // Stop moving, we have an invalid index or are at the end of the list
                        break;
                    }

                    // Move the item
                    _scheduledEntitiesToProcess.Move(currentIndex, newIndex);
                }
            }
        }

        /// <summary>
        /// Handles the Process Dropped Object
        /// </summary>
        /// <param name="dropInfo">The dropInfo containing all the Drop and Drag information</param>
        /// <param name="droppedItems">The items being dropped</param>
        private void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems)
        {
            // A drop that matches none of the three cases below, for example from a different
            // control, is ignored.
            if (dropInfo == null || droppedItems == null)
            {
                return;
            }

            // Get the drag and drop source and target controls
            var dragSourceControl = dropInfo.DragInfo.SourceControl;
            var dropTargetControl = dropInfo.TargetControl;

            // Check if the source and the target controls are source items list or items to process controls
            bool dragSourceIsSourceItemsListControl = View.IsASourceItemsListControl(dragSourceControl);
            bool dragSourceIsItemsToProcessListControl = View.IsAnItemsToProcessListControl(dragSourceControl);
            bool dropTargetIsSourceItemsListControl = View.IsASourceItemsListControl(dropTargetControl);
            bool dropTargetIsItemsToProcessListControl = View.IsAnItemsToProcessListControl(dropTargetControl);

            // The index where the items will be dropped
            int insertionIndex = dropInfo.InsertionIndex;

            // The first two cases below are easy, we already have functionality implemented to move the items from the Source Items list to the Items To Process list
            // Case 1: drag from Source Items list and drop on Items To Process list
            if (dragSourceIsSourceItemsListControl && dropTargetIsItemsToProcessListControl)
            {
                // The items dropped are the current selection, not droppedItems; this relies on
                // the drag having started from the selected rows.
                AddItemsToProcess(insertionIndex);
                return;
            }

            // Case 2: drag from Items To Process list and drop on Source Items list
            if (dragSourceIsItemsToProcessListControl && dropTargetIsSourceItemsListControl)
            {
                RemoveItemsToProcess(insertionIndex);
                return;
            }

            // For case 3, we need to move the position of the items if the drag source and drop target controls are the same and is an Items To Process list
            if (dragSourceIsItemsToProcessListControl && dropTargetIsItemsToProcessListControl)
            {
                // Begin the data changes
                BeginDataChanges();

                if (IsBulkScheduling)
                {
                    List<ISchedulableCalendarEntry> beforeDroppedUnscheduledEntitiesToProcess = new List<ISchedulableCalendarEntry>();
                    List<ISchedulableCalendarEntry> afterDroppedUnscheduledEntitiesToProcess = new List<ISchedulableCalendarEntry>();

                    // Get all the items that are above the drop index
                    beforeDroppedUnscheduledEntitiesToProcess.AddRange(_selectedUnscheduledEntitiesToProcess.Where(item => _unscheduledEntitiesToProcess.IndexOf(item) < insertionIndex));
                    // Items above the drop point are handled nearest-first, and those at or below
                    // it are handled from the bottom up (descending order, see the next sort).
                    // Each item then moves toward the insertion point without jumping over another
                    // selected item.
                    beforeDroppedUnscheduledEntitiesToProcess.Sort((a, b) => _unscheduledEntitiesToProcess.IndexOf(a).CompareTo(_unscheduledEntitiesToProcess.IndexOf(b)));

                    // Get all the items that are at or below the drop index
                    afterDroppedUnscheduledEntitiesToProcess.AddRange(_selectedUnscheduledEntitiesToProcess.Where(item => _unscheduledEntitiesToProcess.IndexOf(item) >= insertionIndex));
                    afterDroppedUnscheduledEntitiesToProcess.Sort((a, b) => _unscheduledEntitiesToProcess.IndexOf(b).CompareTo(_unscheduledEntitiesToProcess.IndexOf(a)));

                    // First move the items that are above the drop index so that all the items are together at the drop index
                    MoveSelectedUnscheduledItemsToProcess(insertionIndex - 1, beforeDroppedUnscheduledEntitiesToProcess, true);

                    // Then move the items that are at or below the drop index down so that all the items are together at the drop index
                    MoveSelectedUnscheduledItemsToProcess(insertionIndex, afterDroppedUnscheduledEntitiesToProcess, false);

                    // Double check that the selected collection is propagated to the list
                    _selectedUnscheduledEntitiesToProcess.Reset(beforeDroppedUnscheduledEntitiesToProcess.Concat(afterDroppedUnscheduledEntitiesToProcess));
                }
                else
                {
                    List<IScheduledCalendarEntry> beforeDroppedScheduledEntitiesToProcess = new List<IScheduledCalendarEntry>();
                    List<IScheduledCalendarEntry> afterDroppedScheduledEntitiesToProcess = new List<IScheduledCalendarEntry>();

                    // Get all the items that are above the drop index
                    beforeDroppedScheduledEntitiesToProcess.AddRange(_selectedScheduledEntitiesToProcess.Where(item => _scheduledEntitiesToProcess.IndexOf(item) < insertionIndex));
                    beforeDroppedScheduledEntitiesToProcess.Sort((a, b) => _scheduledEntitiesToProcess.IndexOf(a).CompareTo(_scheduledEntitiesToProcess.IndexOf(b)));

                    // Get all the items that are at or below the drop index
                    afterDroppedScheduledEntitiesToProcess.AddRange(_selectedScheduledEntitiesToProcess.Where(item => _scheduledEntitiesToProcess.IndexOf(item) >= insertionIndex));
                    afterDroppedScheduledEntitiesToProcess.Sort((a, b) => _scheduledEntitiesToProcess.IndexOf(b).CompareTo(_scheduledEntitiesToProcess.IndexOf(a)));

                    // First move the items that are above the drop index so that all the items are together at the drop index
                    MoveSelectedScheduledItemsToProcess(insertionIndex - 1, beforeDroppedScheduledEntitiesToProcess, true);

                    // Then move the items that are at or below the drop index down so that all the items are together at the drop index
                    MoveSelectedScheduledItemsToProcess(insertionIndex, afterDroppedScheduledEntitiesToProcess, false);

                    // Double check that the selected collection is propagated to the list
                    _selectedScheduledEntitiesToProcess.Reset(beforeDroppedScheduledEntitiesToProcess.Concat(afterDroppedScheduledEntitiesToProcess));
                }

                // End the data changes
                EndDataChanges();
            }
        }

        private void MoveSelectedUnscheduledItemsToProcess(int newIndex, List<ISchedulableCalendarEntry> itemsToMove, bool moveItemsDown)
        {
            // Set the value to add
            int indexIncrement = moveItemsDown ? 1 : -1;

            // Move the items
            foreach (ISchedulableCalendarEntry item in itemsToMove)
            {
                int currentIndex = _unscheduledEntitiesToProcess.IndexOf(item);
                // The item is walked one slot at a time. Each step moves the neighbour it is
                // passing in the opposite direction, which keeps the index arithmetic simple while
                // the list changes. If currentIndex starts on the wrong side of newIndex, this
                // loop never reaches newIndex.
                while (currentIndex != newIndex)
                {
                    // Adjust the index, we move each item one at a tme just to make it easy to handle the indexs
                    // each time we move an item we could add or delete other items from the collection so we can't really calcuate the index ahead of time
                    currentIndex += indexIncrement;
                    ChangeOrderOfUnscheduledItemsToProcess(new List<ISchedulableCalendarEntry> { _unscheduledEntitiesToProcess[currentIndex] }, moveItemsDown, out var _);
                }

                // The last item is where the drop index is
                _unscheduledEntitiesToProcess[newIndex] = item;
            }
        }

        private void MoveSelectedScheduledItemsToProcess(int newIndex, List<IScheduledCalendarEntry> itemsToMove, bool moveItemsDown)
        {
            // Set the value to add
            int indexIncrement = moveItemsDown ? 1 : -1;

            // Move the items
            foreach (IScheduledCalendarEntry item in itemsToMove)
            {
                int currentIndex = _scheduledEntitiesToProcess.IndexOf(item);
                while (currentIndex != newIndex)
                {
                    // Adjust the index, we move each item one at a tme just to make it easy to handle the indexs
                    // each time we move an item we could add or delete other items from the collection so we can't really calcuate the index ahead of time
                    currentIndex += indexIncrement;
                    ChangeOrderOfScheduledItemsToProcess(new List<IScheduledCalendarEntry> { _scheduledEntitiesToProcess[currentIndex] }, moveItemsDown, out var _);
                }

                // The last item is where the drop index is
                _scheduledEntitiesToProcess[newIndex] = item;
            }
        }

        /// <summary>
        /// Determines whether [can process items].
        /// </summary>
        /// <returns>Returns true if process items can execute.  Otherwise false.</returns>
        private bool CanProcessItems()
        {
            if (_isBulkScheduling)
            {
                return _unscheduledEntitiesToProcess.Any();
            }
            else
            {
                return _scheduledEntitiesToProcess.Any();
            }
        }

        private void ProcessItems()
        {
            // Validate before we process the items
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules.Any())
            {
                string message = LormeNix.Common.Resources.Resource.CommonValidationErrorMessage;
                _commonDialogService.ShowErrorMessages(message, brokenRules);
                return;
            }

            // The process list is deselected before the worker starts, because the worker removes
            // processed items from that list.
            DeselectAllItemsToProcess();

            // The view suspends its collection updates while the worker changes the lists, and
            // they are resumed after the modal progress dialog closes.
            _bulkSchedulingView.BeginCollectionChanges();

            BusinessObjectType ownerType;

            // Entry could be a ProcessInstruction but we need to group by the OperationInstructionTask
            if (_calendar.SchedulingLevel == BusinessObjectType.OperationInstructionTask || _calendar.SchedulingLevel == BusinessObjectType.ProcessInstruction)
            {
                ownerType = BusinessObjectType.OperationInstructionTask;
            }
            // Entry could be a ComponentGroup but we need to group by the Component
            else if (_calendar.SchedulingLevel == BusinessObjectType.Component || _calendar.SchedulingLevel == BusinessObjectType.ComponentGroup)
            {
                ownerType = BusinessObjectType.Component;
            }
            // Otherwise group by the scheduling level itself
            else
            {
                ownerType = _calendar.SchedulingLevel;
            }

            string progressDialogTitle;

            if (_isBulkScheduling)
            {
                progressDialogTitle = Resource.Scheduling_BulkScheduling_Function_Scheduling;
            }
            else
            {
                progressDialogTitle = Resource.Scheduling_BulkScheduling_Function_Rescheduling;
            }

            ProgressDialogWindowViewModelInitArgs initArgs = new ProgressDialogWindowViewModelInitArgs(progressDialogTitle, string.Empty, true, false, 0, 0, 0);
            IProgressDialogWindowViewModel progressDialog = _commonDialogService.CreateProgressDialog(initArgs, ProcessItemsDoWork, null, null);

            BulkSchedulingProcessArgs args = new BulkSchedulingProcessArgs(ownerType, progressDialog);
            progressDialog.BackgroundWorker.RunWorkerAsync(args);
            // ShowDialog blocks until the progress dialog closes, so args.Errors and
            // HasProcessedItems are complete before they are read below.
            progressDialog.View.ShowDialog();

            _bulkSchedulingView.EndCollectionChanges();

            // Check if we had any errors
            if (args.Errors.Any())
            {
                // Get the ownername for each set of errors
                IEnumerable<(long, string)> ownerNames = _scheduledEntityManagerBC.GetOwnerReferencesByIds(ownerType, args.Errors.Keys.Select(x => x.Owner_Id).Distinct());

                // Show a message and the errors
                string mainMessage = string.Format(Resource.Scheduling_BulkScheduling_ErrorsMainMessage, ownerType.ToDisplayString());
                List<string> errorList = new List<string>();
                foreach (KeyValuePair<ScheduledEntityDetails, List<BrokenRule>> error in args.Errors)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (BrokenRule errorMessage in error.Value)
                    {
                        sb.AppendLine(errorMessage.ErrorMessage);
                    }

                    // A missing owner name shows as an empty prefix. Servicing periods have owner
                    // id 0.
                    errorList.Add(string.Format("{0}: {1}", ownerNames.FirstOrDefault(id => id.Item1 == error.Key.Owner_Id).Item2 ?? string.Empty, sb.ToString()));
                }
                _commonDialogService.ShowErrorMessages(mainMessage, errorList);
            }
            else
            {
                _hasProcessedItems = args.HasProcessedItems;

                // Show message that everything processed ok
                string mainMessage = Resource.Scheduling_BulkScheduling_AllItemsProcessedOK;
                _commonDialogService.ShowInformationMessage(mainMessage);

                // The window closes only when every item succeeded.
                Cleanup();

                OnRequestClose();
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. Scheduling calls are marshalled to the UI thread
        /// through SmartDispatcher.Invoke, but the process lists are still changed from this
        /// thread.
        /// </summary>
        private void ProcessItemsDoWork(object sender, DoWorkEventArgs e)
        {
            BulkSchedulingProcessArgs args = e.Argument as BulkSchedulingProcessArgs;

            // Bulk scheduling ignores _isSchedulingItems. In rescheduling, that flag picks between
            // new dates and a shift by days.
            if (IsBulkScheduling)
            {
                DoScheduleItems(args);
            }
            else if (_isSchedulingItems)
            {
                DoRescheduleItems(args);
            }
            else
            {
                DoMoveItems(args);
            }
        }

        private void DoScheduleItems(BulkSchedulingProcessArgs args)
        {
            if (!_unscheduledEntitiesToProcess.Any())
            {
                return;
            }

            // Create a list of the schedulable entities that passed validation
            List<(ISchedulableCalendarEntry, ScheduledEntityDetails)> groupedScheduledEntities = new List<(ISchedulableCalendarEntry, ScheduledEntityDetails)>();

            // Loop through all the schedulable entities
            int itemCount = 0;
            int entitiesToProcess = _unscheduledEntitiesToProcess.Count();
            foreach (var uEnt in _unscheduledEntitiesToProcess)
            {
                itemCount++;
                args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_SchedulingItems_Stage1ProgressText, itemCount, entitiesToProcess);

                var itemErrors = new List<BrokenRule>();

                long id;
                Guid ownerId;
                long ownerDatabaseId;
                switch (uEnt)
                {
                    case SchedulableEntity se:
                        id = se.DatabaseId.Value;
                        ownerId = se.OwnerID;
                        ownerDatabaseId = se.OwnerDbId;
                        break;
                    case ServicingPeriod sp:
                        id = sp.DatabaseId.Value;
                        ownerId = Guid.Empty;
                        ownerDatabaseId = 0;
                        break;
                    default:
                        // Entries that are neither a SchedulableEntity nor a ServicingPeriod are
                        // skipped without an error and stay in the list.
                        continue;
                }

                // The details object is the key into args.Errors, so a stage-one error and a
                // stage-three error for the same item are merged under one entry.
                ScheduledEntityDetails scheduledEntityDetails = new ScheduledEntityDetails(id, Guid.Empty, string.Empty, args.OwnerType, ownerId, ownerDatabaseId);

                switch (uEnt)
                {
                    case SchedulableEntity unscheduledEntity:
                        {
                            bool schedulableEntityArchivedOrPurged = _controller.IsScheduleItemFromAnArchivedOrPurgedEntity(unscheduledEntity);

                            if (schedulableEntityArchivedOrPurged)
                            {
                                itemErrors.Add(new BrokenRule(Resource.UnscheduledEntity_FromArchivedPurgedOTCannotBeScheduled));
                            }
                            else
                            {
                                if (unscheduledEntity.OwnerType == BusinessObjectType.Component)
                                {
                                    // Only Component-owned entries are checked for an entity lock;
                                    // if a lock is found, its message becomes the error.
                                    if (_schedulingService.CheckForEntityLock(unscheduledEntity, out string msg))
                                    {
                                        itemErrors.Add(new BrokenRule(msg));
                                    }
                                }
                            }

                            if (itemErrors.Any())
                            {
                                if (args.Errors.ContainsKey(scheduledEntityDetails))
                                {
                                    args.Errors[scheduledEntityDetails].AddRange(itemErrors);
                                }
                                else
                                {
                                    args.Errors.Add(scheduledEntityDetails, itemErrors);
                                }
                            }
                            else
                            {
                                groupedScheduledEntities.Add((unscheduledEntity, scheduledEntityDetails));
                            }
                            break;
                        }
                    case ServicingPeriod unscheduledServicePeriod:
                        {
                            groupedScheduledEntities.Add((unscheduledServicePeriod, scheduledEntityDetails));
                            break;
                        }
                }
            }

            // Now we need to create a list of dates to move the items to
            // Get the number of days we need for all the entities to schedule
            int numDays = (int)Math.Ceiling(groupedScheduledEntities.Count / (double)_scheduleItemsQtyPerDay);

            // Create a list of dates for us to move the entities to
            DateTime nextDateToUse = _scheduleItemsStartDate;
            List<DateTime> listOfDateToUse = new List<DateTime>();

            args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_SchedulingItems_Stage2ProgressText);
            for (int d = 0; d < numDays; d++)
            {
                // Skip to the next work day
                if (!_dateResolutionUtility.IsWorkDay(nextDateToUse, _facility.Id, _workDayScheduleId))
                {
                    nextDateToUse = _dateResolutionUtility.GetNextWorkDay(nextDateToUse.Date, _facility.Id, _workDayScheduleId);
                }

                listOfDateToUse.Add(nextDateToUse);

                // Move to the next day
                nextDateToUse = nextDateToUse.AddDays(_scheduleItemsDayFrequency);
            }

            // Now get a collection of all the items scheduled in all of the dates we could possibley use for scheduling the work
            Dictionary<DateTime, IGrouping<DateTime, IScheduledCalendarEntry>> existingScheduledItems = GetScheduledItemsForTimePeriod(listOfDateToUse.FirstOrDefault(), listOfDateToUse.LastOrDefault())
                .GroupBy(x => x.ScheduledDate.Date).ToDictionary(x => x.Key);

            // Now schedule the items into the determined dates
            int itemsCounted = 0;
            foreach (DateTime date in listOfDateToUse)
            {
                args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_SchedulingItems_Stage3ProgressText, itemsCounted + 1, numDays);

                // List of the scheduled items for the date we are using
                List<IScheduledCalendarEntry> existingScheduledItemsForNewDate = new List<IScheduledCalendarEntry>();

                // See if we have any existing scheduled items for the new date
                if (existingScheduledItems.TryGetValue(date, out var scheduledItems))
                {
                    existingScheduledItemsForNewDate.AddRange(scheduledItems);
                }

                // Get the new items to schedule and schedule them
                foreach ((ISchedulableCalendarEntry slEnt, ScheduledEntityDetails details) in groupedScheduledEntities.Skip(itemsCounted * _scheduleItemsQtyPerDay).Take(_scheduleItemsQtyPerDay))
                {
                    var itemErrors = new List<BrokenRule>();
                    try
                    {
                        switch (slEnt)
                        {
                            case SchedulableEntity unscheduledEntity:
                                {
                                    (SchedulingLockAndRefreshStatus RefreshStatus, string Message) refreshStatus = default;

                                    {
                                        SmartDispatcher.Invoke(() =>
                                        {
                                            refreshStatus =
                                                _schedulingService.Schedule(unscheduledEntity, date, _controller.GetWorkStationForSchedulableEntity(unscheduledEntity).Id, null, _calendar, _facility.Id, existingScheduledItemsForNewDate, null);
                                        });

                                        // Here, success is a Success status, or any other status
                                        // with an empty message, as in the other branches.
                                        // Only in that case is owner data synced, and the
                                        // sync's errors replace the list.
                                        if (refreshStatus.RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus.Message))
                                        {
                                            itemErrors.Add(new BrokenRule(refreshStatus.Message));
                                        }
                                        else
                                        {
                                            itemErrors = _controller.SyncOwnerData(unscheduledEntity, syncOperations: false, syncJI: false);
                                        }
                                    }
                                    break;
                                }
                            case ServicingPeriod unscheduledServicePeriod:
                                {
                                    (SchedulingLockAndRefreshStatus RefreshStatus, string Message) refreshStatus = default;

                                    {
                                        SmartDispatcher.Invoke(() =>
                                        {
                                            refreshStatus =
                                                _servicingPeriodManagerBC.Schedule(unscheduledServicePeriod,
                                                date, _allWorkStations[unscheduledServicePeriod.WorkStationsID].Id, null,
                                                _calendar, _facility.Id, existingScheduledItemsForNewDate, false);
                                        });

                                        // Servicing periods use a different success test: any
                                        // status other than Success that comes with a message is
                                        // an error.
                                        if (refreshStatus.RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus.Message))
                                        {
                                            itemErrors.Add(new BrokenRule(refreshStatus.Message));
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        itemErrors.Add(new BrokenRule(string.Format(Resource.Scheduling_BulkScheduling_ExceptionErrorMessage, ex.Message)));
                    }
                    finally
                    {
                        // This always runs, so exceptions are recorded per item and the next item
                        // is still processed. Only items that succeeded are removed from the
                        // process list, which leaves the failures for another attempt.
                        if (itemErrors.Any())
                        {
                            if (args.Errors.ContainsKey(details))
                            {
                                args.Errors[details].AddRange(itemErrors);
                            }
                            else
                            {
                                args.Errors.Add(details, itemErrors);
                            }
                        }
                        else
                        {
                            // We are done with this one
                            _unscheduledEntitiesToProcess.Remove(slEnt);
                            args.HasProcessedItems = true;
                        }
                    }
                }
                itemsCounted++;
            }
        }

        private void DoRescheduleItems(BulkSchedulingProcessArgs args)
        {
            if (!_scheduledEntitiesToProcess.Any())
            {
                return;
            }

            // Create a dictionary of the scheduled entities grouped by date
            Dictionary<DateTime, List<IScheduledCalendarEntry>> groupedScheduledEntities = new Dictionary<DateTime, List<IScheduledCalendarEntry>>();
            // Items that pass the archive and trip checks are collected in process-list order.
            // That order sets which day each item lands on.
            List<(IScheduledCalendarEntry, ScheduledEntityDetails)> sortedScheduledEntities = new List<(IScheduledCalendarEntry, ScheduledEntityDetails)>();

            // Loop through all the scheduled entities
            int itemCount = 0;
            int entitiesToProcess = _scheduledEntitiesToProcess.Count();
            foreach (var sEnt in _scheduledEntitiesToProcess)
            {
                itemCount++;
                args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_ReschedulingItems_Stage1ProgressText, itemCount, entitiesToProcess);

                var itemErrors = new List<BrokenRule>();

                long id;
                Guid ownerId;
                long ownerDatabaseId;
                switch (sEnt)
                {
                    case ScheduledEntity se:
                        id = se.DatabaseId.Value;
                        ownerId = se.OwnerID;
                        ownerDatabaseId = se.OwnerDbId;
                        break;
                    case ServicingPeriod sp:
                        id = sp.DatabaseId.Value;
                        ownerId = Guid.Empty;
                        ownerDatabaseId = 0;
                        break;
                    default:
                        continue;
                }

                ScheduledEntityDetails scheduledEntityDetails = new ScheduledEntityDetails(id, Guid.Empty, string.Empty, args.OwnerType, ownerId, ownerDatabaseId);

                switch (sEnt)
                {
                    case ScheduledEntity scheduledEntity:
                        {
                            // Archived or purged items take priority over the trip error, so only
                            // one of the two messages is recorded per item.
                            bool operationArchivedOrPurged = _controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduledEntity);
                            bool operationPartOfATrip = _controller.IsScheduledItemPartOfATrip(scheduledEntity);

                            if (operationArchivedOrPurged)
                            {
                                itemErrors.Add(new BrokenRule(Resource.ScheduledEntity_FromArchivedPurgedOTCannotBeRescheduled));
                            }
                            else if (operationPartOfATrip)
                            {
                                itemErrors.Add(new BrokenRule(Resource.ScheduledEntity_OnATripAndCannotBeRescheduled));
                            }

                            if (itemErrors.Any())
                            {
                                if (args.Errors.ContainsKey(scheduledEntityDetails))
                                {
                                    args.Errors[scheduledEntityDetails].AddRange(itemErrors);
                                }
                                else
                                {
                                    args.Errors.Add(scheduledEntityDetails, itemErrors);
                                }
                            }
                            else
                            {
                                sortedScheduledEntities.Add((scheduledEntity, scheduledEntityDetails));
                            }
                            break;
                        }
                    case ServicingPeriod unscheduledServicePeriod:
                        {
                            sortedScheduledEntities.Add((unscheduledServicePeriod, scheduledEntityDetails));
                            break;
                        }
                }
            }

            // Now we need to create a list of dates to move the items to
            // Get the number of days we need for all the entities to schedule
            int numDays = (int)Math.Ceiling(sortedScheduledEntities.Count() / (double)_scheduleItemsQtyPerDay);

            // Create a list of dates for us to move the entities to
            DateTime dateBeingScheduled = _scheduleItemsStartDate;

            for (int d = 0; d < numDays; d++)
            {
                args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_ReschedulingItems_Stage2ProgressText, d + 1, numDays);

                // Skip to the next work day
                if (!_dateResolutionUtility.IsWorkDay(dateBeingScheduled, _facility.Id, _workDayScheduleId))
                {
                    dateBeingScheduled = _dateResolutionUtility.GetNextWorkDay(dateBeingScheduled.Date, _facility.Id, _workDayScheduleId);
                }

                // Get all the scheduled items for this date
                if (!groupedScheduledEntities.TryGetValue(dateBeingScheduled.Date, out List<IScheduledCalendarEntry> existingScheduledItemsForNewDate))
                {
                    existingScheduledItemsForNewDate = GetScheduledItemsForTimePeriod(dateBeingScheduled.Date, dateBeingScheduled.Date);
                    groupedScheduledEntities.Add(dateBeingScheduled.Date, existingScheduledItemsForNewDate);
                }

                foreach ((IScheduledCalendarEntry schEnt, ScheduledEntityDetails details) in sortedScheduledEntities.Skip(d * _scheduleItemsQtyPerDay).Take(_scheduleItemsQtyPerDay))
                {
                    var itemErrors = new List<BrokenRule>();

                    try
                    {
                        switch (schEnt)
                        {
                            case ScheduledEntity scheduledEntity:
                                {
                                    (IDictionary<Guid, (SchedulingLockAndRefreshStatus RefreshStatus, string Message)> refreshStatus, List<ScheduledEntity> additionalSplitEntities) =
                                        (null, null);
                                    additionalSplitEntities = new List<ScheduledEntity>();

                                        // Split pieces of the same owner on the same calendar unit
                                        // are passed along, taken from both the source list and
                                        // the batch, so the service can handle them together. An
                                        // item that appears in both lists is passed twice.
                                        if (scheduledEntity.IsSplit)
                                    {
                                        additionalSplitEntities.AddRange(_scheduledEntities.OfType<ScheduledEntity>().Where(se => se.DatabaseId != scheduledEntity.DatabaseId && se.CalendarUnitsDbID == scheduledEntity.CalendarUnitsDbID && se.OwnerDbId == scheduledEntity.OwnerDbId));
                                        additionalSplitEntities.AddRange(sortedScheduledEntities.Select(item => item.Item1).OfType<ScheduledEntity>().Where(se => se.DatabaseId != scheduledEntity.DatabaseId && se.CalendarUnitsDbID == scheduledEntity.CalendarUnitsDbID && se.OwnerDbId == scheduledEntity.OwnerDbId));
                                    }

                                    SmartDispatcher.Invoke(() =>
                                    {
                                        refreshStatus = _schedulingService.ScheduleResource(new List<ScheduledEntity> { scheduledEntity }, dateBeingScheduled.Date, null, _calendar, _facility.Id, _allWorkStations[scheduledEntity.WorkStationsID], additionalSplitEntities);
                                    });

                                    // A missing key in the result, or a failure without a message,
                                    // counts as success.
                                    if (refreshStatus.ContainsKey(scheduledEntity.Id) && refreshStatus[scheduledEntity.Id].RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus[scheduledEntity.Id].Message))
                                    {
                                        itemErrors.Add(new BrokenRule(refreshStatus[scheduledEntity.Id].Message));
                                    }
                                    break;
                                }
                            case ServicingPeriod unscheduledServicePeriod:
                                {
                                    (SchedulingLockAndRefreshStatus RefreshStatus, string Message) refreshStatus = default;
                                    var resEnts = new List<ServicingPeriod> { unscheduledServicePeriod };

                                    SmartDispatcher.Invoke(() =>
                                    {
                                        refreshStatus = _servicingPeriodManagerBC.Reschedule(resEnts,
                                                                                                     dateBeingScheduled.Date,
                                                                                                     null,
                                                                                                     _calendar,
                                                                                                     _facility.Id,
                                                                                                     existingScheduledItemsForNewDate.Concat(resEnts).ToList(),
                                                                                                     false);
                                    });

                                    if (refreshStatus.RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus.Message))
                                    {
                                        itemErrors.Add(new BrokenRule(refreshStatus.Message));
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        itemErrors.Add(new BrokenRule(string.Format(Resource.Scheduling_BulkScheduling_ExceptionErrorMessage, ex.Message)));
                    }
                    finally
                    {
                        if (itemErrors.Any())
                        {
                            if (args.Errors.ContainsKey(details))
                            {
                                args.Errors[details].AddRange(itemErrors);
                            }
                            else
                            {
                                args.Errors.Add(details, itemErrors);
                            }
                        }
                        else
                        {
                            // We are done with this one
                            _scheduledEntitiesToProcess.Remove(schEnt);
                            args.HasProcessedItems = true;
                        }
                    }
                }

                // The next date steps from the possibly shifted work day by the frequency.
                dateBeingScheduled = dateBeingScheduled.AddDays(_scheduleItemsDayFrequency);
            }
        }

        private void DoMoveItems(BulkSchedulingProcessArgs args)
        {
            if (!_scheduledEntitiesToProcess.Any())
            {
                return;
            }

            Dictionary<DateTime, List<IScheduledCalendarEntry>> groupedScheduledEntities = new Dictionary<DateTime, List<IScheduledCalendarEntry>>();
            // Remove items re-sorting issue. Users don't want to re-sorted when they are on Load Tracking point page.
            var scheduledEntities = new List<IScheduledCalendarEntry>(_scheduledEntitiesToProcess);

            int itemCount = 0;
            int entitiesToProcess = _scheduledEntitiesToProcess.Count();
            foreach (var sEnt in scheduledEntities)
            {
                itemCount++;
                args.ProgressDialogWindow.StatusText = String.Format(Resource.Scheduling_BulkScheduling_MovingItemsProgressText, itemCount, entitiesToProcess);

                var itemErrors = new List<BrokenRule>();

                ScheduledEntity scheduledEntity = sEnt as ScheduledEntity;
                ServicingPeriod unscheduledServicePeriod = sEnt as ServicingPeriod;

                // Determine the database id
                long id;
                Guid ownerId;
                long ownerDatabaseId;
                if (scheduledEntity != null)
                {
                    id = scheduledEntity.DatabaseId.Value;
                    ownerId = scheduledEntity.OwnerID;
                    ownerDatabaseId = scheduledEntity.OwnerDbId;
                }
                else if (unscheduledServicePeriod != null)
                {
                    id = unscheduledServicePeriod.DatabaseId.Value;
                    ownerId = Guid.Empty;
                    ownerDatabaseId = 0;
                }
                else
                {
                    continue;
                }

                ScheduledEntityDetails scheduledEntityDetails = new ScheduledEntityDetails(id, Guid.Empty, string.Empty, args.OwnerType, ownerId, ownerDatabaseId);

                if (scheduledEntity != null)
                {
                    bool operationArchivedOrPurged = _controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduledEntity);
                    bool operationPartOfATrip = _controller.IsScheduledItemPartOfATrip(scheduledEntity);

                    if (operationArchivedOrPurged)
                    {
                        itemErrors.Add(new BrokenRule(Resource.ScheduledEntity_FromArchivedPurgedOTCannotBeRescheduled));
                    }
                    else if (operationPartOfATrip)
                    {
                        itemErrors.Add(new BrokenRule(Resource.ScheduledEntity_OnATripAndCannotBeRescheduled));
                    }
                }

                if (itemErrors.Any())
                {
                    if (args.Errors.ContainsKey(scheduledEntityDetails))
                    {
                        args.Errors[scheduledEntityDetails].AddRange(itemErrors);
                    }
                    else
                    {
                        args.Errors.Add(scheduledEntityDetails, itemErrors);
                    }
                    // Rejected items keep their place in the list and are never moved.
                    continue; // We don't want to process moving an item if there is an error.
                }


                try
                {
                    // Get the date we are moving the item to
                    DateTime newDate = sEnt.ScheduledDate.AddDays(_moveItemsDaysToMove);

                    // Skip to the next work day
                    if (!_dateResolutionUtility.IsWorkDay(newDate, _facility.Id, _workDayScheduleId))
                    {
                        newDate = _dateResolutionUtility.GetNextWorkDay(newDate.Date, _facility.Id, _workDayScheduleId);
                    }

                    // Get all the scheduled items for this date
                    if (!groupedScheduledEntities.TryGetValue(newDate.Date, out List<IScheduledCalendarEntry> existingScheduledItemsForNewDate))
                    {
                        existingScheduledItemsForNewDate = GetScheduledItemsForTimePeriod(newDate.Date, newDate.Date);
                        groupedScheduledEntities.Add(newDate.Date, existingScheduledItemsForNewDate);
                    }

                    // Just move the individual item
                    if (scheduledEntity != null)
                    {
                        (IDictionary<Guid, (SchedulingLockAndRefreshStatus RefreshStatus, string Message)> refreshStatus, List<ScheduledEntity> additionalSplitEntities) =
                            (null, null);
                        additionalSplitEntities = new List<ScheduledEntity>();

                            if (scheduledEntity.IsSplit)
                        {
                            additionalSplitEntities.AddRange(_scheduledEntities.OfType<ScheduledEntity>().Where(se => se.DatabaseId != scheduledEntity.DatabaseId && se.CalendarUnitsDbID == scheduledEntity.CalendarUnitsDbID && se.OwnerDbId == scheduledEntity.OwnerDbId));
                            // This lookup uses the full copy, so it includes items that were
                            // already moved in this run.
                            additionalSplitEntities.AddRange(scheduledEntities.OfType<ScheduledEntity>().Where(se => se.DatabaseId != scheduledEntity.DatabaseId && se.CalendarUnitsDbID == scheduledEntity.CalendarUnitsDbID && se.OwnerDbId == scheduledEntity.OwnerDbId));
                        }
                        SmartDispatcher.Invoke(() =>
                        {
                            refreshStatus = _schedulingService.ScheduleResource(new List<ScheduledEntity> { scheduledEntity }, newDate, null, _calendar, _facility.Id, _allWorkStations[scheduledEntity.WorkStationsID], additionalSplitEntities);
                        });

                        if (refreshStatus.ContainsKey(scheduledEntity.Id) && refreshStatus[scheduledEntity.Id].RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus[scheduledEntity.Id].Message))
                        {
                            itemErrors.Add(new BrokenRule(refreshStatus[scheduledEntity.Id].Message));
                        }
                    }
                    // Just move items for the specific work station for this servicing period
                    else if (unscheduledServicePeriod != null)
                    {
                        (SchedulingLockAndRefreshStatus RefreshStatus, string Message) refreshStatus = default;
                        SmartDispatcher.Invoke(() =>
                        {
                            refreshStatus = _servicingPeriodManagerBC.Reschedule(new List<ServicingPeriod> { unscheduledServicePeriod },
                                                                                                             newDate.Date,
                                                                                                             null,
                                                                                                             _calendar,
                                                                                                             _facility.Id,
                                                                                                             existingScheduledItemsForNewDate.Concat(new[] { unscheduledServicePeriod }).ToList(),
                                                                                                             false);
                        });

                        if (refreshStatus.RefreshStatus != SchedulingLockAndRefreshStatus.Success && !string.IsNullOrWhiteSpace(refreshStatus.Message))
                        {
                            itemErrors.Add(new BrokenRule(refreshStatus.Message));
                        }
                    }
                }
                catch (Exception ex)
                {
                    itemErrors.Add(new BrokenRule(string.Format(Resource.Scheduling_BulkScheduling_ExceptionErrorMessage, ex.Message)));
                }

                if (itemErrors.Any())
                {
                    if (args.Errors.ContainsKey(scheduledEntityDetails))
                    {
                        args.Errors[scheduledEntityDetails].AddRange(itemErrors);
                    }
                    else
                    {
                        args.Errors.Add(scheduledEntityDetails, itemErrors);
                    }
                }
                else
                {
                    // We are done with this one
                    _scheduledEntitiesToProcess.Remove(sEnt);
                    args.HasProcessedItems = true;
                }
            }
        }

        private void OnCloseClicked()
        {
            // Confirm that we want to close the dialog if we have unprocessed items
            bool needToCloseWindow = true;
            // Closing asks for confirmation only while the active process list still has items.
            // Cleanup runs only when the window really closes.
            if ((IsBulkScheduling && _unscheduledEntitiesToProcess.Any()) || (!IsBulkScheduling && _scheduledEntitiesToProcess.Any()))
            {
                if (ConfirmCloseWithUnprocessedItems() != MessageBoxEx.ResultValue.Yes)
                {
                    needToCloseWindow = false;
                }
            }

            if (needToCloseWindow)
            {
                Cleanup();

                OnRequestClose();
            }
        }

        /// <summary>
        /// The window-close path only cancels when the user declines; Cleanup is not called here.
        /// </summary>
        private void OnXButtonClicked(CancelEventArgs e)
        {
            // Confirm that we want to close the dialog if we have unprocessed items
            if ((IsBulkScheduling && _unscheduledEntitiesToProcess.Any()) || (!IsBulkScheduling && _scheduledEntitiesToProcess.Any()))
            {
                if (ConfirmCloseWithUnprocessedItems() != MessageBoxEx.ResultValue.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        private MessageBoxEx.ResultValue ConfirmCloseWithUnprocessedItems()
        {
            string function;
            string message;
            if (IsBulkScheduling)
            {
                function = Resource.Scheduling_BulkScheduling_Function_Scheduling;
                message = Resource.Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToSchedule;
            }
            else
            {
                function = Resource.Scheduling_BulkScheduling_Function_Rescheduling;
                // In rescheduling, the message follows the chosen mode: reschedule or move.
                if (_isSchedulingItems)
                {
                    message = Resource.Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToReschedule;
                }
                else
                {
                    message = Resource.Scheduling_BulkScheduling_ConfirmCloseWithItemsReadyToMove;
                }
            }

            return _commonDialogService.ShowConfirmationMessage(message, function);
        }

        #endregion Private Methods
    }
}
