/*
 * Backs the scheduling ribbon's Home tab. It exposes commands and toggle state to the ribbon, and
 * most of them forward to ISchedulingController or to the split-job and servicing-period services.
 * The constructor creates the commands, reads the home facility and the current user's privileges
 * once, subscribes to the controller's selection and calendar-changed notifications, and builds
 * the two ribbon button lists last. Those notifications mostly re-raise CanExecuteChanged so the
 * ribbon re-queries enablement, and the view toggles use their CanExecute handlers to push checked
 * state back. Setting capacity is the longest path: it locks the calendar, shows a dialog, writes
 * per-day workstation capacities, saves, unlocks, and then either warns or refreshes.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Main;
using LormeNix.Scheduling.UI.Services;
using Prism.Commands;
using Prism.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AdministrationResource = LormeNix.Administration.Resources.Resource;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;
using ProjectManagementResource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Scheduling.UI.Shell
{
    public class SchedulingHomeTabViewModel : EmptyViewModel
    {
        #region Fields

        /// <summary>
        /// Filled once in the constructor with one button per RefreshRate value. ChangeRefreshRate
        /// walks this list to keep exactly the chosen button checked.
        /// </summary>
        private readonly List<Button> _refreshRateButtonList = new List<Button>();
        /// <summary>
        /// Filled once in the constructor with one button per AvailableItemsDisplayMode value.
        /// ChangeInitialAvailableItemsDisplayMode keeps its checked state in step with the
        /// controller.
        /// </summary>
        private readonly List<Button> _availableItemsDisplayModeButtonList = new List<Button>();
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        private readonly FacilityCalendarManagerBC _facilityCalendarManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityCalendarManagerBC, FacilityCalendar>();
        private readonly WorkStationCapacityManagerBC _workstationCapacityManagerBC = ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>();

        private readonly ISchedulingController _controller;
        private readonly ICommonDialogService _commonDialogService;
        private readonly SplitJobService _splitJobService;
        private readonly ServicingPeriodService _servicingPeriodService;
        private readonly DelegateCommand _openSplitJobRibbonWindowCommand;
        private readonly DelegateCommand _openSetCapacityWindowCommand;
        private readonly DelegateCommand _reAlignSplitJobCommand;
        private readonly DelegateCommand _unSplitJobCommand;
        private readonly DelegateCommand _resetDockingLayout;
        private readonly Guid _shellId;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectMonthViewCommand;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectWeekViewCommand;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectTwoWeekViewCommand;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectDayViewCommand;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectCalendarViewCommand;
        private readonly DelegateCommand<ICheckableCommandParameter> _selectTripsViewCommand;
        private readonly DelegateCommand<object> _changeRefreshRateCommand;
        private readonly DelegateCommand<object> _changeInitialAvailableItemsDisplayModeCommand;
        private readonly DelegateCommand _newWorkAssignmentCommand;
        private readonly DelegateCommand _viewEditUsersWorkAssignmentsCommand;
        private readonly DelegateCommand _displayCompanyContactsCommand;
        private readonly DelegateCommand _createNewTripCommand;
        private readonly DelegateCommand _deleteTripCommand;

        private CalendarView _currentCalendarView;
        private readonly DelegateCommand _createNewServicingPeriodCommand;
        private readonly DelegateCommand _deleteServicingPeriodCommand;
        private readonly DelegateCommand _refreshAutoAssignWorkStationsCommand;
        /// <summary>
        /// Read once at construction from the SchedulingCapacity privilege. A later change to the
        /// user's rights is not reflected until a new instance is created.
        /// </summary>
        private readonly bool _isSetCapacityEnabled;
        private readonly SchedulingModuleDialogService _schedulingModuleDialogService;
        /// <summary>
        /// One instance reused by every OpenSetCapacityWindow call. Each call resets its dates, day
        /// capacities, selection flag and workstation list before showing the dialog.
        /// </summary>
        private readonly SetCapacityArgs _setCapacityArgs = new SetCapacityArgs(false);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Field initializers have already resolved the facility, calendar and capacity managers by
        /// the time this body runs. The order below matters because the button lists created at the
        /// end bind to ChangeRefreshRateCommand and ChangeInitialAvailableItemsDisplayModeCommand,
        /// which must already be assigned.
        /// </summary>
        public SchedulingHomeTabViewModel(ISchedulingController controller,
                                          ICommonDialogService commonDialogService,
                                          SplitJobService splitJobService,
                                          ServicingPeriodService servicingPeriodService,
                                          SchedulingModuleDialogService schedulingModuleDialogService)
        {
            _controller = controller;
            _shellId = _controller.ShellId;
            _commonDialogService = commonDialogService;
            _splitJobService = splitJobService;
            _servicingPeriodService = servicingPeriodService;

            _schedulingModuleDialogService = schedulingModuleDialogService;

            _openSplitJobRibbonWindowCommand = new DelegateCommand(SplitJob, CanSplitJob);
            _openSetCapacityWindowCommand = new DelegateCommand(() => OpenSetCapacityWindow());
            _reAlignSplitJobCommand = new DelegateCommand(RealignSplitJob, CanRealignSplitJob);
            _unSplitJobCommand = new DelegateCommand(UnSplitJob, CanUnsplitJob);
            // Any change on the selected scheduled item re-evaluates the split-job and
            // servicing-period commands, because their CanExecute results depend on that
            // selection.
            _controller.SelectedScheduledItem.PropertyChanged += SelectedScheduledEntity_PropertyChanged;
            _controller.SelectedCalendarItem.PropertyChanged += ControllerSelectedCalendarItemChanged;

            // The lambdas below capture homeFacility, so every dialog they open uses the facility
            // read here, not one looked up later.
            Facility homeFacility = _facilityManagerBC.GetHomeFacility();

            Privilege assignmentsPermissions = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementFunctionalArea.Assignments);
            // Update rights on Assignments decide whether a new work assignment can be created.
            // The same flag is passed to both work-assignment dialogs.
            bool hasAssignmentsPermission = assignmentsPermissions.HasFlag(Privilege.Update);

            _newWorkAssignmentCommand = new DelegateCommand(() =>
                                                            _commonDialogService.ShowNewWorkAssignmentDialog(null,
                                                                                                              null,
                                                                                                              WorkAssignmentAssociatedObjectType.None,
                                                                                                              false,
                                                                                                              homeFacility.Id,
                                                                                                              _shellId,
                                                                                                              hasAssignmentsPermission),
                                                            () => hasAssignmentsPermission);
            _viewEditUsersWorkAssignmentsCommand = new DelegateCommand(() => _commonDialogService.ShowWorkAssignmentsWindowByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId,
                                                                                                                                    homeFacility.Id,
                                                                                                                                    _shellId,
                                                                                                                                    hasAssignmentsPermission));
            // The company configuration block is resolved once for the home facility. The contacts
            // command reuses it on every execution.
            IConfigurationBlock configurationBlock = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(homeFacility);
            _displayCompanyContactsCommand = new DelegateCommand(() => _commonDialogService.ShowCompanyContactsDialog(configurationBlock, _shellId));
            _resetDockingLayout = new DelegateCommand(() => _controller.RequestDockingLayoutReset());
            _selectMonthViewCommand = new DelegateCommand<ICheckableCommandParameter>(SelectMonthView, CanExecuteSelectMonthView);
            _selectWeekViewCommand = new DelegateCommand<ICheckableCommandParameter>(SelectWeekView, CanExecuteSelectWeekView);
            _selectTwoWeekViewCommand = new DelegateCommand<ICheckableCommandParameter>(SelectTwoWeekView, CanExecuteSelectTwoWeekView);
            _selectDayViewCommand = new DelegateCommand<ICheckableCommandParameter>(SelectDayView, CanExecuteSelectDayView);
            _changeRefreshRateCommand = new DelegateCommand<object>(ChangeRefreshRate);
            _changeInitialAvailableItemsDisplayModeCommand = new DelegateCommand<object>(ChangeInitialAvailableItemsDisplayMode);
            // The calendar and trips toggles share SelectView and differ only in the flag they
            // pass: false shows the calendar, true shows trips.
            _selectCalendarViewCommand = new DelegateCommand<ICheckableCommandParameter>(x => SelectView(false), CanExecuteSelectCalendarView);
            _selectTripsViewCommand = new DelegateCommand<ICheckableCommandParameter>(x => SelectView(true), CanExecuteSelectTripsView);
            _createNewTripCommand = new DelegateCommand(controller.NewTrip);
            _deleteTripCommand = new DelegateCommand(DeleteSelectedTrip);
            // This privilege check goes through the controller, while the other checks call
            // SecurityLogicAPI directly.
            _isSetCapacityEnabled = Controller.GetCurrentUserPrivilege(SchedulingPermission.SchedulingCapacity).HasFlag(Privilege.Update);
            _createNewServicingPeriodCommand = new DelegateCommand(() => CreateNewServicingPeriod(), () => CanCreateServicingPeriod());
            _deleteServicingPeriodCommand = new DelegateCommand(() => DeleteSelectedServicingPeriod(), () => CanDeleteServicingPeriod());

            _refreshAutoAssignWorkStationsCommand = new DelegateCommand(() => RefreshAutoAssignWorkStations(), () => CanRefreshAutoAssignWorkStations());
            // Subscribed so that AllowTrips, the forwarded CalendarChanged event and the
            // auto-assign command follow calendar switches.
            _controller.CalendarChanged += Controller_CalendarChanged;
            IntializeRefreshRateButtonList();
            IntializeInitialAvailableItemsButtonList();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// True when there is no calendar or when its FacilityType is null.
        /// Controller_CalendarChanged raises a change notification for it.
        /// </summary>
        public bool AllowTrips => (Controller.Calendar?.FacilityType == null);

        public DayOfWeek FirstDayOfWeek => _controller.FirstDayOfWeek;

        public CalendarView CurrentCalendarView
        {
            get { return _currentCalendarView; }
            set { Set(ref _currentCalendarView, value); }
        }

        public Prism.Common.ObservableObject<bool> HideCompleted => _controller.HideCompleted;
        public Prism.Common.ObservableObject<bool> HideCapacities => _controller.HideCapacities;
        /// <summary>
        /// Reading this property lazily fills CurrentCalendarView from the controller's current
        /// type on first use. The CanExecute handlers read it, so they can trigger that first fill.
        /// </summary>
        public ObservableObject<CalendarViewType> CalendarType
        {
            get
            {
                if (CurrentCalendarView == null)
                {
                    CurrentCalendarView = _controller.GetCurrentCalendarViewFunc(_controller.CalendarType.Value);
                }
                return _controller.CalendarType;
            }
        }
        public ObservableObject<bool> IsTripsShowing => _controller.IsTripsShowing;
        public ISchedulingController Controller => _controller;
        public ICommand OpenSplitJobRibbonWindowCommand => _openSplitJobRibbonWindowCommand;
        public ICommand OpenSetCapacityWindowCommand => _openSetCapacityWindowCommand;
        public ICommand ReAlignSplitJobCommand => _reAlignSplitJobCommand;
        public ICommand UnSplitJobCommand => _unSplitJobCommand;
        public ICommand ResetDockingLayout => _resetDockingLayout;
        public ICommand NewWorkAssignmentCommand => _newWorkAssignmentCommand;
        public ICommand ViewEditUsersWorkAssignmentsCommand => _viewEditUsersWorkAssignmentsCommand;
        public ICommand DisplayCompanyContactsCommand => _displayCompanyContactsCommand;
        public ICommand SelectMonthViewCommand => _selectMonthViewCommand;
        public ICommand SelectWeekViewCommand => _selectWeekViewCommand;
        public ICommand SelectTwoWeekViewCommand => _selectTwoWeekViewCommand;
        public ICommand SelectDayViewCommand => _selectDayViewCommand;
        public ICommand SelectCalendarViewCommand => _selectCalendarViewCommand;
        public ICommand SelectTripsViewCommand => _selectTripsViewCommand;
        public ICommand ChangeRefreshRateCommand => _changeRefreshRateCommand;
        public ICommand ChangeInitialAvailableItemsDisplayModeCommand => _changeInitialAvailableItemsDisplayModeCommand;
        /// <summary>
        /// Looks up the employee on every read rather than caching the name, and joins first and
        /// last names with a single space.
        /// </summary>
        public string CurrentlyLoggedInEmployeeName
        {
            get
            {
                Employee employee = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);
                return employee.FirstName + " " + employee.LastName;
            }
        }
        public ICommand CreateNewTripCommand => _createNewTripCommand;
        public ICommand DeleteTripCommand => _deleteTripCommand;
        public List<Button> RefreshRateButtonList => _refreshRateButtonList;
        public List<Button> AvailableItemsDisplayModeButtonList => _availableItemsDisplayModeButtonList;

        /// <summary>
        /// Despite its name, this exposes the controller's SelectedScheduledItem, not its
        /// SelectedCalendarItem.
        /// </summary>
        public ObservableObject<IScheduledItem> SelectedCalendarItem => _controller.SelectedScheduledItem;
        /// <summary>
        /// Command for creating a new <see ref="ServicingPeriod" />.
        /// </summary>
        public ICommand CreateNewServicingPeriodCommand => _createNewServicingPeriodCommand;
        /// <summary>
        /// Command for deleting a <see ref="ServicingPeriod" />.
        /// </summary>
        public ICommand DeleteServicingPeriodCommand => _deleteServicingPeriodCommand;
        public bool IsSetCapacityEnabled => _isSetCapacityEnabled;
        public ICommand RefreshAutoAssignWorkStationsCommand => _refreshAutoAssignWorkStationsCommand;

        public event EventHandler<CalendarChangedEventArgs> CalendarChanged;

        #endregion Properties

        #region Methods

        /// <summary>
        /// The window opens on the controller's selected date, with the end date equal to the
        /// start, and the seven day slots start empty. DayCapacities is indexed by DayOfWeek, so
        /// Sunday is 0 and Saturday is 6.
        /// </summary>
        private void OpenSetCapacityWindow()
        {
            _setCapacityArgs.StartDate = Controller.SelectedDate.Value;
            _setCapacityArgs.EndDate = _setCapacityArgs.StartDate;
            _setCapacityArgs.DayCapacities = new decimal?[7];
            _setCapacityArgs.IsWorkStationSelected = true;

            // For calendars that use workstations, the dialog targets the workstations the user
            // selected. If none are selected, it targets every active one instead and marks that
            // nothing was chosen.
            if (Controller.FacilityCalendar.UseWorkStations)
            {
                if (Controller.SelectedWorkStations.Count == 0)
                {
                    _setCapacityArgs.IsWorkStationSelected = false;
                    _setCapacityArgs.SelectedWorkStations = new List<WorkStation>();

                    foreach (WorkStation ws in _controller.FacilityCalendar.WorkStationCollection.Where(x => x.IsActive))
                    {
                        // System-defined workstations are included only when the calendar shows
                        // unassigned workstations. All other active workstations are always
                        // included.
                        if (!ws.IsSystemDefined || _controller.FacilityCalendar.ShowUnassignedWorkstations)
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
                // Calendars without workstations store capacity against their system-defined
                // workstation. First throws if the collection has none.
                _setCapacityArgs.SelectedWorkStations = new List<WorkStation>() { Controller.FacilityCalendar.WorkStationCollection.First(w => w.IsSystemDefined) };
            }

            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // A null result means no lock exists yet, so one is taken below as an edit lock, owned
            // by this shell's id and labelled with the calendar name.
            EntityLock entityLock = LockHelper.GetEntityLock(new Guid[] { Controller.Calendar.Id });
            bool isLockHeldByOther = false;

            if (entityLock == null)
            {
                entityLock = LockHelper.LockEntity(Controller.Calendar.Id, Controller.ShellId.ToString(), Controller.Calendar.GetType(), LockMode.DoEditLock, $"{AdministrationResource.Calendar_DisplayName} - {ProjectManagementResource.NamePropertyName} #{Controller.Calendar.CalendarName}");
            }
            else if (entityLock.IsLocked)
            {
                // A lock that exists and is locked is treated as held by someone else. The broken
                // rule suppresses the dialog, and the flag stops the unlock further down from
                // releasing it.
                brokenRules.Add(new BrokenRule(string.Format(AdministrationResource.Calendar_IsLocked, Controller.Calendar.CalendarName, entityLock.LockOwnerLoginName)));
                isLockHeldByOther = true;
            }

            // The dialog is shown only when there is no lock conflict. Its result and the values
            // left in _setCapacityArgs decide whether anything is written.
            if (!brokenRules.Any() && _schedulingModuleDialogService.ShowSetCapacityDialog(_setCapacityArgs))
            {
                // A fresh copy of the facility calendar is read from the entity cache and handed,
                // with the controller's copy, to the capacity manager for the chosen period.
                FacilityCalendar freshCalendar = EntityCacheFactory.Instance.GetCache<FacilityCalendar>().GetValue(Controller.FacilityCalendar.Id);

                DateTime len = _setCapacityArgs.EndDate;
                DateTime start = _setCapacityArgs.StartDate;
                int length = 0;
                int inclusiveDay = 1;
                TimeSpan timeSpan = len.Subtract(start);
                // Builds an inclusive day list. For example, a start on Monday and an end on
                // Wednesday gives timeSpan.Days = 2, so Range(0, 3) yields offsets 0, 1 and 2,
                // which is three dates. Any time-of-day part in start is carried into each entry,
                // which is why the lookups below compare on dt.Date.
                List<DateTime> days = Enumerable
                                        .Range(length, inclusiveDay + timeSpan.Days)
                                        .Select(offset => start.AddDays(offset))
                                        .ToList();
                // This call runs before the loop, which looks up existing capacities only in
                // Controller.FacilityCalendar.WorkStationCapacities.
                _workstationCapacityManagerBC.GetWorkStationCapacitiesForTimePeriod(Controller.FacilityCalendar, freshCalendar, start, len);

                foreach (DateTime dt in days)
                {
                    foreach (WorkStation ws in _setCapacityArgs.SelectedWorkStations)
                    {
                        WorkStationCapacity workStationCapacity = Controller.FacilityCalendar.WorkStationCapacities
                                                                    .FirstOrDefault(wsc => wsc.WorkStationId == ws.Id && wsc.CapacityDate == dt.Date);

                        // A day whose DayCapacities slot is null is left untouched. For example,
                        // with only slot 1 set to 8 over one week, only the Monday gets capacity 8
                        // for each selected workstation. An existing record is overwritten, and a
                        // missing one is added.
                        if (workStationCapacity != null && _setCapacityArgs.DayCapacities[(int)dt.DayOfWeek].HasValue)
                        {
                            workStationCapacity.SetCapacity = _setCapacityArgs.DayCapacities[(int)dt.DayOfWeek].Value;
                        }
                        else if (_setCapacityArgs.DayCapacities[(int)dt.DayOfWeek].HasValue)
                        {
                            workStationCapacity = new WorkStationCapacity { WorkStationId = ws.Id, CapacityDate = dt.Date, SetCapacity = _setCapacityArgs.DayCapacities[(int)dt.DayOfWeek].Value, FacilityCalendarId = Controller.FacilityCalendar.Id };
                            Controller.FacilityCalendar.WorkStationCapacities.Add(workStationCapacity);
                        }
                    }
                }

                // The update's broken rules replace the empty list built earlier, and the check
                // below guards against a null result.
                brokenRules = _facilityCalendarManagerBC.Update(Controller.FacilityCalendar);
            }

            // The lock is released on every path, including after a failed update or a cancelled
            // dialog. A lock found held by another owner is left in place.
            if (!isLockHeldByOther)
            {
                // Releases whichever lock record was used above. That is either the one just taken
                // or an existing record that was not locked.
                LockHelper.UnlockEntity(entityLock);
            }

            // Only the first broken rule is shown. When there are none, including after a
            // cancelled dialog, the controller is refreshed.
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
        /// Ignores null. Otherwise it sets the controller's rate and checks only the matching
        /// button. The == here compares object references, so it matches when the parameter is the
        /// same boxed value the button carries.
        /// </summary>
        private void ChangeRefreshRate(object refreshRate)
        {
            if (refreshRate != null)
            {
                _controller.RefreshRate = (RefreshRate)refreshRate;

                foreach (Button refreshRateButton in _refreshRateButtonList)
                {
                    refreshRateButton.IsChecked = refreshRateButton.CommandParameter == refreshRate;
                }
            }
        }

        /// <summary>
        /// Same pattern as ChangeRefreshRate, but the value goes into the controller's
        /// InitialAvailableItemsDisplayMode observable. The button match is again a reference
        /// comparison on the boxed CommandParameter.
        /// </summary>
        private void ChangeInitialAvailableItemsDisplayMode(object initialAvailableItemsDisplayMode)
        {
            if (initialAvailableItemsDisplayMode != null)
            {
                _controller.InitialAvailableItemsDisplayMode.Value = (AvailableItemsDisplayMode)initialAvailableItemsDisplayMode;

                foreach (Button initialAvailableItemsButton in _availableItemsDisplayModeButtonList)
                {
                    initialAvailableItemsButton.IsChecked = (initialAvailableItemsButton.CommandParameter == initialAvailableItemsDisplayMode);
                }
            }
        }

        /// <summary>
        /// Raised for any property change on the selected scheduled item. It makes the ribbon
        /// re-query the three split-job commands and both servicing-period commands.
        /// </summary>
        private void SelectedScheduledEntity_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _openSplitJobRibbonWindowCommand.RaiseCanExecuteChanged();
            _reAlignSplitJobCommand.RaiseCanExecuteChanged();
            _unSplitJobCommand.RaiseCanExecuteChanged();
            _createNewServicingPeriodCommand.RaiseCanExecuteChanged();
            _deleteServicingPeriodCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only the servicing-period commands are re-queried here, because CanCreateServicingPeriod
        /// reads the selected calendar item.
        /// </summary>
        private void ControllerSelectedCalendarItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _createNewServicingPeriodCommand.RaiseCanExecuteChanged();
            _deleteServicingPeriodCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// These predicates and actions pass the selected scheduled item to the split-job service
        /// as a ScheduledEntity. Any other item type arrives as null through the as cast.
        /// </summary>
        private bool CanSplitJob()
        {
            return _splitJobService.CanSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private bool CanRealignSplitJob()
        {
            return _splitJobService.CanRealignSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private bool CanUnsplitJob()
        {
            return _splitJobService.CanUnSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private void SplitJob()
        {
            // Splitting also receives the controller's full ScheduledEntities collection. Realign
            // and unsplit take only the selected item.
            _splitJobService.SplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity, _controller.ScheduledEntities);
        }

        private void RealignSplitJob()
        {
            _splitJobService.RealignSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        private void UnSplitJob()
        {
            _splitJobService.UnSplitJob(_controller.SelectedScheduledItem.Value as ScheduledEntity);
        }

        /// <summary>
        /// Used to sync the ribbon toggle rather than to gate execution: it marks the parameter
        /// handled, checks it when Month is current, and always returns true. The Week, TwoWeek and
        /// Day handlers below follow the same pattern.
        /// </summary>
        private bool CanExecuteSelectMonthView(ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = (CalendarType.Value == CalendarViewType.Month);
            }

            return true;
        }

        private bool CanExecuteSelectWeekView(ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = (CalendarType.Value == CalendarViewType.Week);
            }

            return true;
        }

        private bool CanExecuteSelectTwoWeekView(ICheckableCommandParameter paramter)
        {
            if (paramter != null)
            {
                paramter.Handled = true;
                paramter.IsChecked = (CalendarType.Value == CalendarViewType.TwoWeek);
            }

            return true;
        }

        private bool CanExecuteSelectDayView(ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = (CalendarType.Value == CalendarViewType.Day);
            }

            return true;
        }

        /// <summary>
        /// Checked exactly when trips are hidden. This is the opposite of the trips toggle below,
        /// so only one of the pair shows as checked.
        /// </summary>
        private bool CanExecuteSelectCalendarView(ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = !IsTripsShowing.Value;
            }

            return true;
        }

        private bool CanExecuteSelectTripsView(ICheckableCommandParameter parameter)
        {
            if (parameter != null)
            {
                parameter.Handled = true;
                parameter.IsChecked = IsTripsShowing.Value;
            }

            return true;
        }

        /// <summary>
        /// Each of these four handlers ignores its parameter and delegates to SetCalendarType with
        /// a fixed view type.
        /// </summary>
        private void SelectMonthView(ICheckableCommandParameter parameter)
        {
            SetCalendarType(CalendarViewType.Month);
        }

        private void SelectWeekView(ICheckableCommandParameter parameter)
        {
            SetCalendarType(CalendarViewType.Week);
        }

        private void SelectTwoWeekView(ICheckableCommandParameter paramter)
        {
            SetCalendarType(CalendarViewType.TwoWeek);
        }

        private void SelectDayView(ICheckableCommandParameter parameter)
        {
            SetCalendarType(CalendarViewType.Day);
        }

        /// <summary>
        /// Setting the type first and then raising CanExecuteChanged on all four toggles makes each
        /// CanExecute handler re-read the new value and update its checked state.
        /// </summary>
        private void SetCalendarType(CalendarViewType viewType)
        {
            CalendarType.Value = viewType;
            _selectMonthViewCommand.RaiseCanExecuteChanged();
            _selectWeekViewCommand.RaiseCanExecuteChanged();
            _selectTwoWeekViewCommand.RaiseCanExecuteChanged();
            _selectDayViewCommand.RaiseCanExecuteChanged();

            // If a calendar item is selected, the date range is recentred on that item's date
            // before the view object is rebuilt for the new type.
            if (_controller.SelectedCalendarItem.Value != null)
            {
                _controller.ChangeCalendarDateRange(_controller.SelectedCalendarItem.Value.Date);
            }

            // The view is recomputed last, so it reflects both the new type and any range change
            // made above.
            CurrentCalendarView = _controller.GetCurrentCalendarViewFunc(CalendarType.Value);
        }

        /// <summary>
        /// Switches the trips flag, then re-evaluates the toggle buttons and the servicing-period
        /// command, which depends on whether trips are showing.
        /// </summary>
        private void SelectView(bool isTripsShowing)
        {
            // Only the create command is re-queried among the servicing-period commands, since
            // CanCreateServicingPeriod reads IsTripsShowing.
            IsTripsShowing.Value = isTripsShowing;
            _selectTripsViewCommand.RaiseCanExecuteChanged();
            _selectCalendarViewCommand.RaiseCanExecuteChanged();
            _createNewServicingPeriodCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The controller performs the deletion. Returned broken rules are shown together under a
        /// generic deleting-data error, and nothing is shown when the list is empty.
        /// </summary>
        private void DeleteSelectedTrip()
        {
            List<BrokenRule> brokenRules = _controller.DeleteTrip();
            if (brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, brokenRules);
            }
        }

        /// <summary>
        /// Buttons are enabled only for users with Update rights on CalendarRefreshRate. The button
        /// whose value equals the controller's current rate starts checked.
        /// </summary>
        private void IntializeRefreshRateButtonList()
        {
            bool isEnabled = SecurityLogicAPI.GetCurrentUserPrivilege(SchedulingPermission.CalendarRefreshRate).HasFlag(Privilege.Update);

            foreach (RefreshRate refreshRate in Enum.GetValues(typeof(RefreshRate)))
            {
                Button button = new Button(ChangeRefreshRateCommand) { Label = EnumToDisplayConverter.ToDisplayString(refreshRate), CommandParameter = refreshRate, IsChecked = (_controller.RefreshRate == refreshRate), IsEnabled = isEnabled };
                _refreshRateButtonList.Add(button);
            }
        }

        /// <summary>
        /// No privilege check applies here, so these buttons keep their default enabled state. The
        /// one matching the controller's current mode starts checked.
        /// </summary>
        private void IntializeInitialAvailableItemsButtonList()
        {
            foreach (AvailableItemsDisplayMode initialAvailableItemsDisplayMode in Enum.GetValues(typeof(AvailableItemsDisplayMode)))
            {
                Button button = new Button(ChangeInitialAvailableItemsDisplayModeCommand) { Label = EnumToDisplayConverter.ToDisplayString(initialAvailableItemsDisplayMode), CommandParameter = initialAvailableItemsDisplayMode, IsChecked = (_controller.InitialAvailableItemsDisplayMode.Value == initialAvailableItemsDisplayMode) };
                _availableItemsDisplayModeButtonList.Add(button);
            }
        }

        /// <summary>
        /// Requires the calendar view, not trips, and a selected calendar item. Both SelectView and
        /// the selection handlers re-query it.
        /// </summary>
        private bool CanCreateServicingPeriod()
        {
            return !IsTripsShowing.Value && _controller.SelectedCalendarItem.Value != null;
        }

        private void CreateNewServicingPeriod()
        {
            _controller.NewServicingPeriod();
        }

        /// <summary>
        /// Enabled only when the selected scheduled item is a ServicingPeriod. A null selection or
        /// any other item type disables it.
        /// </summary>
        private bool CanDeleteServicingPeriod()
        {
            return _controller.SelectedScheduledItem.Value is ServicingPeriod;
        }

        private void DeleteSelectedServicingPeriod()
        {
            // Same reporting as DeleteSelectedTrip: the controller deletes, and any broken rules
            // are shown under the deleting-data error.
            List<BrokenRule> brokenRules = _controller.DeleteServicingPeriod();
            if (brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, brokenRules);
            }
        }

        /// <summary>
        /// A calendar switch can change AllowTrips and the auto-assign setting, so both are
        /// re-announced here, and the event is forwarded to this view model's own subscribers.
        /// </summary>
        private void Controller_CalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            OnPropertyChanged("AllowTrips");
            CalendarChanged.RaiseEvent(this, e);
            _refreshAutoAssignWorkStationsCommand.RaiseCanExecuteChanged();
        }

        private bool CanRefreshAutoAssignWorkStations()
        {
            // False when there is no facility calendar, so the command stays disabled until a
            // calendar that auto-assigns workstations is loaded.
            return _controller.FacilityCalendar?.AutoAssignWorkstations ?? false;
        }

        private void RefreshAutoAssignWorkStations()
        {
            _controller.RefreshAutoAssignWorkStations();
        }

        #endregion Methods
    }
}
