/*
 * Backs the scheduling module's available-items panel, where users schedule, reschedule, move and
 * edit calendar entries. Most state lives in the injected ISchedulingController. The view model
 * exposes the controller's collections and selections to the view and turns commands,
 * double-clicks, drops and grid edits into controller and business-manager calls. Grid edits work
 * through PropertyChanged subscriptions on the SchedulingAttributesInfo items of the selected
 * schedulable entity. Each subscription keeps an undo action in _disposables, so the handler can
 * be detached and re-attached around its own writes. Auto-scheduling runs on a task under a
 * progress dialog and queues its calendar changes back to the dispatcher.
 */
using AsyncCommand = DevExpress.Mvvm.AsyncCommand;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Gadgets.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Main;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Scheduling.UI.Dialogs;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Services;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Unity;
using Unity.Resolution;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessManagers.WorkStations;
using Common = LormeNix.Common;
using System.Collections.Concurrent;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// View model for one available-items panel. More than one panel can exist at once:
    /// ProcessDroppedObject compares the facility of the panel a drag came from with this panel's
    /// facility before moving entries between facilities.
    /// </summary>
    public class AvailableItemsViewModel : EmptyViewModel
    {
        private readonly IUnityContainer _container;
        private readonly ISchedulingController _controller;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        /// <summary>
        /// Holds one unsubscribe action for each SchedulingAttributesInfo that
        /// OnSchedulableEntityPropertyChanged is attached to. The actions are run and the list is
        /// cleared before every new round of subscriptions and whenever the selection becomes null,
        /// so one attribute is not attached to the handler more than once.
        /// </summary>
        private readonly List<Action> _disposables = new List<Action>();
        private readonly IEventAggregator _eventAggregator;
        private readonly DelegateCommand<IList> _doubleClickCommand;
        private readonly DelegateCommand<IList> _sendToMapCommand;
        private readonly DelegateCommand<ISchedulableCalendarEntry> _openProjectWindowCommand;
        private readonly DelegateCommand<IList> _openSingleProjectWindowCommand;
        private readonly DelegateCommand<object> _refreshSchedulingAttributesInfoCommand;
        private readonly DelegateCommand<string> _sendEmailCommand;
        private readonly ICommand _filterChangedCommand;
        private readonly AsyncCommand _autoScheduleCommand;
        /// <summary>
        /// Created with ProcessDroppedObject as its callback, so items dropped on the panel reach
        /// that method through the validator exposed as DropTargetValidator.
        /// </summary>
        private readonly SchedulingDropValidator _dropValidator;
        private readonly IGadgetsDialogService _gadgetsDialogService;
        private readonly DelegateCommand<UIElement> _previewMouseLeftButtonDownCommand;
        /// <summary>
        /// Tracking points returned by the date-mover review dialog after a tracking-point date
        /// edit. RefreshTrackingPointAttributesInfo reads this list to refresh every matching
        /// attribute at once. Both date paths in OnSchedulableEntityPropertyChanged clear it first,
        /// so it only ever holds the result of the latest date edit.
        /// </summary>
        private readonly List<TrackingPoint> _affectedTrackingPoints = new List<TrackingPoint>();
        private readonly TrackingPointMessenger _trackingPointMessenger;
        private readonly AuditManager _auditManager;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IProjectsDialogService _projectsDialogService;
        private readonly AutoScheduler _autoScheduler;
        private readonly ITrackingPointUpdater _trackingPointUpdater;
        private readonly ShellService _shellService;
        /// <summary>
        /// Which list the panel shows. It selects the source of the auto-schedule target, the
        /// bulk-scheduling mode and the tooltip text. It is reset from the controller's initial
        /// mode on calendar change and whenever that observable raises PropertyChanged.
        /// </summary>
        private AvailableItemsDisplayMode _displayMode;
        private readonly IEditBusinessObjectPermission _permission;
        private bool _isBulkUpdating;
        private readonly SchedulingModuleDialogService _schedulingModuleDialogService;
        private readonly DelegateCommand _bulkSchedulingCommand;
        /// <summary>
        /// Non-null only while a bulk-scheduling window opened by this view model is open.
        /// CanBulkScheduleOrReschedule returns false while it is set, so a second window cannot be
        /// opened until BulkSchedulingWindowClosed clears it.
        /// </summary>
        private IBulkSchedulingWindow _bulkSchedulingWindow;

        /// <summary>
        /// Every dependency comes through the constructor, for the container to supply. Besides
        /// storing them, the constructor builds the commands, subscribes to the controller's
        /// CalendarChanged and installs ResolveFacilityId as the auditor's facility resolver. It
        /// then raises the initial display-mode property and subscribes to it, and asks the
        /// controller for production values.
        /// </summary>
        public AvailableItemsViewModel(IUnityContainer container, ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC, IEventAggregator eventAggregator, GadgetsDialogService gadgetsDialogService, TrackingPointMessenger messenger, AuditManager auditManager, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder, ICommonDialogService commonDialogService, AutoScheduler autoScheduler, IProjectsDialogService projectsDialogService, ITrackingPointUpdater trackingPointUpdater, ShellService shellService, IEditBusinessObjectPermission permission, SchedulingModuleDialogService schedulingModuleDialogService)
        {
            _container = container;
            _controller = controller;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            _eventAggregator = eventAggregator;
            _gadgetsDialogService = gadgetsDialogService;
            _dropValidator = new SchedulingDropValidator(_controller, ProcessDroppedObject);
            _doubleClickCommand = new DelegateCommand<IList>(DoubleClick);
            // The CanExecute predicate needs at least one SchedulableEntity in the selection. A
            // selection that holds only servicing periods or other calendar entries leaves the
            // command disabled. OpenSingleProjectWindowCommand below uses the same rule.
            _sendToMapCommand = new DelegateCommand<IList>(SendToMap, x => x != null && x.OfType<SchedulableEntity>().Any());
            _openProjectWindowCommand = new DelegateCommand<ISchedulableCalendarEntry>(OpenProject);
            _openSingleProjectWindowCommand = new DelegateCommand<IList>(OpenSingleProject, x => x != null && x.OfType<SchedulableEntity>().Any());
            _autoScheduleCommand = new AsyncCommand(AutoSchedule);
            _controller.CalendarChanged += ControllerCalendarChanged;
            _trackingPointMessenger = messenger;
            _auditManager = auditManager;
            // Assigns the resolver delegate on the auditor reached through the injected
            // AuditManager. From then on, facility ids for audit records come from this view
            // model's current facility calendar.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            _reportingSelectionApi = reportingSelectionApi;
            _reportingContextBuilder = reportingContextBuilder;
            // A filter change only marks the controller's filter as out of date. Nothing here
            // applies the filter itself.
            _filterChangedCommand = new DelegateCommand(() => _controller.IsFilterUpToDate.Value = false);
            _refreshSchedulingAttributesInfoCommand = new DelegateCommand<object>(RefreshTrackingPointAttributesInfo);
            _sendEmailCommand = new DelegateCommand<string>(SendEmail);
            _previewMouseLeftButtonDownCommand = new DelegateCommand<UIElement>(PreviewMouseLeftButtonDown);
            // Bulk scheduling has a CanExecute predicate that depends on the open window and on
            // permissions. RaiseCanExecuteChanged is called wherever either of them changes:
            // calendar change, window open and window close.
            _bulkSchedulingCommand = new DelegateCommand(BulkScheduleOrReschedule, CanBulkScheduleOrReschedule);
            _commonDialogService = commonDialogService;
            _projectsDialogService = projectsDialogService;
            _autoScheduler = autoScheduler;
            _trackingPointUpdater = trackingPointUpdater;
            _shellService = shellService;
            _permission = permission;
            _schedulingModuleDialogService = schedulingModuleDialogService;

            // Announces the controller's display-mode observable to bindings before subscribing to
            // it. After this, every PropertyChanged raised by that observable copies its value
            // into DisplayMode.
            OnPropertyChanged(() => InitialAvailableItemsDisplayMode);
            InitialAvailableItemsDisplayMode.PropertyChanged += InitialAvailableItemsDisplayMode_PropertyChanged;

            _controller.GetProductionValues();
        }

        /// <summary>
        /// Reads and writes the controller's selection. The setter does nothing when the value is
        /// unchanged. A new non-null entity gets the attribute-edit handler attached to all its
        /// attributes, after the old subscriptions are undone. Null only undoes the old
        /// subscriptions, because there are no attributes to attach to. The archived/purged flag is
        /// raised as well, since it is computed from this selection.
        /// </summary>
        public LormeNix.ProjectManagement.BusinessEntities.Scheduling.ISchedulableCalendarEntry SelectedSchedulableEntity
        {
            get { return _controller.SelectedSchedulableEntity.Value; }
            set
            {
                if (_controller.SelectedSchedulableEntity.Value != value)
                {
                    _controller.SelectedSchedulableEntity.Value = value;
                    if (value != null)
                    {
                        AddCalendarAttributesEvent();
                    }
                    else
                    {
                        foreach (var disposable in _disposables)
                        {
                            disposable();
                        }

                        _disposables.Clear();
                    }

                    OnPropertyChanged(() => SelectedSchedulableEntity);
                    OnPropertyChanged(() => SelectedSchedulableEntityIsArchivedOrPurged);
                }
            }
        }

        /// <summary>
        /// Asks the controller about the current selection after an `as` cast, so an entry that
        /// does not implement IScheduleItemInfo is passed as null.
        /// </summary>
        public bool SelectedSchedulableEntityIsArchivedOrPurged
        {
            get { return _controller.IsScheduleItemFromAnArchivedOrPurgedEntity(SelectedSchedulableEntity as IScheduleItemInfo); }
        }

        public ObservableObject<IScheduledItem> SelectedScheduledItem
        {
            get { return _controller.SelectedScheduledItem; }
        }

        public ObservableCollection<IScheduledItem> SelectedScheduledItems
        {
            get { return _controller.SelectedScheduledItems; }
        }

        public ObservableCollection<ISchedulableCalendarEntry> SelectedUnscheduledItems
        {
            get { return _controller.SelectedUnscheduledItems; }
        }

        public bool SelectedScheduledItemIsArchivedOrPurged
        {
            get { return _controller.IsScheduleItemFromAnArchivedOrPurgedEntity(SelectedScheduledItem.Value as IScheduleItemInfo); }
        }

        /// <summary>
        /// Reaches the controller through the Controller property; it is the same object as
        /// _controller.
        /// </summary>
        public ObservableObject<AvailableItemsDisplayMode> InitialAvailableItemsDisplayMode
        {
            get { return Controller.InitialAvailableItemsDisplayMode; }
        }

        public AvailableItemsDisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                // Set returns true only when the value changed. The tooltip text depends on the
                // mode, so it is raised only then.
                if (Set(ref _displayMode, value, () => DisplayMode))
                {
                    OnPropertyChanged(() => BulkSchedulingToolTip);
                }
            }
        }

        /// <summary>
        /// Lists every value of the enum, in the order Enum.GetValues returns them, for the view to
        /// offer as choices.
        /// </summary>
        public IEnumerable<AvailableItemsDisplayMode> DisplayModes
        {
            get { return Enum.GetValues(typeof(AvailableItemsDisplayMode)).Cast<AvailableItemsDisplayMode>(); }
        }

        public ObservableObject<bool> HideCompleted
        {
            get { return _controller.HideCompleted; }
        }

        public ObservableObject<bool> IsFilterEnabled
        {
            get { return _controller.IsFilterEnabled; }
        }

        public ObservableObject<bool> IsFilterUpToDate
        {
            get { return _controller.IsFilterUpToDate; }
        }

        /// <summary>
        /// Computed from the controller's current facility calendar and not cached.
        /// ControllerCalendarChanged raises it explicitly, because a calendar switch can change the
        /// answer.
        /// </summary>
        public bool IsAutoSchedulingEnabled
        {
            get { return SelectedFacilityCalendar.AutoScheduleSettings.IsEnabled; }
        }

        public EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntities
        {
            get { return _controller.ScheduledEntities; }
        }

        public EnhancedObservableCollection<ISchedulableCalendarEntry> UnscheduledEntities
        {
            get { return _controller.UnscheduledEntities; }
        }

        public EnhancedObservableCollection<IScheduledCalendarEntry> FilteredScheduledEntities
        {
            get { return _controller.FilteredScheduledEntities; }
        }

        public FacilityCalendar SelectedFacilityCalendar
        {
            get { return _controller.FacilityCalendar; }
        }

        public ICommand DoubleClickCommand
        {
            get { return _doubleClickCommand; }
        }

        public ICommand FilterChangedCommand
        {
            get { return _filterChangedCommand; }
        }

        public ICommand SendToMapCommand
        {
            get { return _sendToMapCommand; }
        }

        public ICommand OpenProjectWindowCommand
        {
            get { return _openProjectWindowCommand; }
        }

        public ICommand OpenSingleProjectWindowCommand
        {
            get { return _openSingleProjectWindowCommand; }
        }

        public ICommand RefreshSchedulingAttributesInfoCommand
        {
            get { return _refreshSchedulingAttributesInfoCommand; }
        }

        public DropTargetValidator DropTargetValidator
        {
            get { return _dropValidator; }
        }

        public ObservableCollection<WorkStation> SelectedWorkstations
        {
            get { return _controller.SelectedWorkStations; }
        }

        public ICommand SendEmailCommand
        {
            get { return _sendEmailCommand; }
        }

        public AsyncCommand AutoScheduleCommand
        {
            get { return _autoScheduleCommand; }
        }

        public Calendar SelectedCalendar
        {
            get { return _controller.Calendar; }
        }

        public ISchedulingController Controller
        {
            get { return _controller; }
        }

        public ICommand PreviewMouseLeftButtonDownCommand
        {
            get { return _previewMouseLeftButtonDownCommand; }
        }

        public bool IsBulkUpdating
        {
            get { return _isBulkUpdating; }
            set
            {
                Set(ref _isBulkUpdating, value, "IsBulkUpdating");
            }
        }

        public ICommand BulkSchedulingCommand
        {
            get { return _bulkSchedulingCommand; }
        }

        /// <summary>
        /// Unscheduled mode gives the bulk-scheduling text and Scheduled mode the bulk-rescheduling
        /// text. Any other mode gives null, which leaves no tooltip text. This matches
        /// BulkScheduleOrReschedule, which schedules only in Unscheduled mode.
        /// </summary>
        public string BulkSchedulingToolTip
        {
            get
            {
                if (DisplayMode == AvailableItemsDisplayMode.Unscheduled)
                {
                    return Resource.Scheduling_BulkScheduling_ToolTip;
                }

                if (DisplayMode == AvailableItemsDisplayMode.Scheduled)
                {
                    return Resource.Scheduling_BulkRescheduling_ToolTip;
                }

                return null;
            }
        }

        /// <summary>
        /// Filter predicate for scheduled entries. Anything that is not an IScheduledCalendarEntry
        /// is rejected. An entry is shown only when it is neither completed-and-hidden nor outside
        /// the selected workstations.
        /// </summary>
        public bool ShowScheduledEntity(object entity)
        {
            IScheduledCalendarEntry scheduledQuote = entity as IScheduledCalendarEntry;

            bool shouldShowCalendarEntry = scheduledQuote != null && !IsCompleteAndShouldBeHidden(scheduledQuote) && NotHiddenByWorkstation(scheduledQuote);

            return shouldShowCalendarEntry;
        }

        /// <summary>
        /// Returns true only when the controller, the item and the column data are all present, the
        /// item is not from an archived or purged entity, and the permission service grants Full
        /// permission. Any lesser permission level gives false.
        /// </summary>
        public bool CanEdit(IScheduleItemInfo scheduleItem, SchedulingBusinessPropertyGridColumnData columnData)
        {
            var val = false;
            if (_controller != null && scheduleItem != null && columnData != null)
            {
                val = !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduleItem);

                if (val)
                {
                    // The edit request identifies the owning business object by its
                    // business-object id, database id and owner type. It also carries the
                    // logged-in user, the item's facility and the grid column's property, so
                    // permission can differ per column.
                    var boId = BusinessObjectIdMapper.ToBusinessObjectId(scheduleItem.OwnerType);
                    var ownerId = scheduleItem.OwnerDbId;
                    var ownerType = (Enum)scheduleItem.OwnerType;
                    var key = new EntityKey(boId, ownerId, ownerType);
                    var loggedInUserId = LogonAPI.Instance.CurrentlyLoggedInUserId;
                    // An item without a facility is checked against Guid.Empty as its facility id.
                    var facilityId = scheduleItem.FacilitiesID ?? Guid.Empty;
                    var request = new EditBusinessObjectRequest(key, loggedInUserId, facilityId, columnData.Property);
                    val = _permission.CanEdit(request) == BusinessObjectPermission.Full;
                }
            }

            return val;
        }

        /// <summary>
        /// Auto-schedules the selected item. In Scheduled mode the target is the selected scheduled
        /// item and its workstation. In any other mode it is the selected SchedulableEntity and the
        /// workstation the controller assigns to it. Servicing periods, other entry types and items
        /// from archived or purged entities return with no action. The capacity search and the
        /// queuing of schedule changes run inside a task. After it finishes, the calendar moves to
        /// the date found for the current calendar.
        /// </summary>
        private async Task AutoSchedule()
        {
            // Filled through the out parameter of GetWorkStationCapacities. Each key is a calendar
            // id, matched against the controller's active calendars, and each value carries a
            // capacity date and a workstation id.
            var capacities = new Dictionary<Guid, WorkStationCapacity>();

            // These locals are captured by the task lambda and read again after the await.
            // schedulingUnit decides whether navigation happens. finalDate starts at the selected
            // date and is replaced by the capacity date found for the current calendar.
            ITrackableEntity trackableEntity = null;
            SchedulingUnit schedulingUnit = null;
            IScheduleItemInfo scheduledItemInfo = null;
            Guid? workStationId = default(Guid?);
            var finalDate = _controller.SelectedDate.Value;

            if (DisplayMode == AvailableItemsDisplayMode.Scheduled)
            {
                scheduledItemInfo = SelectedScheduledItem.Value as IScheduleItemInfo;
                if (_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduledItemInfo))
                {
                    return;
                }

                var scheduledEntity = SelectedScheduledItem.Value as ScheduledEntity;

                // The null-conditional gives a null workstation id when the selected scheduled
                // item is not a ScheduledEntity. That null is then passed on to the capacity
                // calculation.
                workStationId = scheduledEntity?.WorkStationsID;
            }
            else
            {
                if (SelectedSchedulableEntity is ServicingPeriod)
                {
                    return;
                }

                var schedulableItem = SelectedSchedulableEntity as SchedulableEntity;

                if (schedulableItem != null)
                {
                    scheduledItemInfo = schedulableItem;
                    if (_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(scheduledItemInfo))
                    {
                        return;
                    }

                    var ws = _controller.GetWorkStationForSchedulableEntity(schedulableItem);
                    workStationId = ws?.Id;
                }
                else
                {
                    return;
                }
            }

            // The task is created unstarted, so the await further down can only complete once the
            // task has been run. Nothing in this method starts it; it is handed to
            // ShowProgressDialog.
            var asyncTask = new Task<AutoScheduleResult>(() =>
            {
                trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(scheduledItemInfo.OwnerType, scheduledItemInfo.OwnerDbId);

                // The scheduling unit for the calendar being shown is looked up first.
                // FirstOrDefault gives null when the trackable entity has no unit for it.
                schedulingUnit = trackableEntity.SchedulingUnitsCollection.FirstOrDefault(x => x.CalendarID == SelectedCalendar.Id);

                var result = _autoScheduler.GetWorkStationCapacities(schedulingUnit, trackableEntity, SelectedCalendar, SelectedFacilityCalendar, workStationId, out capacities);
                if (result.Result == AutoScheduleResultStatus.Success)
                {
                    // Handles each calendar that reported capacity. First throws if a key is not
                    // among the controller's active calendars. schedulingUnit is reassigned on
                    // each pass, so after the loop it holds the unit of the last calendar handled.
                    foreach (var capacity in capacities)
                    {
                        var calendar = _controller.ActiveCalendars.First(x => x.Id == capacity.Key);

                        schedulingUnit = trackableEntity.SchedulingUnitsCollection.FirstOrDefault(x => x.CalendarID == capacity.Key);

                        var scheduledEntities = new List<IScheduledCalendarEntry>();
                        ScheduledEntity scheduledEntity = null;
                        // For the calendar on screen in Scheduled mode, the controller's in-memory
                        // scheduled list and the selected item are reused. Every other calendar is
                        // queried for entries of this scheduling unit, and the first
                        // ScheduledEntity found counts as the existing booking.
                        if (calendar.Id == _controller.Calendar.Id && DisplayMode == AvailableItemsDisplayMode.Scheduled)
                        {
                            scheduledEntities.AddRange(_controller.ScheduledEntities);
                            scheduledEntity = scheduledItemInfo as ScheduledEntity;
                        }
                        else
                        {
                            scheduledEntities.AddRange(_scheduledEntityManagerBC.GetScheduledEntitiesByCalendarUnitsId(calendar.Id, new List<long>{schedulingUnit.DatabaseId.Value}));
                            scheduledEntity = scheduledEntities.OfType<ScheduledEntity>().FirstOrDefault();
                        }

                        if (scheduledEntity != null)
                        {
                            // Only dates are compared, and an entry moves only to an earlier day.
                            // Example: booked on the 12th with capacity found on the 10th, it is
                            // rescheduled to the 10th. With capacity on the 14th, or on the 12th
                            // itself, nothing is queued.
                            if (capacity.Value.CapacityDate.Date < scheduledEntity.ScheduledDate.Date)
                            {
                                // We need to reschedule on the UI thread                           
                                SmartDispatcher.BeginInvoke(() => _controller.Reschedule(new List<ScheduledEntity>{scheduledEntity}, capacity.Value.CapacityDate, null, calendar.Id, scheduledEntities));
                            }
                        }
                        else
                        {
                            // An entity with no booking on that calendar is looked up among the
                            // calendar's unscheduled entities for this facility, by owner id. It
                            // is scheduled on the workstation named by the capacity.
                            var schedulableEntity = _scheduledEntityManagerBC.GetUnscheduledEntities(calendar, SelectedFacilityCalendar.FacilitiesId).FirstOrDefault(x => x.OwnerID == trackableEntity.Id);
                            if (schedulableEntity != null)
                            {
                                var workStation = _controller.AllWorkStations[capacity.Value.WorkStationId];

                                // We need to schedule on the UI thread
                                SmartDispatcher.BeginInvoke(() => _controller.Schedule(schedulableEntity, capacity.Value.CapacityDate, workStation, default(int?), calendar.Id, scheduledEntities));
                            }
                            else
                            {
                                // This return ends the whole task at once. Schedule and reschedule
                                // calls already queued for earlier calendars are not withdrawn,
                                // and the refresh after the loop is not queued.
                                return new AutoScheduleResult(AutoScheduleResultStatus.Failure, Resource.AutoSchedule_Failure_CannotFindSchedulableEntity);
                            }
                        }

                        if (calendar.Id == _controller.Calendar.Id)
                        {
                            // Only the calendar on screen decides where the view navigates
                            // afterwards; capacity dates of other calendars do not move finalDate.
                            finalDate = capacity.Value.CapacityDate;
                        }
                    }

                    // Queued after every per-calendar schedule or reschedule call, and only when
                    // the capacity search succeeded. A failure status skips the whole loop and
                    // this refresh.
                    SmartDispatcher.BeginInvoke(() => _controller.Refresh(true));
                }

                return result;
            });

            _commonDialogService.ShowProgressDialog(asyncTask, Resource.AutoSchedule_ProgressWindowTitle, Resource.AutoSchedule_ProgressStatusText, 500, false);

            // A fault in the task body is rethrown here as the task's AggregateException, before
            // the await.
            if (asyncTask.IsFaulted && asyncTask.Exception != null)
            {
                throw asyncTask.Exception;
            }

            var autoScheduleResult = await asyncTask;

            // Any status other than Success goes to the auto-scheduler's result handler, and the
            // calendar view is not moved.
            if (autoScheduleResult.Result != AutoScheduleResultStatus.Success)
            {
                _autoScheduler.HandleResult(autoScheduleResult);

                return;
            }

            // Navigation needs a scheduling unit from the last calendar handled. It moves the date
            // range and selected date to finalDate, then selects the scheduled entity with the
            // same owner id. FirstOrDefault gives null when none is found in the controller's
            // list.
            if (schedulingUnit != null)
            {
                _controller.ChangeCalendarDateRange(finalDate);
                _controller.SelectedDate.Value = finalDate;
                _controller.SelectedScheduledItem.Value = _controller.ScheduledEntities.OfType<ScheduledEntity>().FirstOrDefault(x => x.OwnerID == scheduledItemInfo.OwnerID);
            }
        }

        /// <summary>
        /// Maps twelve business object types to their entity classes. Every other value gives null.
        /// </summary>
        private Type GetTypeFromBusinessObjectType(BusinessObjectType businessObjectType)
        {
            switch (businessObjectType)
            {
                case BusinessObjectType.BandingPack:
                    return typeof(BandingPack);
                case BusinessObjectType.InvoiceGroup:
                    return typeof(InvoiceGroup);
                case BusinessObjectType.Item:
                    return typeof(Item);
                case BusinessObjectType.MultiQuote:
                    return typeof(MultiQuote);
                case BusinessObjectType.OrderTransaction:
                    return typeof(OrderTransaction);
                case BusinessObjectType.ProjectDeliveryGroup:
                    return typeof(ProjectDeliveryGroup);
                case BusinessObjectType.ProjectProductionGroup:
                    return typeof(ProjectProductionGroup);
                case BusinessObjectType.SealGroup:
                    return typeof(SealGroup);
                case BusinessObjectType.Structure:
                    return typeof(Structure);
                case BusinessObjectType.StructureDeliveryGroup:
                    return typeof(StructureDeliveryGroup);
                case BusinessObjectType.StructureProductionGroup:
                    return typeof(StructureProductionGroup);
                case BusinessObjectType.SupplierGroup:
                    return typeof(SupplierGroup);
                default:
                    return null;
            }
        }

        /// <summary>
        /// While trips are not showing, a calendar change resets the panel. It selects the first
        /// unscheduled entity, or null when there is none, and returns DisplayMode to the initial
        /// mode. It then raises the calendar-dependent properties, re-checks the bulk command and
        /// re-raises the event to this view model's own listeners. While trips are showing, the
        /// handler instead unsubscribes itself. Nothing here subscribes it again, so later calendar
        /// changes no longer reach this view model.
        /// </summary>
        private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            if (!_controller.IsTripsShowing.Value)
            {
                SelectedSchedulableEntity = _controller.UnscheduledEntities.FirstOrDefault();
                DisplayMode = _controller.InitialAvailableItemsDisplayMode.Value;

                OnPropertyChanged(() => SelectedCalendar);
                OnPropertyChanged(() => IsAutoSchedulingEnabled);

                _bulkSchedulingCommand.RaiseCanExecuteChanged();

                CalendarChanged.RaiseEvent(sender, e);
            }
            else
            {
                _controller.CalendarChanged -= ControllerCalendarChanged;
            }
        }

        /// <summary>
        /// Re-raised from the controller's CalendarChanged with the controller's sender and
        /// arguments, and only while trips are not showing.
        /// </summary>
        public event EventHandler<CalendarChangedEventArgs> CalendarChanged;

        /// <summary>
        /// Runs for any PropertyChanged raised by an attribute of the selected schedulable entity;
        /// e.PropertyName is not checked. The edit is saved to the business entity that owns the
        /// attribute. Which path runs depends on the attribute's metadata: tracking point values,
        /// order-transaction payment type or category, project or structure category, user-defined
        /// values, scheduling unit size, or structure estimator and designer. Other properties fall
        /// through with no save. The wait cursor is shown throughout, and the finally block
        /// re-attaches handlers whatever happened.
        /// </summary>
        private void OnSchedulableEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                bool setLockOnTrackableEntity = false;

                SchedulingAttributesInfo info = sender as SchedulingAttributesInfo;
                BusinessPropertyMetadata businessProperty = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);

                // A blank value is accepted only for date properties, where it clears the
                // tracking-point date, for user-defined field values and for tracking-point
                // selection lists. Any other blank value, such as an emptied text entry, skips the
                // save completely.
                if (!string.IsNullOrWhiteSpace(info.Value)
                    || (string.IsNullOrWhiteSpace(info.Value) && (businessProperty.DataType == typeof(DateTime) || businessProperty.Id == Metadata.UserDefinedFieldBusinessPropertyValue))
                    || (string.IsNullOrWhiteSpace(info.Value) && businessProperty.Id == Metadata.TrackingPointBusinessPropertySelectionList))
                {
                    GroupManagerBC gmbc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                    ProjectManagerBC partialProjectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
                    OrderTransactionManagerBC otmbc = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                    StructureManagerBC smbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

                    // Detaches the handler from every attribute of the selection before any save.
                    // Values written back during the save cannot then re-enter this method. The
                    // finally block attaches the handlers again.
                    RemoveEventsFromSelectedCalendarItem();

                    // An attribute with owner id 0 has nothing to save. Returning here still runs
                    // the finally block, which restores the handlers detached just above.
                    if (info.OwnerId == 0)
                    {
                        return;
                    }

                    BusinessObjectMetadata businessObject = Metadata.GetBusinessObjectMetadata(info.MetaDataObjectID);
                    ItemManagerBC imbc = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                    // The owner id is resolved for the calendar's scheduling level. The two
                    // helpers below turn it into the order-transaction and structure database ids
                    // that some later paths use.
                    long entityOwnerId = _scheduledEntityManagerBC.GetEntityOwnerId(info, SelectedCalendar.SchedulingLevel);

                    long orderTransactionDatabaseId = GetOrderTransactionDatabaseIdFromInfo(info, entityOwnerId, gmbc);
                    long structureDBId = GetStructureDatabaseIdFromInfo(info, entityOwnerId, gmbc, imbc);

                    ITrackableEntity trackableEntity;
                    AuditTarget auditTarget;
                    bool auditOtherEntitiesToo = true;

                    // Tracking-point attributes first load the trackable entity. When the tracking
                    // point's database id resolves to non-zero, the owner is reloaded as a clone:
                    // its order transaction for order transactions, structures and items, or the
                    // group itself for project and structure groups. The tracking point is then
                    // edited on that copy. Order transactions, structures and groups get an audit
                    // target wrapping the entity. Items get none and turn off auditing of other
                    // entities. Any other owner type keeps the first loaded entity and no audit
                    // target.
                    if (businessObject.IsBusinessObjectType(typeof(TrackingPoint)))
                    {
                        trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(info.OwnerType, entityOwnerId);
                        auditTarget = null;
                        auditOtherEntitiesToo = true;

                        // get cloned ot
                        var configureTrackingPointId = _scheduledEntityManagerBC.GetTrackingPointDbId(info, info.OwnerType, entityOwnerId);
                        if (configureTrackingPointId != 0)
                        {
                            if (info.OwnerType == BusinessObjectType.OrderTransaction)
                            {
                                bool otLocked;
                                // GetOrderTransactionIdByEntity returns a nullable pair. Its Value
                                // gives the order-transaction database id, and its Key is passed
                                // as GetClonedOrderTransaction's third argument. Calling .Value on
                                // the nullable throws when no pair is found.
                                trackableEntity = otmbc.GetClonedOrderTransaction(entityOwnerId, out otLocked, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy((OrderTransaction)trackableEntity, true));
                            }
                            else if (info.OwnerType == BusinessObjectType.Structure)
                            {
                                bool otLocked;
                                long structureOtDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value.Value;
                                OrderTransaction ot = otmbc.GetClonedOrderTransaction(structureOtDatabaseId, out otLocked, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureOtDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                trackableEntity = ot.Structures.Single(s => s.DatabaseId == entityOwnerId);
                                auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy((Structure)trackableEntity, true));
                            }
                            else if (info.OwnerType == BusinessObjectType.ProjectDeliveryGroup || info.OwnerType == BusinessObjectType.ProjectProductionGroup || info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
                            {
                                // get cloned group
                                trackableEntity = gmbc.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType));
                                auditTarget = new AuditTarget(BusinessEntityProxy.CreateProxy((Group)trackableEntity, true));
                            }
                            else if (info.OwnerType == BusinessObjectType.Item)
                            {
                                bool otLocked;
                                long itemOtDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value.Value;
                                OrderTransaction ot = otmbc.GetClonedOrderTransaction(itemOtDatabaseId, out otLocked, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(itemOtDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                trackableEntity = ot.Structures.SelectMany(s => s.Items).Single(i => i.DatabaseId == entityOwnerId);
                                auditOtherEntitiesToo = false;
                            }

                            // Single requires exactly one tracking point with the configured
                            // database id on the loaded entity. The clone is what gets edited, and
                            // it is passed on to the updater.
                            TrackingPoint trackingPoint = ((TrackingPoint)trackableEntity.TrackingPoints.Single(tp => tp.DatabaseId == configureTrackingPointId).Clone());

                            // get def for tp, and open rules
                            TrackingPointDefinitionManagerBC tpdbc = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
                            // The tracking-point item is resolved from the container with each
                            // constructor argument overridden. Dependent tracking points are not
                            // processed and the operation cannot be cancelled.
                            var tpi = _container.Resolve<TrackingPointItem>(new ParameterOverride("definition", tpdbc.Get(trackingPoint.TrackingPointDefinitionId, null, false)), new ParameterOverride("trackingPoint", trackingPoint), new ParameterOverride("trackableEntity", trackableEntity), new ParameterOverride("trackingPointUpdater", _trackingPointUpdater), new ParameterOverride("processDependentTrackingPoints", false), new ParameterOverride("cancellable", false));

                            IPropertyAuditContext propertyAuditContext = null;

                            // For date edits an audit context is built for TrackingPointDate. A
                            // blank value clears the date. Any other value is parsed and given the
                            // current time of day: a day plus a clock time of 14:30 becomes that
                            // day at 14:30 local time. It is then converted to UTC, adjusted for
                            // week-commencing definitions and marked completed. The date-mover
                            // review dialog then lists the affected tracking points. Each of them
                            // is updated, synced with its parent and children, and saved.
                            if (businessProperty.DataType == typeof(DateTime))
                            {
                                propertyAuditContext = AuditContext.CreateContext(trackingPoint, auditTarget).GetPropertyAuditContext("TrackingPointDate", trackingPoint.TrackingPointDefinitionId);

                                if (string.IsNullOrWhiteSpace(info.Value))
                                {
                                    trackingPoint.TrackingPointDate = null;
                                    _affectedTrackingPoints.Clear();
                                }
                                else
                                {
                                    var dateTimeString = Convert.ToDateTime(info.Value) + DateTime.Now.TimeOfDay;
                                    trackingPoint.TrackingPointDate = TrackingPointManagerBC.GetAdjustedDate(dateTimeString.ToUniversalTime(), tpi.Definition.IsWeekCommencingShown);
                                    trackingPoint.IsCompleted = true;
                                    _affectedTrackingPoints.Clear();
                                    // The wait cursor is lifted while the date-mover dialog is
                                    // open, so the user gets a normal pointer, and set again once
                                    // the dialog returns.
                                    Mouse.OverrideCursor = null;
                                    _affectedTrackingPoints.AddRange(_projectsDialogService.OpenDateMoverReviewDialog(trackableEntity, trackingPoint, _auditManager));
                                    Mouse.OverrideCursor = Cursors.Wait;

                                    var trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
                                    foreach (var affectedTrackingpoint in _affectedTrackingPoints)
                                    {
                                        trackingPointManagerBC.UpdateTrackingPoint(_trackingPointMessenger, affectedTrackingpoint, trackableEntity, _reportingSelectionApi, _reportingContextBuilder, null, false, false, null, null, true, false, false);
                                        var syncedTuple = trackingPointManagerBC.SyncParentChildren(affectedTrackingpoint);
                                        trackingPointManagerBC.SaveSync(syncedTuple.Item1, syncedTuple.Item2, trackableEntity, _trackingPointMessenger, _reportingSelectionApi, _reportingContextBuilder);
                                    }
                                }
                            }
                            else if (info.MetaDataPropertyID == Metadata.TrackingPointBusinessPropertyUser)
                            {
                                SearchCriteria criteria = new SearchCriteria();
                                criteria.Add(_controller.FacilityCalendar.FacilitiesId);
                                // The dedicated search lists active personnel for the calendar's
                                // facility. Column 0 is compared with the text the user chose and
                                // column 1 is the id stored. First throws when no row matches.
                                Guid personnelSkillId = (Guid)SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel, criteria).AsEnumerable().Where(x => x[0].ToString() == info.Value).First()[1];
                                trackingPoint.PersonnelId = personnelSkillId;
                            }
                            else if (info.MetaDataPropertyID == Metadata.TrackingPointBusinessPropertyIsCompleted)
                            {
                                // Convert.ToBoolean accepts "True" or "False" in any case, and
                                // throws FormatException for other text.
                                trackingPoint.IsCompleted = Convert.ToBoolean(info.Value);
                            }
                            else if (info.MetaDataPropertyID == Metadata.TrackingPointBusinessPropertyTextEntry)
                            {
                                trackingPoint.TextEntry = info.Value;
                            }
                            else if (info.MetaDataPropertyID == Metadata.TrackingPointBusinessPropertySelectionList)
                            {
                                // The selection-list category comes from the definition named by
                                // the attribute's first configuration id. Single needs exactly one
                                // list item whose Value equals the chosen text.
                                trackingPoint.SelectionListId = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(tpdbc.Get(info.ConfigurationID.First(), null, false).SelectionListCategoryId.Value).Single(li => li.Value == info.Value).Id;
                            }

                            // Every tracking-point path ends here. Only the date path supplies a
                            // property audit context; the others pass null.
                            _trackingPointUpdater.UpdateTrackingPoint(trackingPoint, trackableEntity, tpi, propertyAuditContext, auditOtherEntitiesToo, false, true);
                        }
                        else
                        {
                            MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.TrackingPoint_ValueNotSetTitle, Fusion.Resources.Resource.TrackingPoint_ValueNotSet);
                        }
                    }
                    else if (businessProperty.Id == Metadata.OrderTransactionBusinessPropertyPaymentType)
                    {
                        bool otLocked;
                        OrderTransaction ot = otmbc.GetClonedOrderTransaction(orderTransactionDatabaseId, out otLocked, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(orderTransactionDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);

                        // The order-transaction paths save only when the clone reports no lock. A
                        // locked transaction is skipped with no message at this point.
                        if (!otLocked)
                        {
                            // get value and set to ot                           
                            ot.PaymentMethod = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.MethodOfPayment, false).Single(li => li.Value == info.Value);
                            otmbc.Update(ot);
                        }
                    }
                    else if (businessProperty.Id == Metadata.OrderTransactionBusinessPropertyOTCategory)
                    {
                        bool otLocked;
                        OrderTransaction ot = otmbc.GetClonedOrderTransaction(orderTransactionDatabaseId, out otLocked, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(orderTransactionDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                        if (!otLocked)
                        {
                            ot.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.OrderCategory, false).Single(li => li.Value == info.Value);
                            otmbc.Update(ot);
                        }
                    }
                    else if (businessProperty.Id == Metadata.ProjectBusinessPropertyProjectCategory)
                    {
                        // The project is found through the order transaction's key and cloned.
                        // CheckEntityLock warns and blocks the update when another user holds a
                        // lock on it.
                        Project project = ((Project)partialProjectManagerBC.GetProjectByOrderTransactionId(OrderTransactionManagerBC.GetOrderTransactionIdByEntity(orderTransactionDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, null)).Clone() as Project;

                        setLockOnTrackableEntity = CheckEntityLock(project.Id);
                        if (!setLockOnTrackableEntity)
                        {
                            project.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, false).Single(li => li.Value == info.Value);
                            partialProjectManagerBC.Update(project);
                        }
                    }
                    else if (businessProperty.Id == Metadata.StructureBusinessPropertyStructureCategory)
                    {
                        // A structure category save needs two checks to pass: the structure's
                        // order transaction must not be locked, and the structure must not be
                        // locked by another user.
                        bool otLocked;
                        var structureOtId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDBId, BusinessObjectType.Structure.ToString()).Value;
                        OrderTransaction ot = otmbc.GetClonedOrderTransaction(structureOtId.Value, out otLocked, structureOtId.Key, true, true, true);

                        if (!otLocked)
                        {
                            Structure structure = ot.Structures.Single(s => s.DatabaseId == structureDBId);

                            setLockOnTrackableEntity = CheckEntityLock(structure.Id);
                            if (!setLockOnTrackableEntity)
                            {
                                structure.Category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.StructureCategory, false).Single(li => li.Value == info.Value);
                                smbc.Update(structure);
                            }
                        }
                    }
                    else if (businessProperty.Id == Metadata.UserDefinedFieldBusinessPropertyValue)
                    {
                        // The owner of the user-defined value is loaded per owner type. Order
                        // transactions, structures and items come from a cloned order transaction.
                        // The lock guid and the IUserDefinedValuesAccessible are taken from the
                        // object actually edited.
                        IUserDefinedValuesAccessible userDefinedValuesAccessible = null;
                        Guid entityLockGuid = Guid.Empty;
                        OrderTransaction ot = null;
                        Group groupMatchingUdf = null;
                        Project pro = null;

                        switch (info.OwnerType)
                        {
                            case BusinessObjectType.Project:
                                pro = ((Project)partialProjectManagerBC.Get(Guid.Empty, entityOwnerId, false)).Clone() as Project;
                                entityLockGuid = pro.Id;
                                long databaseId = pro.DatabaseId.Value;
                                userDefinedValuesAccessible = pro;
                                break;
                            case BusinessObjectType.OrderTransaction:
                                ot = otmbc.GetClonedOrderTransaction(entityOwnerId, out _, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                entityLockGuid = ot.Id;
                                long otDb = ot.DatabaseId.Value;
                                userDefinedValuesAccessible = ot;
                                break;
                            case BusinessObjectType.Structure:
                                long entityOtDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value.Value;
                                ot = otmbc.GetClonedOrderTransaction(entityOtDatabaseId, out _, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOtDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                Structure str = ot.Structures.Single(s => s.DatabaseId == entityOwnerId);
                                long structureDbId = str.DatabaseId.Value;
                                entityLockGuid = str.Id;
                                userDefinedValuesAccessible = str;
                                break;
                            case BusinessObjectType.ProjectDeliveryGroup:
                            case BusinessObjectType.ProjectProductionGroup:
                            case BusinessObjectType.StructureDeliveryGroup:
                            case BusinessObjectType.StructureProductionGroup:
                                groupMatchingUdf = gmbc.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType));
                                entityLockGuid = groupMatchingUdf.Id;
                                userDefinedValuesAccessible = groupMatchingUdf;
                                break;
                            case BusinessObjectType.Item:
                                long itemEntityOtDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value.Value;
                                ot = otmbc.GetClonedOrderTransaction(itemEntityOtDatabaseId, out _, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(itemEntityOtDatabaseId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                                Item itm = ot.Structures.SelectMany(s => s.Items).Single(i => i.DatabaseId == entityOwnerId);
                                entityLockGuid = itm.Id;
                                userDefinedValuesAccessible = itm;
                                break;
                        }

                        // CheckEntityLock shows its own warning, so a locked owner just skips the
                        // edit.
                        if (!CheckEntityLock(entityLockGuid))
                        {
                            // The user-defined value is matched on the attribute's first
                            // configuration id. SingleOrDefault gives null when the owner has none
                            // yet, and throws if it has more than one.
                            UserDefinedValue udv = userDefinedValuesAccessible.UserDefinedValues.SingleOrDefault(userDefinedValue => userDefinedValue.UserDefinedFieldId == info.ConfigurationID.First());
                            
                            // When the owner lacks the value, new values are added from the
                            // facility's user-defined field collection at the level matching the
                            // owner type, with that entity's formula calculators. This happens
                            // only when the entity is found in the entity cache. Broken rules are
                            // shown as an error, and the lookup is then repeated.
                            if (udv == null)
                            {
                                IList<BrokenRule> brokenRuleList = new List<BrokenRule>();
                                Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(_controller.CurrentFacility.Id, null, false);
                                UserDefinedFieldLevel level = new UserDefinedFieldLevel();
                                IEnumerable<LormeNix.Common.BusinessEntities.Formulas.IDynamicPropertyCalculator> calculators = default(IEnumerable<IDynamicPropertyCalculator>);
                                // Owner types without a case here keep the default level and a
                                // null calculator sequence.
                                switch (info.OwnerType)
                                {
                                    case BusinessObjectType.Project:
                                        level = UserDefinedFieldLevel.Project;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(pro);
                                        break;
                                    case BusinessObjectType.OrderTransaction:
                                        level = UserDefinedFieldLevel.OrderTransaction;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(ot);
                                        break;
                                    case BusinessObjectType.Structure:
                                        level = UserDefinedFieldLevel.Structure;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(userDefinedValuesAccessible as Structure);
                                        break;
                                    case BusinessObjectType.StructureProductionGroup:
                                        level = UserDefinedFieldLevel.StructureProductionGroup;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(groupMatchingUdf as StructureGroup);
                                        break;
                                    case BusinessObjectType.StructureDeliveryGroup:
                                        level = UserDefinedFieldLevel.StructureDeliveryGroup;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(groupMatchingUdf as StructureGroup);
                                        break;
                                    case BusinessObjectType.InvoiceGroup:
                                        level = UserDefinedFieldLevel.InvoiceGroup;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(groupMatchingUdf as InvoiceGroup);
                                        break;
                                    case BusinessObjectType.SupplierGroup:
                                        level = UserDefinedFieldLevel.SupplierGroup;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(groupMatchingUdf as SupplierGroup);
                                        break;
                                    case BusinessObjectType.Item:
                                        level = UserDefinedFieldLevel.Item;
                                        calculators = new DynamicPropertyCalculatorProvider().GetCalculators(userDefinedValuesAccessible as Item);
                                        break;
                                }

                                var originallyLockedEntity = LormeNix.Infrastructure.Entity.EntityCacheFactory.Instance.GetCache(userDefinedValuesAccessible.GetType()).GetValue(userDefinedValuesAccessible.Id);

                                if (originallyLockedEntity != null)
                                {
                                    brokenRuleList = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>().AddNewUserDefinedValuesToParent(facility.UserDefinedFieldCollection, level, userDefinedValuesAccessible, originallyLockedEntity as IUserDefinedValuesAccessible, facility.Id, calculators);
                                }

                                if (brokenRuleList != null && brokenRuleList.Any())
                                {
                                    MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRuleList);
                                }

                                udv = userDefinedValuesAccessible.UserDefinedValues.SingleOrDefault(userDefinedValue => userDefinedValue.UserDefinedFieldId == info.ConfigurationID.First());
                            }

                            if (udv != null)
                            {
                                // Selection-list fields store the matching list item's id.
                                // Employee fields map the chosen name through the active-personnel
                                // search to an employee id. Every other data type stores the text
                                // as entered.
                                if (udv.UserDefinedField.DataType == DataType.SelectionList)
                                {
                                    udv.ValueId = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().Get(info.ConfigurationID.First(), null, false).SelectionListCategoryId.Value).Single(li => li.Value == info.Value).Id;
                                }
                                else if (udv.UserDefinedField.DataType == DataType.Employee)
                                {
                                    SearchCriteria criteria = new SearchCriteria();
                                    criteria.Add(_controller.FacilityCalendar.FacilitiesId);
                                    Guid personnelSkillId = (Guid)SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel, criteria).AsEnumerable().Where(x => x[0].ToString() == info.Value).First()[1];
                                    Employee employee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByPersonnelId(personnelSkillId);
                                    udv.ValueId = employee.Id;
                                }
                                else
                                {
                                    udv.FieldValue = info.Value;
                                }

                                // Order transactions, structures and items are saved by updating
                                // the cloned order transaction that contains them. Structure
                                // groups go through SaveStructureGroup and projects through the
                                // project manager. Every remaining owner type is cast to
                                // ProjectGroup and saved as one.
                                if (info.OwnerType == BusinessObjectType.OrderTransaction || info.OwnerType == BusinessObjectType.Structure || info.OwnerType == BusinessObjectType.Item)
                                {
                                    otmbc.Update(ot);
                                }
                                else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
                                {
                                    gmbc.SaveStructureGroup(groupMatchingUdf as StructureGroup, null, groupMatchingUdf.ParentId, groupMatchingUdf.ParentDbId, null, Enumerable.Empty<HistoryRecord>(), out bool abortSave, out bool postContractSave);
                                }
                                else if (info.OwnerType == BusinessObjectType.Project)
                                {
                                    partialProjectManagerBC.Update(pro);
                                }
                                else
                                {
                                    gmbc.SaveProjectGroup(groupMatchingUdf as ProjectGroup, Enumerable.Empty<HistoryRecord>());
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.UserDefinedValue_ValueNotSetTitle, Fusion.Resources.Resource.UserDefinedValue_ValueNotSet);
                            }
                        }                        
                    }
                    else if (businessProperty.Id == Metadata.CalendarUnitBusinessPropertyUnitSize)
                    {
                        // For unit-size edits the owner of the scheduling unit is resolved,
                        // together with the guid used for the lock check. Structure groups also
                        // load their order transaction, and items are searched for among the
                        // component items of each structure.
                        ITrackableEntity schedulingUnitOwner = null;
                        Guid valueToCheckForLocking = Guid.Empty;
                        long entityDatabaseId;

                        OrderTransaction ot = null;
                        Group groupMatchingUdf = null;
                        if (info.OwnerType == BusinessObjectType.OrderTransaction)
                        {
                            ot = otmbc.GetClonedOrderTransaction((long)OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.OrderTransaction.ToString()).Value.Value, out _, OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.OrderTransaction.ToString()).Value.Key, true, true, true);
                            entityDatabaseId = ot.DatabaseId.Value;
                            valueToCheckForLocking = ot.Id;
                            schedulingUnitOwner = ot;
                        }
                        else if (info.OwnerType == BusinessObjectType.Structure)
                        {
                            var structureOtId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Structure.ToString()).Value;
                            ot = otmbc.GetClonedOrderTransaction(structureOtId.Value, out _, structureOtId.Key, true, true, true);
                            Structure structureMatchingUdf = ot.Structures.Single(s => s.DatabaseId == entityOwnerId);
                            entityDatabaseId = structureMatchingUdf.DatabaseId.Value;
                            valueToCheckForLocking = structureMatchingUdf.Id;
                            schedulingUnitOwner = structureMatchingUdf;
                        }
                        else if (info.OwnerType == BusinessObjectType.ProjectDeliveryGroup || info.OwnerType == BusinessObjectType.ProjectProductionGroup)
                        {
                            groupMatchingUdf = gmbc.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType)).Clone() as Group;
                            valueToCheckForLocking = groupMatchingUdf.Id;
                            schedulingUnitOwner = groupMatchingUdf;
                        }
                        else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
                        {
                            var groupType = BusinessObjectTypeToGroupType(info.OwnerType);
                            var databaseAndOtId = gmbc.GetOtDatabaseIdOfGroup(entityOwnerId, groupType);
                            ot = otmbc.GetClonedOrderTransaction(databaseAndOtId.Value, out _, databaseAndOtId.Key, false, true, true);
                            groupMatchingUdf = gmbc.GetGroupByIdAndType(entityOwnerId, groupType).Clone() as Group;
                            valueToCheckForLocking = groupMatchingUdf.Id;
                            schedulingUnitOwner = groupMatchingUdf;
                        }
                        else if (info.OwnerType == BusinessObjectType.Item)
                        {
                            var val = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, BusinessObjectType.Item.ToString()).Value;
                            ot = otmbc.GetClonedOrderTransaction(val.Value, out _, val.Key, true, true, true);

                            ComponentItem componentMatchingUdf = null;
                            // Searches structure by structure and stops at the first structure
                            // holding a component item with the owner id. SingleOrDefault throws
                            // if one structure holds more than one.
                            foreach (var structure in ot.Structures)
                            {
                                componentMatchingUdf = smbc.GetComponentItems(structure).SingleOrDefault(i => i.DatabaseId == entityOwnerId);
                                if (componentMatchingUdf != null)
                                {
                                    break;
                                }
                            }

                            valueToCheckForLocking = componentMatchingUdf.Id;
                            schedulingUnitOwner = componentMatchingUdf;
                        }

                        if (!CheckEntityLock(valueToCheckForLocking))
                        {
                            // The scheduling unit is the one whose calendar id equals the
                            // attribute's first configuration id. A missing unit and unparseable
                            // text each get their own warning.
                            SchedulingUnit schedulingUnit = schedulingUnitOwner.SchedulingUnitsCollection.SingleOrDefault(su => su.CalendarID == info.ConfigurationID.First());
                            if (schedulingUnit != null)
                            {
                                decimal unitValue;
                                // decimal.TryParse uses the current culture, so "2.5" parses as
                                // two and a half only where the period is the decimal separator.
                                if (decimal.TryParse(info.Value, out unitValue))
                                {
                                    schedulingUnit.UnitSize = unitValue;
                                    // The save routing follows the user-defined value branch.
                                    // Order transaction, structure and item owners update the
                                    // order transaction, structure groups are saved as such, and
                                    // every other owner is saved as a project group.
                                    if (info.OwnerType == BusinessObjectType.OrderTransaction || info.OwnerType == BusinessObjectType.Structure || info.OwnerType == BusinessObjectType.Item)
                                    {
                                        otmbc.Update(ot);
                                    }
                                    else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
                                    {
                                        gmbc.SaveStructureGroup(groupMatchingUdf as StructureGroup, null, groupMatchingUdf.ParentId, groupMatchingUdf.ParentDbId, null, Enumerable.Empty<HistoryRecord>(), out bool abortSave, out bool postContractSave);
                                    }
                                    else
                                    {
                                        gmbc.SaveProjectGroup(groupMatchingUdf as ProjectGroup, Enumerable.Empty<HistoryRecord>());
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSetTitle, Fusion.Resources.Resource.SchedulingUnitValue_InvalidNewValue);
                                }
                            }
                            else
                            {
                                MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSetTitle, Fusion.Resources.Resource.SchedulingUnitValue_ValueNotSet);
                            }
                        }
                    }
                    else if (businessProperty.Id == Metadata.StructureBusinessPropertyEstimator || businessProperty.Id == Metadata.StructureBusinessPropertyDesigner)
                    {
                        // get latest structure
                        bool otLocked;
                        var structureOtId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(structureDBId, BusinessObjectType.Structure.ToString()).Value;
                        OrderTransaction ot = otmbc.GetClonedOrderTransaction(structureOtId.Value, out otLocked, structureOtId.Key, true, true, true);

                        if (!otLocked)
                        {
                            Structure structure = ot.Structures.Single(s => s.DatabaseId == structureDBId);

                            setLockOnTrackableEntity = CheckEntityLock(structure.Id);
                            if (!setLockOnTrackableEntity)
                            {
                                // Estimator and designer edits choose the first skill item of the
                                // matching type from the Skills category. They then look up
                                // personnel with that skill by PersonnelName and store the
                                // PersonnelId on the structure. First throws when either lookup
                                // finds nothing.
                                ApplicationSelectionListCategory skillTypeApplicationSelectionList = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(ApplicationSelectionListCategoryType.Skills);
                                ApplicationSelectionListItem item = businessProperty.Id == Metadata.StructureBusinessPropertyEstimator ? skillTypeApplicationSelectionList.ApplicationSelectionListItems.First(x => x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SkillsEstimator) : skillTypeApplicationSelectionList.ApplicationSelectionListItems.First(x => x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SkillsDesigner);
                                var val = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().GetPersonnelBySkillType(item.Id).DefaultView.Cast<DataRowView>().First(x => x.Row.Field<string>("PersonnelName") == info.Value).Row.Field<Guid>("PersonnelId");

                                if (businessProperty.Id == Metadata.StructureBusinessPropertyEstimator)
                                {
                                    structure.EstimatorId = val;
                                }
                                else
                                {
                                    structure.DesignerId = val;
                                }

                                smbc.Update(structure);
                            }
                        }
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
                AddCalendarAttributesEvent();
            }
        }

        /// <summary>
        /// For an order-transaction owner the owner id is already the transaction id. For structure
        /// groups the group's parent structure is resolved to its order transaction. Every other
        /// owner type is looked up by its type name. Calling .Value on the lookup throws when no
        /// pair is found.
        /// </summary>
        private long GetOrderTransactionDatabaseIdFromInfo(SchedulingAttributesInfo info, long entityOwnerId, GroupManagerBC gmbc)
        {
            long orderTransactionDatabaseId;
            if (info.OwnerType == BusinessObjectType.OrderTransaction)
            {
                orderTransactionDatabaseId = entityOwnerId;
            }
            else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
            {
                orderTransactionDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(gmbc.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType)).ParentDbId, BusinessObjectType.Structure.ToString()).Value.Value;
            }
            else
            {
                orderTransactionDatabaseId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityOwnerId, info.OwnerType.ToString()).Value.Value;
            }

            return orderTransactionDatabaseId;
        }

        /// <summary>
        /// Gives the structure database id behind the attribute's owner. Any owner type other than
        /// a structure or structure group is treated as an item, and its structure is found through
        /// the item manager's foreign key.
        /// </summary>
        private long GetStructureDatabaseIdFromInfo(SchedulingAttributesInfo info, long entityOwnerId, GroupManagerBC gmbc, ItemManagerBC imbc)
        {
            long structureDBId;
            if (info.OwnerType == BusinessObjectType.Structure)
            {
                structureDBId = entityOwnerId;
            }
            else if (info.OwnerType == BusinessObjectType.StructureDeliveryGroup || info.OwnerType == BusinessObjectType.StructureProductionGroup)
            {
                // Looks up the group by its resolved owner id and owner type; only the parent id
                // is used.
                structureDBId = gmbc.GetGroupByIdAndType(entityOwnerId, BusinessObjectTypeToGroupType(info.OwnerType)).ParentDbId;
            }
            else
            {
                structureDBId = imbc.GetForeignKeyIdByItemsId(entityOwnerId).Value;
            }

            return structureDBId;
        }

        /// <summary>
        /// Detaches the handler from every attribute of the current selection but leaves
        /// _disposables as it is. Running those actions later is harmless, because removing a
        /// handler that is not attached does nothing.
        /// </summary>
        private void RemoveEventsFromSelectedCalendarItem()
        {
            foreach (SchedulingAttributesInfo info in _controller.SelectedSchedulableEntity.Value.AttributesInfoList)
            {
                info.PropertyChanged -= OnSchedulableEntityPropertyChanged;
            }
        }

        /// <summary>
        /// Runs and clears every recorded unsubscribe, then attaches the handler to each attribute
        /// of the current selection and records a matching unsubscribe. The selection must not be
        /// null. Each lambda captures its own loop variable, so each one detaches exactly the
        /// attribute it was made for.
        /// </summary>
        private void AddCalendarAttributesEvent()
        {
            foreach (var disposable in _disposables)
            {
                disposable();
            }

            _disposables.Clear();

            foreach (SchedulingAttributesInfo attributeInfo in _controller.SelectedSchedulableEntity.Value.AttributesInfoList)
            {
                attributeInfo.PropertyChanged += OnSchedulableEntityPropertyChanged;
                Action del = () => attributeInfo.PropertyChanged -= OnSchedulableEntityPropertyChanged;
                _disposables.Add(del);
            }
        }

        /// <summary>
        /// Five group-like business object types map to group types. Any other type yields the
        /// value cast from -1.
        /// </summary>
        private GroupType BusinessObjectTypeToGroupType(BusinessObjectType boType)
        {
            GroupType groupType = (GroupType)(-1);

            switch (boType)
            {
                case BusinessObjectType.ProjectDeliveryGroup:
                    groupType = GroupType.ProjectDeliveryGroup;
                    break;
                case BusinessObjectType.InvoiceGroup:
                    groupType = GroupType.Invoice;
                    break;
                case BusinessObjectType.ProjectProductionGroup:
                    groupType = GroupType.ProjectProductionGroup;
                    break;
                case BusinessObjectType.StructureDeliveryGroup:
                    groupType = GroupType.StructureDeliveryGroup;
                    break;
                case BusinessObjectType.StructureProductionGroup:
                    groupType = GroupType.StructureProductionGroup;
                    break;
            }

            return groupType;
        }

        /// <summary>
        /// Schedules the double-clicked entries on the date of the selected calendar item. Entries
        /// from archived or purged entities are dropped first. The workstation chosen in the
        /// controller is used for all entries when present; otherwise each entry falls back to its
        /// own default workstation. Handlers are detached from the scheduled entries' attributes.
        /// </summary>
        private void DoubleClick(IList selectedItems)
        {
            IEnumerable<ISchedulableCalendarEntry> schedulingUnits = selectedItems.OfType<ISchedulableCalendarEntry>().Where(x => !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x as IScheduleItemInfo)).ToList();
            if (schedulingUnits.Any())
            {
                IEnumerable<SchedulableEntity> schedulableEntities = schedulingUnits.OfType<SchedulableEntity>().ToList();

                if (schedulableEntities.Any())
                {
                    // Permission is checked once, with the first entity, and its result applies to
                    // every selected schedulable entity.
                    if (_controller.CheckPermissions(schedulableEntities.First(), CalendarTriggerType.ScheduleTrigger))
                    {
                        WorkStation workStation = _controller.GetWorkStationSelection();
                        foreach (var entity in schedulableEntities)
                        {
                            _controller.Schedule(entity, _controller.SelectedCalendarItem.Value.Date, workStation ?? _controller.GetWorkStationForSchedulableEntity(entity), null, null);

                            foreach (SchedulingAttributesInfo info in entity.AttributesInfoList)
                            {
                                info.PropertyChanged -= OnSchedulableEntityPropertyChanged;
                            }
                        }
                    }
                }

                // Servicing periods skip the permission check.
                var servicingPeriods = schedulingUnits.OfType<ServicingPeriod>().ToList();

                if (servicingPeriods.Any())
                {
                    WorkStation workStation = _controller.GetWorkStationSelection();
                    foreach (var servicingPeriod in servicingPeriods)
                    {
                        // Without a chosen workstation, a servicing period goes back to its own
                        // workstation, looked up in the controller's workstation map.
                        _controller.Schedule(servicingPeriod, _controller.SelectedCalendarItem.Value.Date, workStation ?? _controller.AllWorkStations[servicingPeriod.WorkStationsID], null);

                        foreach (SchedulingAttributesInfo info in servicingPeriod.AttributesInfoList)
                        {
                            info.PropertyChanged -= OnSchedulableEntityPropertyChanged;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the drop validator with the items dropped on this panel. Null gives no action.
        /// Dropping unschedules entries on the current calendar that are not archived or purged,
        /// and unschedules every scheduled servicing period. Schedulable entities of the current
        /// calendar move facility only when dragged from another available-items panel with a
        /// different facility and dropped onto this one.
        /// </summary>
        private void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems)
        {
            if (droppedItems == null)
            {
                return;
            }

            // With no calendar loaded the id is null, and the calendar filters below compare
            // against that null.
            Guid? calendarId = _controller.Calendar?.Id;

            // Look to see if any of the dropped items are currently scheduled, and - if so - remove 
            // them from their current position in the calendar.
            IEnumerable<ScheduledEntity> entitiesAlreadyScheduled = droppedItems.OfType<ScheduledEntity>().Where(x => x.CalendarID == calendarId && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x)).ToList();
            IEnumerable<ServicingPeriod> servicingPeriodsAlreadyScheduled = droppedItems.OfType<ServicingPeriod>().Where(sp => sp.IsScheduled).ToList();
            IEnumerable<SchedulableEntity> calendarEntries = droppedItems.OfType<SchedulableEntity>().Where(x => x.CalendarID == calendarId && !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x)).ToList();

            if (entitiesAlreadyScheduled.Any())
            {
                foreach (var entity in entitiesAlreadyScheduled)
                {
                    _controller.Unschedule(entity);
                }
            }

            if (servicingPeriodsAlreadyScheduled.Any())
            {
                foreach (var sp in servicingPeriodsAlreadyScheduled)
                {
                    _controller.Unschedule(sp);
                }
            }

            // Drag and drop is only really intended to move stuff around the calendar.
            if (calendarEntries.Any())
            {
                var dragSource = dropInfo.DragInfo.SourceControl;
                var dropTarget = dropInfo.TargetControl;

                if (dragSource != dropTarget)
                {
                    var avm = dragSource.DataContext as AvailableItemsViewModel;
                    if (avm != null && SelectedFacilityCalendar.FacilitiesId != avm.SelectedFacilityCalendar.FacilitiesId && dropTarget.DataContext == this)
                    {
                        _controller.MoveUnscheduledEntitiesToAnotherFacility(calendarEntries, SelectedFacilityCalendar.FacilitiesId);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the map for the selected schedulable entities. Each key uses the metadata of the
        /// calendar's scheduling level together with the entity's owner ids. When Type.GetType
        /// cannot resolve the metadata's type name, the metadata name is used instead. The map's
        /// query comes from the calendar's work-order template XML.
        /// </summary>
        private void SendToMap(IList selectedItems)
        {
            if (selectedItems != null)
            {
                BusinessObjectMetadata businessObject = Metadata.GetBusinessObjectMetadata(BusinessObjectIdMapper.ToBusinessObjectId(SelectedCalendar.SchedulingLevel));
                Type type = Type.GetType(businessObject.TypeName);

                IEnumerable<EntityKey> entities = selectedItems.OfType<SchedulableEntity>().Select(e => new EntityKey(businessObject.Id, e.OwnerDbId, e.OwnerID, type != null ? type.Name : businessObject.Name));
                QueryPacket packet = MetadataParser.GetPacketFromXML(SelectedCalendar.WorkOrderTemplate, false);

                _shellService.ShowMapWindow(packet, businessObject, entities);
            }
        }

        /// <summary>
        /// Publishes an open request for the owning entity, identified by owner id, owner database
        /// id and owner type name. The type pattern fails for null and for entries that are not
        /// SchedulableEntity, so those publish nothing.
        /// </summary>
        private void OpenProject(ISchedulableCalendarEntry schedulableCalendarEntry)
        {
            if (schedulableCalendarEntry is SchedulableEntity ws)
            {
                _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(ws.OwnerID, ws.OwnerDbId), ws.OwnerType.ToString(), Guid.Empty, null));
            }
        }

        /// <summary>
        /// Opens only the first SchedulableEntity in the selection. With none, OpenProject receives
        /// null and does nothing.
        /// </summary>
        private void OpenSingleProject(IList selectedItems)
        {
            if (selectedItems != null)
            {
                OpenProject(selectedItems.OfType<SchedulableEntity>().FirstOrDefault());
            }
        }

        /// <summary>
        /// Time-only properties show the short time and all others the short date, both formatted
        /// in the current culture.
        /// </summary>
        private string FormatTrackingPointValueString(SchedulingAttributesInfo info, DateTime trackingPointDate)
        {
            if (MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID).IsTime)
            {
                return trackingPointDate.ToShortTimeString();
            }

            return trackingPointDate.ToShortDateString();
        }

        /// <summary>
        /// Rewrites displayed tracking-point date values after an edit, using the cached copy of
        /// the trackable entity. It stops early for non-tracking-point attributes, uncached
        /// entities, properties that are not DateTime, and selections that are not
        /// SchedulableEntity. After a date-mover edit, each attribute whose first configuration id
        /// matches an affected tracking point's definition is refreshed. Otherwise only the given
        /// attribute is refreshed, from the cached tracking point.
        /// </summary>
        private void RefreshTrackingPointAttributesInfo(object element)
        {
            SchedulingAttributesInfo info = element as SchedulingAttributesInfo;

            if (info == null)
            {
                return;
            }

            var bo = Metadata.GetBusinessObjectMetadata(info.MetaDataObjectID);
            var isTrackingPointBusinessObject = bo.IsBusinessObjectType(typeof(TrackingPoint));
            if (!isTrackingPointBusinessObject)
            {
                return;
            }

            long entityOwnerId = _scheduledEntityManagerBC.GetEntityOwnerId(info, SelectedCalendar.SchedulingLevel);

            ITrackableEntity trackableEntity = _scheduledEntityManagerBC.GetTrackableEntity(info.OwnerType, entityOwnerId);
            ITrackableEntity cachedTrackableEntity = EntityCacheFactory.Instance.GetCache(trackableEntity.GetType()).GetValue(trackableEntity.Id) as ITrackableEntity;

            if (cachedTrackableEntity == null)
            {
                return;
            }

            BusinessPropertyMetadata businessProperty = MetadataParser.GetProperty(info.MetaDataObjectID, info.MetaDataPropertyID);
            if (businessProperty.DataType != typeof(DateTime))
            {
                return;
            }

            var unschedulingUnit = _controller.SelectedSchedulableEntity.Value as SchedulableEntity;
            if (unschedulingUnit != null)
            {
                IList<Tuple<SchedulingAttributesInfo, TrackingPoint>> tpcollection = new List<Tuple<SchedulingAttributesInfo, TrackingPoint>>();
                if (_affectedTrackingPoints.Any())
                {
                    foreach (var attri in unschedulingUnit.AttributesInfoList.Where(item => item.ConfigurationID.Any()))
                    {
                        var val = _affectedTrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == attri.ConfigurationID.First());
                        if (val != null)
                        {
                            tpcollection.Add(new Tuple<SchedulingAttributesInfo, TrackingPoint>(attri, val));
                        }
                    }
                }
                else
                {
                    long tpDbId = _scheduledEntityManagerBC.GetTrackingPointDbId(info, unschedulingUnit.OwnerType, entityOwnerId);
                    var item = cachedTrackableEntity.TrackingPoints.FirstOrDefault(tp => tp.DatabaseId == tpDbId);
                    tpcollection.Add(new Tuple<SchedulingAttributesInfo, TrackingPoint>(info, item));
                }

                foreach (var tuple in tpcollection)
                {
                    // The handler is detached around each write, so setting Value here refreshes
                    // the display without being saved again as a user edit.
                    tuple.Item1.PropertyChanged -= OnSchedulableEntityPropertyChanged;

                    // Dates are stored in UTC and shown in local time. A missing tracking point or
                    // date shows an empty string.
                    if (tuple.Item2 != null && tuple.Item2.TrackingPointDate != null)
                    {
                        tuple.Item1.Value = FormatTrackingPointValueString(tuple.Item1, tuple.Item2.TrackingPointDate.Value.ToLocalTime());
                    }
                    else
                    {
                        tuple.Item1.Value = string.Empty;
                    }

                    tuple.Item1.PropertyChanged += OnSchedulableEntityPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Hides an entry only when the hide-completed option is on and the entry is completed.
        /// </summary>
        private bool IsCompleteAndShouldBeHidden(IScheduledCalendarEntry scheduledCalendarEntry)
        {
            return HideCompleted.Value && scheduledCalendarEntry.IsCompleted;
        }

        /// <summary>
        /// Every entry passes while the controller is refreshing, and all pass when no workstation
        /// is selected. Otherwise an entry needs a workstation in the selection: with A and B
        /// selected, an entry on C is hidden.
        /// </summary>
        private bool NotHiddenByWorkstation(IScheduledCalendarEntry scheduledCalendarEntry)
        {
            if (_controller.IsRefreshing)
            {
                return true;
            }

            return !_controller.SelectedWorkStations.Any() || _controller.SelectedWorkStations.Any(w => w.Id == scheduledCalendarEntry.WorkStationsID);
        }

        /// <summary>
        /// Resolves the facility id.
        /// </summary>
        /// <returns>The facility id.</returns>
        private Guid ResolveFacilityId()
        {
            // The constructor installs this as the auditor's resolver, so each audit call reads
            // the facility of the calendar shown at that moment.
            return _controller.FacilityCalendar.FacilitiesId;
        }

        /// <summary>
        /// Returns true only when a lock exists, is active and belongs to another user. In that
        /// case it also shows a warning naming the lock owner. A lock held by the current user
        /// returns false.
        /// </summary>
        private bool CheckEntityLock(Guid lockGuid)
        {
            bool lockOnTrackableEntity = false;

            EntityLock entityLock = LockHelper.GetEntityLock(new[] { lockGuid });
            if (entityLock != null && entityLock.IsLocked && !entityLock.IsLockOwnerCurrentUser)
            {
                lockOnTrackableEntity = true;
                string message = string.Format(Fusion.Resources.Resource.Entity_IsLocked, entityLock.LockOwnerLoginName);
                MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.Entity_IsLockedTitle, message);
            }

            return lockOnTrackableEntity;
        }

        /// <summary>
        /// Any property change on the initial-mode observable copies its value into DisplayMode,
        /// which also refreshes the tooltip.
        /// </summary>
        private void InitialAvailableItemsDisplayMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DisplayMode = InitialAvailableItemsDisplayMode.Value;
        }

        private void SendEmail(string uri)
        {
            _commonDialogService.SendEmail(uri);
        }

        private void PreviewMouseLeftButtonDown(UIElement uiElement)
        {
        }

        /// <summary>
        /// Disabled while a bulk window from this view model is open. Otherwise it depends on
        /// schedule-trigger permission for the current calendar and for the selected facility,
        /// falling back to the current facility.
        /// </summary>
        private bool CanBulkScheduleOrReschedule()
        {
            return _bulkSchedulingWindow == null && _controller.CheckPermissions(_controller.Calendar.Id, (_controller.SelectedFacility ?? _controller.CurrentFacility)?.Id, CalendarTriggerType.ScheduleTrigger);
        }

        /// <summary>
        /// Unscheduled mode opens the window for scheduling. Every other mode opens it for
        /// rescheduling. The window gets the controller's lists, calendar, facility, work-day
        /// schedule, workstation data and date range. Keeping the window reference disables the
        /// command until the window closes.
        /// </summary>
        private void BulkScheduleOrReschedule()
        {
            var isUnscheduled = DisplayMode == AvailableItemsDisplayMode.Unscheduled;

            _bulkSchedulingWindow = _schedulingModuleDialogService.ShowBulkSchedulingWindow(_controller, isUnscheduled, _controller.UnscheduledEntities, _controller.ScheduledEntities, _controller.Calendar, _controller.SelectedFacility ?? _controller.CurrentFacility, _controller.FacilityCalendar.WorkDayScheduleId, _controller.FacilityCalendar.UseWorkStations, _controller.AllWorkStations, _controller.StartDate, _controller.EndDate);
            _bulkSchedulingWindow.Closed += BulkSchedulingWindowClosed;

            _bulkSchedulingCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The controller is refreshed only when the window processed items. Clearing the reference
        /// and raising CanExecuteChanged lets the command open a new window.
        /// </summary>
        private void BulkSchedulingWindowClosed(object sender, EventArgs e)
        {
            if (_bulkSchedulingWindow.HasProcessedItems)
            {
                _controller.Refresh();
            }

            _bulkSchedulingWindow = null;
            _bulkSchedulingCommand.RaiseCanExecuteChanged();
        }
    }
}
