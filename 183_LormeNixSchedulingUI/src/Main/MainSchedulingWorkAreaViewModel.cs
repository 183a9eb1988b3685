/*
 * Backs a scheduling calendar screen. Most bound properties pass straight through to the
 * ISchedulingController, and the class adds commands, per-view selection and attribute counts, and
 * a filtered ListCollectionView over the controller's scheduled items. The constructor wires
 * commands and subscribes to controller and collection events. Those handlers mark the affected
 * entries with EditItem and CommitEdit so the view's filter runs again for them.
 * ShowScheduledEntityFilter combines trips mode, hide-completed, the selected work stations and
 * the controller's additional filter. Capacity edits take an entity lock, show a dialog, write
 * capacities for each work station and save the facility calendar. Dropped items reach the job or
 * trip handler depending on trips mode.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.Events;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Services;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI.Main
{
	public partial class MainSchedulingWorkAreaViewModel : EmptyViewModel
	{
		/// <summary>
		/// Set once in the constructor from whether the current user's privilege on scheduling
		/// capacity includes the Read flag.
		/// </summary>
		private readonly bool _isSetCapacityEnabled;

		private readonly SchedulingModule _schedulingModule;
		private readonly SchedulingModuleDialogService _schedulingModuleDialogService;
		/// <summary>
		/// One instance is reused for every capacity adjustment. AdjustFacilityCalendarCapacity
		/// overwrites its dates, day capacities and work station list before each dialog.
		/// </summary>
		private readonly SetCapacityArgs _setCapacityArgs = new SetCapacityArgs(true);
		private readonly IFacilityCalendarManagerBC _facilityCalendarManagerBC;
		private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
		private readonly IEventAggregator _eventAggregator;
		private readonly IReportingSelectionApi _reportingSelectionApi;
		private readonly ReportingContextBuilder _reportingContextBuilder;
		private readonly IProjectsDialogService _projectsDialogService;
		private readonly AuditManager _auditManager;
		private readonly SchedulingDropValidator _dropValidator;

		private readonly DelegateCommand<object> _selectScheduleItemCommand;
		private readonly DelegateCommand<object> _selectCalendarDayCommand;
		private readonly DelegateCommand _refreshCommand;
		private readonly DelegateCommand<IScheduledCalendarEntry> _openRelatedEntityCommand;
		private readonly DelegateCommand _adjustCapacityCommand;
		private readonly DelegateCommand<BaseEntity> _completeJobCommand;

		/// <summary>
		/// Starts at the current local time. The constructor hands it to ChangeCalendarDateRange,
		/// and later controller range changes overwrite it.
		/// </summary>
		private DateTime _baseStartDate = DateTime.Now;

		private ListCollectionView _scheduledEntitiesListCollectionView;
		private ListCollectionView _tripsListCollectionView;

		/// <summary>
		/// Filled by SetDisplayedAttributeCounts and left at zero until a calendar exists.
		/// DisplayedAttributeCount picks one of them by the current view type.
		/// </summary>
		private int _dayViewDisplayedAttributeCount;
		private int _weekViewDisplayedAttributeCount;
		private int _twoWeekViewDisplayedAttributeCount;
		private int _monthViewDisplayedAttributeCount;

		/// <summary>
		/// Each view type keeps its own selection. Only the setter for the view that is currently
		/// active forwards its value to the controller.
		/// </summary>
		private CalendarItem _selectedCalendarItemInDayView;
		private CalendarItem _selectedCalendarItemInWeekView;
		private CalendarItem _selectedCalendarItemInTwoWeekView;
		private CalendarItem _selectedCalendarItemInMonthView;

		#region Properties

		public ISchedulingController Controller { get; }

		public ObservableObject<bool> IsTripsShowing => Controller.IsTripsShowing;

		public EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntities => Controller.ScheduledEntities;

		public EnhancedObservableCollection<IScheduledItem> ScheduledItems => Controller.ScheduledItems;

		public EnhancedObservableCollection<IScheduledCalendarEntry> FilteredScheduledEntities => Controller.FilteredScheduledEntities;

		/// <summary>
		/// The value is always stored. It is pushed to the controller's SelectedCalendarItem only
		/// while Day view is active, and it is pushed even when it is unchanged, so setting the
		/// same item again re-sends it. The week, two-week and month setters below follow the same
		/// pattern.
		/// </summary>
		public CalendarItem SelectedCalendarItemInDayView
		{
			get => _selectedCalendarItemInDayView;
			set
			{
				if (_selectedCalendarItemInDayView != value)
				{
					_selectedCalendarItemInDayView = value;
				}

				if (CalendarType.Value == CalendarViewType.Day)
				{
					Controller.SelectedCalendarItem.Value = _selectedCalendarItemInDayView;
				}
			}
		}

		public CalendarItem SelectedCalendarItemInWeekView
		{
			get => _selectedCalendarItemInWeekView;
			set
			{
				if (_selectedCalendarItemInWeekView != value)
				{
					_selectedCalendarItemInWeekView = value;
				}

				if (CalendarType.Value == CalendarViewType.Week)
				{
					Controller.SelectedCalendarItem.Value = _selectedCalendarItemInWeekView;
				}
			}
		}

		public CalendarItem SelectedCalendarItemInTwoWeekView
		{
			get => _selectedCalendarItemInTwoWeekView;
			set
			{
				if (_selectedCalendarItemInTwoWeekView != value)
				{
					_selectedCalendarItemInTwoWeekView = value;
				}

				if (CalendarType.Value == CalendarViewType.TwoWeek)
				{
					Controller.SelectedCalendarItem.Value = _selectedCalendarItemInTwoWeekView;
				}
			}
		}

		public CalendarItem SelectedCalendarItemInMonthView
		{
			get => _selectedCalendarItemInMonthView;
			set
			{
				if (_selectedCalendarItemInMonthView != value)
				{
					_selectedCalendarItemInMonthView = value;
				}

				if (CalendarType.Value == CalendarViewType.Month)
				{
					Controller.SelectedCalendarItem.Value = _selectedCalendarItemInMonthView;
				}
			}
		}

		public ObservableObject<DateTime> SelectedDate => Controller.SelectedDate;

		/// <summary>
		/// Set calls that arrive while the controller is retrieving calendars are dropped. A change
		/// notification is raised only when ChangeCalendar returns true.
		/// </summary>
		public Calendar Calendar
		{
			get => Controller.Calendar;
			set
			{
				if (Controller.RetrievingCalendars)
				{
					return;
				}

				if (Controller.ChangeCalendar(value, true))
				{
					OnPropertyChanged(nameof(Calendar));
				}
			}
		}

		public ObservableObject<CalendarViewType> CalendarType => Controller.CalendarType;

		/// <summary>
		/// Write-only. It lets the view give the controller a lookup from view type to the
		/// CalendarView control for that type.
		/// </summary>
		internal Func<CalendarViewType, CalendarView> GetCurrentCalendarViewFunc
		{
			set { Controller.GetCurrentCalendarViewFunc = value; }
		}

		public FacilityCalendar FacilityCalendar => Controller.FacilityCalendar;

		public DayOfWeek FirstDayOfWeek => Controller.FirstDayOfWeek;

		public int WeekViewAttributeCount => Controller.FacilityCalendar.WeekViewAttributeCount;

		public int TwoWeekViewAttributeCount => Controller.FacilityCalendar.TwoWeekViewAttributeCount;

		public int MonthViewAttributeCount => Controller.FacilityCalendar.MonthViewAttributeCount;

		public IEnumerable<Calendar> ActiveCalendars => Controller.ActiveCalendars;

		/// <summary>
		/// Set returns true only on a real change, so the controller's date range is rebuilt only
		/// then. Controller_CalendarDateRangeChanging writes the field directly, which keeps
		/// controller-driven changes from calling ChangeCalendarDateRange again.
		/// </summary>
		public DateTime BaseStartDate
		{
			get => _baseStartDate;
			set
			{
				if (Set(ref _baseStartDate, value, nameof(BaseStartDate)))
				{
					Controller.ChangeCalendarDateRange(_baseStartDate);
				}
			}
		}

		public ICommand RefreshCommand => _refreshCommand;

		public ICommand SelectScheduleItemCommand => _selectScheduleItemCommand;

		public ICommand SelectCalendarDayCommand => _selectCalendarDayCommand;

		public ICommand OpenRelatedEntityCommand => _openRelatedEntityCommand;

		public ICommand AdjustCapacityCommand => _adjustCapacityCommand;

		public ICommand CompleteJobCommand => _completeJobCommand;

		public DropTargetValidator CalendarDayDropTargetValidator => _dropValidator;

		public ObservableCollection<WorkStation> SelectedWorkStations => Controller.SelectedWorkStations;

		public Dictionary<DateTime, List<WorkStationCapacity>> WorkStationCapacities => Controller.WorkStationCapacities;

		public Dictionary<Guid, WorkStation> AllWorkStations => Controller.AllWorkStations;

		public ObservableObject<IScheduledItem> SelectedScheduledItem => Controller.SelectedScheduledItem;

		public ObservableObject<bool> HideCompleted => Controller.HideCompleted;

		public ObservableObject<bool> HideCapacities => Controller.HideCapacities;

		public ListCollectionView ScheduledEntitiesListCollectionView
		{
			get { return _scheduledEntitiesListCollectionView; }
			private set { _scheduledEntitiesListCollectionView = value; }
		}

		public ListCollectionView TripsListCollectionView => _tripsListCollectionView;

		public int WeekLength => Controller.WeekLength;

		/// <summary>
		/// Any view type other than the four listed yields 1.
		/// </summary>
		public int DisplayedAttributeCount
		{
			get
			{
				switch (CalendarType.Value)
				{
					case CalendarViewType.Month:
						return _monthViewDisplayedAttributeCount;

					case CalendarViewType.Week:
						return _weekViewDisplayedAttributeCount;

					case CalendarViewType.TwoWeek:
						return _twoWeekViewDisplayedAttributeCount;

					case CalendarViewType.Day:
						return _dayViewDisplayedAttributeCount;

					default:
						return 1;
				}
			}
		}

		public bool ShowUnassignedWorkstations => FacilityCalendar.ShowUnassignedWorkstations;

		public bool UseWorkStations => FacilityCalendar.UseWorkStations;

		public bool HideEmptyWeekendDays => FacilityCalendar.HideEmptyWeekendDays;

		public bool IsWeekOrMonthJobsView => !IsTripsShowing.Value && CalendarType.Value != CalendarViewType.Day;

		public bool IsWeekOrTwoWeekJobsView => !IsTripsShowing.Value && (CalendarType.Value == CalendarViewType.Week || CalendarType.Value == CalendarViewType.TwoWeek);

		public bool IsMonthJobsView => !IsTripsShowing.Value && CalendarType.Value == CalendarViewType.Month;

		public bool IsWeekOrMonthTripsView => IsTripsShowing.Value && CalendarType.Value != CalendarViewType.Day;

		public bool IsDayView => CalendarType.Value == CalendarViewType.Day;

		public bool IsSetCapacityEnabled => _isSetCapacityEnabled;

		#endregion

		#region Construction and Finalization

		/// <summary>
		/// The order matters. ScheduledEntitiesListCollectionView is built before subscribing to
		/// the events whose handlers call ReevaluateScheduledEntitiesForView, because that method
		/// dereferences it. The date range is applied before SetDisplayedAttributeCounts reads the
		/// calendar.
		/// </summary>
		public MainSchedulingWorkAreaViewModel(ISchedulingController controller,
		                                       IScheduledEntityManagerBC scheduledEntityManagerBC,
		                                       IFacilityCalendarManagerBC facilityCalendarManagerBC,
		                                       IEventAggregator eventAggregator,
		                                       SchedulingModule schedulingModule,
		                                       SchedulingModuleDialogService schedulingModuleDialogService,
		                                       AuditManager auditManager,
		                                       IReportingSelectionApi reportingSelectionApi,
		                                       ReportingContextBuilder reportingContextBuilder,
		                                       IProjectsDialogService projectsDialogService)
		{
			Controller = controller;
			_scheduledEntityManagerBC = scheduledEntityManagerBC;
			_facilityCalendarManagerBC = facilityCalendarManagerBC;
			_eventAggregator = eventAggregator;
			_schedulingModule = schedulingModule;
			_schedulingModuleDialogService = schedulingModuleDialogService;
			_auditManager = auditManager;
			// Audit records resolve their facility through ResolveFacilityId. It reads the
			// facility calendar when the audit runs, not when the constructor runs.
			_auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
			_reportingSelectionApi = reportingSelectionApi;
			_reportingContextBuilder = reportingContextBuilder;
			_projectsDialogService = projectsDialogService;

			_selectScheduleItemCommand = new DelegateCommand<object>(SelectScheduleItem);
			_selectCalendarDayCommand = new DelegateCommand<object>(x => { SelectedDate.Value = (DateTime) x; });
			_refreshCommand = new DelegateCommand(Controller.Refresh);
			_openRelatedEntityCommand = new DelegateCommand<IScheduledCalendarEntry>(OpenRelatedEntity);
			_adjustCapacityCommand = new DelegateCommand(AdjustFacilityCalendarCapacity);
			// CanCompleteJob acts as the command's can-execute check.
			_completeJobCommand = new DelegateCommand<BaseEntity>(CompleteJob, CanCompleteJob);

			// The validator is given the two drop handlers, so drops on calendar days reach
			// ProcessDroppedObject or ProcessDroppedTrips.
			_dropValidator = new SchedulingDropValidator(Controller, ProcessDroppedObject, ProcessDroppedTrips);

			Controller.ChangeCalendarDateRange(_baseStartDate);
			SetDisplayedAttributeCounts();
			Controller.CalendarChanged += ControllerCalendarChanged;

			SetScheduledEntitiesView();

			Controller.SelectedWorkStations.CollectionChanged += SelectedWorkStations_CollectionChanged;
			Controller.HideCompleted.PropertyChanged += HideCompleted_PropertyChanged;
			((ObservableCollection<IScheduledCalendarEntry>)FilteredScheduledEntities).CollectionChanged += FilterScheduledEntities;
			Controller.CalendarDateRangeChanging += Controller_CalendarDateRangeChanging;
			SelectedDate.PropertyChanged += SelectedDate_PropertyChanged;

			// CalendarType is announced once before its own change handler is attached.
			OnPropertyChanged(() => CalendarType);
			CalendarType.PropertyChanged += CalendarType_PropertyChanged;

			Controller.IsTripsShowing.PropertyChanged += IsTripsShowingOnPropertyChanged;
			Controller.SelectedTripDateChanged += ControllerOnSelectedTripDateChanged;

			// Only the Read flag is tested. Any privilege value that contains it enables setting
			// capacity.
			_isSetCapacityEnabled = Controller.GetCurrentUserPrivilege(SchedulingPermission.SchedulingCapacity).HasFlag(Privilege.Read);

			Controller.GetProductionValues();
		}
		
		#endregion

		/// <summary>
		/// Filter for the jobs view. In trips mode it returns false for every item. Items that are
		/// not IScheduledCalendarEntry are also rejected. With HideCompleted on, a completed entry
		/// is hidden before the work station or additional filters are checked.
		/// </summary>
		public bool ShowScheduledEntityFilter(object entity)
		{
			if (IsTripsShowing.Value)
			{
				return false;
			}

			if (!(entity is IScheduledCalendarEntry se))
			{
				return false;
			}

			return !IsCompleteAndShouldBeHidden(se) && NotHiddenByWorkstationOrAdditionalFilter(se);
		}
		
		/// <summary>
		/// The start and end date are both the selected date. DayCapacities has seven slots indexed
		/// by DayOfWeek, with Sunday at 0. For a Wednesday, index 3 is read after the dialog
		/// closes.
		/// </summary>
		private void AdjustFacilityCalendarCapacity()
		{
			_setCapacityArgs.StartDate = Controller.SelectedDate.Value;
			_setCapacityArgs.EndDate = _setCapacityArgs.StartDate;
			_setCapacityArgs.DayCapacities = new decimal?[7];
			_setCapacityArgs.IsWorkStationSelected = true;

			// If work stations are in use and none are selected, the dialog gets every active work
			// station with IsWorkStationSelected false. System-defined stations are excluded
			// unless unassigned work stations are shown. If some are selected, it gets a copy of
			// that selection.
			if (Controller.FacilityCalendar.UseWorkStations)
			{
				if (Controller.SelectedWorkStations.Count == 0)
				{
					_setCapacityArgs.IsWorkStationSelected = false;
					_setCapacityArgs.SelectedWorkStations = new List<WorkStation>();

					foreach (WorkStation ws in Controller.FacilityCalendar.WorkStationCollection.Where(x => x.IsActive))
					{
						if (!ws.IsSystemDefined || Controller.FacilityCalendar.ShowUnassignedWorkstations)
						{
							_setCapacityArgs.SelectedWorkStations.Add(ws);
						}
					}
				}
				else
				{
					_setCapacityArgs.SelectedWorkStations = Controller.SelectedWorkStations.ToList();
				}
			}
			else
			{
				// Without work stations, capacity goes on the first system-defined station. First
				// throws if there is none.
				_setCapacityArgs.SelectedWorkStations = new List<WorkStation>
				                                        {
					                                        Controller.FacilityCalendar.WorkStationCollection.First(w => w.IsSystemDefined)
				                                        };
			}

			// The lock is taken before the dialog opens, so two planners cannot set capacity on
			// the same calendar at once. It is released after the update whether the save worked
			// or not. When a lock exists and is held, brokenRules is non-empty, so the dialog is
			// skipped, only the warning is shown, and the other owner's lock is left in place.
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			var entityLock = LockHelper.GetEntityLock(new[] { Controller.Calendar.Id });
			bool isLockHeldByOther = false;
			// If a lock record exists but IsLocked is false, neither branch runs. The dialog still
			// opens, and the finally block unlocks that record.
			if (entityLock == null)
			{
				entityLock = LockHelper.LockEntity(Controller.Calendar.Id,
				                                   Controller.ShellId.ToString(),
				                                   Controller.Calendar.GetType(),
				                                   1,
				                                   $"{Resource.Calendar_DisplayName} - {ProjectManagement.Resources.Resource.NamePropertyName} #{Controller.Calendar.CalendarName}");
			}
			else if (entityLock.IsLocked)
			{
				brokenRules.Add(new BrokenRule(string.Format(Resource.Calendar_IsLocked, Controller.Calendar.CalendarName, entityLock.LockOwnerLoginName)));
				isLockHeldByOther = true;
			}

			try
			{
			if (!brokenRules.Any() && _schedulingModuleDialogService.ShowSetCapacityDialog(_setCapacityArgs))
			{
				foreach (WorkStation ws in _setCapacityArgs.SelectedWorkStations)
				{
					// The match uses exact DateTime equality with the selected date, time part
					// included. If no record matches, a new capacity record is added to the
					// facility calendar.
					WorkStationCapacity wsc = Controller.FacilityCalendar.WorkStationCapacities.FirstOrDefault(x => x.WorkStationId == ws.Id &&
					                                                                                                x.CapacityDate == Controller.SelectedDate.Value);
					if (wsc != null)
					{
						wsc.SetCapacity = _setCapacityArgs.DayCapacities[(int)Controller.SelectedDate.Value.DayOfWeek].Value;
					}
					else
					{
						wsc = new WorkStationCapacity
						      {
							      WorkStationId = ws.Id,
							      CapacityDate = Controller.SelectedDate.Value,
							      SetCapacity = _setCapacityArgs.DayCapacities[(int)Controller.SelectedDate.Value.DayOfWeek].Value,
							      FacilityCalendarId = Controller.FacilityCalendar.Id
						      };
						Controller.FacilityCalendar.WorkStationCapacities.Add(wsc);
					}
				}

				// Update's result replaces the list. It may come back null, which the check after
				// the finally block allows for.
				brokenRules = _facilityCalendarManagerBC.Update(Controller.FacilityCalendar);
			}

			}
			finally
			{
				if (!isLockHeldByOther)
				{
					LockHelper.UnlockEntity(entityLock);
				}
			}
			// Only the first broken rule is shown. A cancelled dialog leaves the list empty, so it
			// also ends in Refresh.
			if (brokenRules != null && brokenRules.Any())
			{
				MessageBoxEx.ShowWarningMessage(brokenRules[0].MessageOrMessageID, string.Empty, MessageBoxEx.MessageBoxExButton.OK);
			}
			else
			{
				Controller.Refresh();
			}
		}

		/// <summary>
		/// DisplayedAttributeCount depends on CalendarType, so bindings need a notice whenever the
		/// view type changes.
		/// </summary>
		private void CalendarType_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(DisplayedAttributeCount));
		}

		/// <summary>
		/// The stored base start date is applied to the new calendar. Attribute counts are
		/// recomputed before DisplayedAttributeCount is announced, so bindings read the new values.
		/// Production values are then reloaded.
		/// </summary>
		private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			Controller.ChangeCalendarDateRange(_baseStartDate);
			OnPropertyChanged(() => Calendar);
			OnPropertyChanged(() => FacilityCalendar);
			OnPropertyChanged(() => WorkStationCapacities);
			SetDisplayedAttributeCounts();
			OnPropertyChanged(nameof(DisplayedAttributeCount));

			Controller.GetProductionValues();
			OnPropertyChanged(() => ScheduledEntities);
			OnPropertyChanged(() => HideEmptyWeekendDays);
		}

		/// <summary>
		/// Parses the calendar's work order template XML and counts its query properties. Day view
		/// shows all of them, and the other views are capped by the facility calendar's limits.
		/// Example: 5 properties with a month limit of 3 and a week limit of 8 gives month 3, week
		/// 5 and day 5.
		/// </summary>
		private void SetDisplayedAttributeCounts()
		{
			if (Calendar == null)
			{
				return;
			}

			PacketBase calendarTemplate = MetadataParser.GetPacketFromXML(Calendar.WorkOrderTemplate, true, null, null);
			int numQueryProperties = calendarTemplate.QueryProperties.Count;
			_monthViewDisplayedAttributeCount = Math.Min(numQueryProperties, MonthViewAttributeCount);
			_twoWeekViewDisplayedAttributeCount = Math.Min(numQueryProperties, TwoWeekViewAttributeCount);
			_weekViewDisplayedAttributeCount = Math.Min(numQueryProperties, WeekViewAttributeCount);
			_dayViewDisplayedAttributeCount = numQueryProperties;
		}

		/// <summary>
		/// The date is moved before the item is set. SelectedDate_PropertyChanged compares the old
		/// item's date with the new date and clears the selection when they differ, so setting the
		/// item first would get it wiped. The date is compared by day, so an item on the same day
		/// leaves SelectedDate unchanged.
		/// </summary>
		private void SelectScheduleItem(object scheduleItem)
		{
			if (scheduleItem is IScheduledItem si)
			{
				if (SelectedDate.Value.Date != si.ScheduledDate.Date)
				{
					SelectedDate.Value = si.ScheduledDate;
				}

				Controller.SelectedScheduledItem.Value = si;
			}
		}

		/// <summary>
		/// Job drops are ignored while trips are showing.
		/// </summary>
		private void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems)
		{
			if (!IsTripsShowing.Value)
			{
				Controller.ProcessDroppedObject(dropInfo, droppedItems);
			}
		}

		/// <summary>
		/// The target CalendarItem comes from the drop control's DataContext and is null if that is
		/// not a CalendarItem. A trip is rescheduled only if it belongs to the current calendar and
		/// facility and none of its assigned entries come from an archived or purged entity. If no
		/// trip qualifies, nothing happens.
		/// </summary>
		private void ProcessDroppedTrips(DropInfo dropInfo, IEnumerable<Trip> droppedTrips)
		{
			if (IsTripsShowing.Value)
			{
				var calendarItem = dropInfo.TargetControl.DataContext as CalendarItem;
				List<Trip> eligibleTrips = droppedTrips.Where(x => x.CalendarId == Controller.Calendar?.Id &&
				                                                   x.FacilitiesId == Controller.FacilityCalendar.FacilitiesId &&
				                                                   x.AssignedScheduledEntities.All(e => !Controller.IsScheduleItemFromAnArchivedOrPurgedEntity(e)))
				                                       .ToList();

				if (eligibleTrips.Any())
				{
					Controller.Reschedule(eligibleTrips, calendarItem);
				}
			}
		}

		/// <summary>
		/// A ScheduledEntity publishes OpenEntityEvent with the owner's id pair and type. A
		/// ServicingPeriod is edited by the controller, and SelectedScheduledItem is then
		/// re-announced. Any other entry is ignored.
		/// </summary>
		private void OpenRelatedEntity(IScheduledCalendarEntry scheduledCalendarEntry)
		{
			if (scheduledCalendarEntry is ScheduledEntity se)
			{
				_eventAggregator.GetEvent<OpenEntityEvent>()
				                .Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(se.OwnerID, se.OwnerDbId), se.OwnerType.ToString(), Guid.Empty));
			}
			else if (scheduledCalendarEntry is ServicingPeriod sp)
			{
				Controller.EditServicingPeriod(sp);
				OnPropertyChanged(nameof(SelectedScheduledItem));
			}
		}

		/// <summary>Completes the entry (see <see cref="SchedulingJobCompletion"/>).</summary>
		private void CompleteJob(BaseEntity entity)
		{
			SchedulingJobCompletion.Complete(Controller, entity);
		}

		/// <summary>
		/// IScheduleItemInfo is tested first, so an entity that also implements
		/// IScheduledCalendarEntry still needs the completed-trigger permission and must not come
		/// from an archived or purged entity. Other calendar entries and trips always pass.
		/// Anything else, including null, fails.
		/// </summary>
		private bool CanCompleteJob(BaseEntity entity)
		{
			if (entity is IScheduleItemInfo si)
			{
				return Controller.CheckPermissions(si, CalendarTriggerType.CompletedTrigger) && !Controller.IsScheduleItemFromAnArchivedOrPurgedEntity(si);
			}

			if (entity is IScheduledCalendarEntry)
			{
				return true;
			}

			if (entity is Trip)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Toggling HideCompleted can only change the visibility of completed entries, so only
		/// those are re-evaluated.
		/// </summary>
		private void HideCompleted_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ReevaluateScheduledEntitiesForView(ScheduledEntities.Where(se => se.IsCompleted));
		}

		/// <summary>
		/// Both views wrap the same ScheduledItems collection. Live filtering on IsCompleted
		/// re-runs the jobs filter when an item reports that property changed. No filter is set on
		/// the trips view here. The method runs again each time jobs mode resumes, which replaces
		/// both views.
		/// </summary>
		private void SetScheduledEntitiesView()
		{
			_scheduledEntitiesListCollectionView = new ListCollectionView(Controller.ScheduledItems);
			_scheduledEntitiesListCollectionView.Filter = ShowScheduledEntityFilter;
			_scheduledEntitiesListCollectionView.IsLiveFiltering = true;
			_scheduledEntitiesListCollectionView.LiveFilteringProperties.Add("IsCompleted");

			_tripsListCollectionView = new ListCollectionView(Controller.ScheduledItems);
			_tripsListCollectionView.IsLiveFiltering = true;
		}

		private void SelectedWorkStations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			var workstationIds = GetChangedWorkstationIds(notifyCollectionChangedEventArgs);
			var scheduledEntities = GetScheduledEntitiesToReevaluateOnSelectedWorkStationsChange(notifyCollectionChangedEventArgs.Action, workstationIds);
			ReevaluateScheduledEntitiesForView(scheduledEntities);
		}

		/// <summary>
		/// If a remove leaves some selection, or an add makes more than one, only entries on the
		/// changed stations can flip. If the selection becomes empty, every entry becomes visible
		/// again. Otherwise the first station was just chosen, so entries not on it must hide.
		/// Example: selecting A from nothing re-evaluates the entries not on A. A reset carries no
		/// ids, so all entries are covered.
		/// </summary>
		private List<IScheduledCalendarEntry> GetScheduledEntitiesToReevaluateOnSelectedWorkStationsChange(NotifyCollectionChangedAction action,
																										   List<Guid> workstationIds)
		{
			List<IScheduledCalendarEntry> scheduledEntities = new List<IScheduledCalendarEntry>();
			if ((action == NotifyCollectionChangedAction.Remove && SelectedWorkStations.Any()) || (action == NotifyCollectionChangedAction.Add && SelectedWorkStations.Count() > 1))
			{
				scheduledEntities.AddRange(ScheduledEntities.Where(se => workstationIds.Contains(se.WorkStationsID)));
			}
			else if (!SelectedWorkStations.Any())
			{
				scheduledEntities.AddRange(ScheduledEntities);
			}
			else
			{
				scheduledEntities.AddRange(ScheduledEntities.Where(se => !workstationIds.Contains(se.WorkStationsID)));
			}

			return scheduledEntities;
		}

		/// <summary>
		/// Both added and removed ids are collected, so a Replace contributes both the old and the
		/// new station.
		/// </summary>
		private List<Guid> GetChangedWorkstationIds(NotifyCollectionChangedEventArgs e)
		{
			var workstationIds = new List<Guid>();

			if (e.NewItems != null)
			{
				workstationIds.AddRange(e.NewItems.Cast<WorkStation>().Select(ws => ws.Id));
			}

			if (e.OldItems != null)
			{
				workstationIds.AddRange(e.OldItems.Cast<WorkStation>().Select(ws => ws.Id));
			}

			return workstationIds;
		}

		/// <summary>
		/// On a ListCollectionView, EditItem on the next item commits the previous edit, and the
		/// final CommitEdit commits the last one. Each commit re-applies the filter to that item
		/// without refreshing the whole view.
		/// </summary>
		private void ReevaluateScheduledEntitiesForView(IEnumerable<IScheduledCalendarEntry> scheduledEntities)
		{
			foreach (var scheduledEntity in scheduledEntities)
			{
				ScheduledEntitiesListCollectionView.EditItem(scheduledEntity);
			}

			ScheduledEntitiesListCollectionView.CommitEdit();
		}

		/// <summary>
		/// While the controller is refreshing, every entry passes the work station and additional
		/// filters. An empty selection means no work station restriction.
		/// </summary>
		private bool NotHiddenByWorkstationOrAdditionalFilter(IScheduledCalendarEntry scheduledCalendarEntry)
		{
			if (Controller.IsRefreshing)
			{
				return true;
			}

			return (!SelectedWorkStations.Any() || SelectedWorkStations.Any(w => w.Id == scheduledCalendarEntry.WorkStationsID)) &&
			       !HideEntityForAdditionalFiltering(scheduledCalendarEntry);
		}

		private bool IsCompleteAndShouldBeHidden(IScheduledCalendarEntry scheduledCalendarEntry)
		{
			return HideCompleted.Value && scheduledCalendarEntry.IsCompleted;
		}

		/// <summary>
		/// When the additional filter is enabled, an entry stays visible only if
		/// FilteredScheduledEntities holds an entry with the same Id. This is a linear scan for
		/// each entry checked.
		/// </summary>
		private bool HideEntityForAdditionalFiltering(IScheduledCalendarEntry scheduledCalendarEntry)
		{
			if (!Controller.IsFilterEnabled.Value)
			{
				return false;
			}

			return !FilteredScheduledEntities.Any(se => se.Id == scheduledCalendarEntry.Id);
		}

		/// <summary>
		/// Any change to the filtered list may affect any entry, so all of them are re-evaluated.
		/// </summary>
		private void FilterScheduledEntities(object sender, NotifyCollectionChangedEventArgs e)
		{
			ReevaluateScheduledEntitiesForView(ScheduledEntities);
		}

		/// <summary>
		/// Writing the field directly raises BaseStartDate's change notification without calling
		/// back into ChangeCalendarDateRange. Production values are then reloaded for the new
		/// range.
		/// </summary>
		private void Controller_CalendarDateRangeChanging(object sender, CalendarDateRangeChangingEventArgs e)
		{
			Set(ref _baseStartDate, e.BaseStartDate, nameof(BaseStartDate));
			Controller.GetProductionValues();
		}

		/// <summary>
		/// Follows the controller's trip date, which in turn runs SelectedDate_PropertyChanged.
		/// </summary>
		private void ControllerOnSelectedTripDateChanged(object sender, SelectedTripDateChangeEventArgs eventArgs)
		{
			SelectedDate.Value = eventArgs.NewDate;
		}

		/// <summary>
		/// Entering trips mode detaches the two handlers that re-filter the jobs view. Leaving it
		/// rebuilds both views, announces them and re-attaches the handlers.
		/// </summary>
		private void IsTripsShowingOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (IsTripsShowing.Value)
			{
				Controller.HideCompleted.PropertyChanged -= HideCompleted_PropertyChanged;
				((ObservableCollection<IScheduledCalendarEntry>)FilteredScheduledEntities).CollectionChanged -= FilterScheduledEntities;
			}
			else
			{
				SetScheduledEntitiesView();
				OnPropertyChanged(nameof(ScheduledEntitiesListCollectionView));
				OnPropertyChanged(nameof(TripsListCollectionView));
				Controller.HideCompleted.PropertyChanged += HideCompleted_PropertyChanged;
				((ObservableCollection<IScheduledCalendarEntry>)FilteredScheduledEntities).CollectionChanged += FilterScheduledEntities;
			}
		}

		/// <summary>
		/// The selection is cleared when the item's scheduled date differs from the selected date
		/// in any way, time of day included.
		/// </summary>
		private void SelectedDate_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (SelectedScheduledItem.Value != null && DateTime.Compare(SelectedScheduledItem.Value.ScheduledDate, SelectedDate.Value) != 0)
			{
				Controller.SelectedScheduledItem.Value = null;
			}
		}

		/// <summary>
		/// Returns the facility of whichever facility calendar the controller holds at the moment
		/// of the call.
		/// </summary>
		private Guid ResolveFacilityId()
		{
			return Controller.FacilityCalendar.FacilitiesId;
		}
	}
}
