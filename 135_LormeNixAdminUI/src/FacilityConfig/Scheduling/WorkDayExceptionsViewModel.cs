/*
 * Edits the days off of one work day schedule for one calendar year at a time. Days off for the
 * selected schedule and year are loaded into a snapshot, copied into a yearly collection, and the
 * yearly collection is filtered into a monthly one for the displayed month. Calendar clicks,
 * commands and the bulk dialog change the yearly and monthly collections together. Comparing
 * against the snapshot decides when HasChanges is set. Changing the year or the schedule reloads
 * everything and first asks CancelChanges whether unsaved edits block the switch. Saving writes
 * the yearly collection back through the schedule manager and refreshes the snapshot.
 */
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Resource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public sealed class WorkDayExceptionsViewModel : DeletableBaseViewModel, IAdminLockable, ISyncOnDemand
    {
        private readonly LormeNix.Admin.UI.Services.CalendarService _calendarService;
        /// <summary>
        /// Clone taken at construction; its Id scopes every load and save, and it is the entity
        /// passed for locking and model refresh.
        /// </summary>
        private readonly LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization _cloneOfCurrentOrganization;
        private readonly IAdminController _controller;
        private readonly IWorkDayScheduleManagerBC _workDayScheduleManagerBC;
        private readonly DevExpress.Mvvm.DelegateCommand<DateTime> _selectCalendarDayCommand;
        /// <summary>
        /// Days off as last loaded or saved for the selected schedule and year; adds and removes
        /// compare against it to decide whether to set HasChanges.
        /// </summary>
        private readonly List<DateTime> _originalDaysOff = new List<DateTime>();

        private DateTime _baseDate;
        private DateTime _endDate;
        private DateTime? _selectedDateForAdd;
        private DateTime _startDate;
        private WorkDaySchedule _selectedWorkDaySchedule;
        /// <summary>
        /// True while the selected schedule has not been persisted, so DoSave inserts instead of
        /// updating and DoDelete skips the manager.
        /// </summary>
        private bool _isNew;

        public EnhancedObservableCollection<WorkDaySchedule> AvailableWorkDaySchedules { get; } = new EnhancedObservableCollection<WorkDaySchedule>();
        public Type[] EntityTypes { get; } = new Type[] {
            typeof(LormeNix.Common.IConfigurationBlock),
            typeof(LormeNix.Common.IOrganization),
            typeof(LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.LaborCostSchemeFacility),
            typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.MaterialCostCategoryFacility),
            typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.DeliveryCostToArea),
            typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.PricingSetting),
            typeof(LormeNix.Common.BusinessEntities.ContactInformation.EmailAddress),
            typeof(LormeNix.Common.BusinessEntities.ContactInformation.PostalAddress),
            typeof(LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber),
            typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityProduct),
            typeof(LormeNix.Administration.BusinessEntities.ProductServices.FacilityService),
            typeof(LormeNix.Administration.BusinessEntities.ProductServices.Service),
            typeof(LormeNix.Administration.BusinessEntities.WorkStations.WorkStationCapacity),
            typeof(LormeNix.Common.BusinessEntities.UserDefinedFields.ConfigureUserDefinedField)
        };
        public EnhancedObservableCollection<ScheduledWorkDayException> MonthlyDaysOff { get; } = new EnhancedObservableCollection<ScheduledWorkDayException>();
        public EnhancedObservableCollection<DateTime> YearlyDaysOff { get; } = new EnhancedObservableCollection<DateTime>();

        public WorkDayExceptionsViewModel(IAdminController controller,
                                          LormeNix.Admin.UI.Services.CalendarService calendarService,
                                          IWorkDayScheduleManagerBC workDayScheduleManagerBC,
                                          SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _calendarService = calendarService;
            _workDayScheduleManagerBC = workDayScheduleManagerBC;
            _cloneOfCurrentOrganization = _controller.CurrentOrganization.Clone() as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization;
            LockingInfo = new AdminLockingInfo(AdminLockingInfo.DaysOffLockingId, _cloneOfCurrentOrganization);

            AddCommand = new DelegateCommand(AddWorkDaySchedule);
            // Enabled only for a date in the displayed year that is not already a day off, so the
            // command cannot add a duplicate.
            AddDayOffCommand = new DelegateCommand<DateTime?>(date => AddDayOff(date), date => (date != null) && (date.Value.Year == _baseDate.Year) && !YearlyDaysOff.Contains(date.Value.Date));
            RemoveDaysOffCommand = new DelegateCommand<IList>(dates => RemoveDaysOff(dates), dates => dates != null && dates.Count > 0);
            NextYearCommand = new DelegateCommand(() => BaseDate = BaseDate.AddYears(1));
            PreviousYearCommand = new DelegateCommand(() => BaseDate = BaseDate.AddYears(-1));
            _selectCalendarDayCommand = new DelegateCommand<DateTime>(date => SelectCalendarDay(date));
            BulkResetDaysOffCommand = new DelegateCommand(OpenBulkAdd);

            MonthlyDaysOff.CollectionChanged += MonthlyDaysOff_CollectionChanged;
            // Starts on today's year and month; schedules and days off are not loaded here.
            _baseDate = System.DateTime.Now.Date;
            ResetStartAndEndDates();

            AvailableWorkDaySchedules.CollectionChanged += AvailableWorkDaySchedules_CollectionChanged;
        }

        public ICommand AddCommand { get; }
        public ICommand<DateTime?> AddDayOffCommand { get; }
        public DateTime BaseDate
        {
            get => _baseDate;
            set
            {
                // Year change: days off are per year, so the snapshot and both collections are
                // reloaded from the manager.
                if (value.Year != _baseDate.Year)
                {
                    // When CancelChanges returns true, the new value is not stored and the
                    // notification makes the binding re-read the old date.
                    if (HasChanges && CancelChanges())
                    {
                        OnPropertyChanged(() => BaseDate);
                        return;
                    }
                    Set(ref _baseDate, value);
                    RefreshFromYearChange();
                }
                else if (value.Month != _baseDate.Month)
                {
                    Set(ref _baseDate, value);
                    RefreshMonthlyDaysOff();
                }
                else
                {
                    // Same year and month: the value is not stored, and only the notification is
                    // raised so the binding re-reads the stored date.
                    OnPropertyChanged(() => BaseDate);
                    return;
                }
            }
        }

        public ICommand BulkResetDaysOffCommand { get; }
        public DateTime EndDate
        {
            get => _endDate;
            set => Set(ref _endDate, value);
        }
        public bool InclusiveIndication
        {
            get
            {
                return false;
            }
        }
        public AdminLockingInfo LockingInfo { get; }
        public ICommand NextYearCommand { get; }
        public ICommand PreviousYearCommand { get; }
        public ICommand<IList> RemoveDaysOffCommand { get; }
        public ICommand SelectCalendarDayCommand { get => _selectCalendarDayCommand; }
        public DateTime? SelectedDateForAdd
        {
            get => _selectedDateForAdd;
            set => Set(ref _selectedDateForAdd, value);
        }
        public DateTime StartDate
        {
            get => _startDate;
            private set => Set(ref _startDate, value);
        }
        public WorkDaySchedule SelectedWorkDaySchedule
        {
            get => _selectedWorkDaySchedule;
            set
            {
                // Null is stored without notification, reload or change check.
                if (value == null)
                {
                    _selectedWorkDaySchedule = value;
                    return;
                }

                // Schedules are compared by Id, so a different instance of the same schedule does
                // not trigger a reload.
                if ((_selectedWorkDaySchedule?.Id) != value.Id)
                {
                    if (HasChanges && CancelChanges())
                    {
                        return;
                    }

                    if (Set(ref _selectedWorkDaySchedule, value))
                    {
                        RefreshFromYearChange();
                        _deleteCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads all schedules from the manager and restores the selection by Id, falling back to
        /// the first schedule. First throws if the manager returns none. The field is set directly
        /// so the setter's change check and CancelChanges prompt are bypassed, and the notification
        /// is raised by hand.
        /// </summary>
        public override void DiscardChanges()
        {
            _isNew = false;
            AvailableWorkDaySchedules.Clear();

            // Read after Clear; the selection field itself is not cleared by Clear, so the old Id
            // is still available.
            Guid? previouslySelectedId = SelectedWorkDaySchedule?.Id;
            AvailableWorkDaySchedules.Reset(_workDayScheduleManagerBC.GetAll());
            if (previouslySelectedId != null)
            {
                _selectedWorkDaySchedule = AvailableWorkDaySchedules.FirstOrDefault(x => x.Id == previouslySelectedId);
            }

            if (_selectedWorkDaySchedule == null)
            {
                _selectedWorkDaySchedule = AvailableWorkDaySchedules.First();
            }
            OnPropertyChanged(() => SelectedWorkDaySchedule);
            _deleteCommand.RaiseCanExecuteChanged();

            RefreshFromYearChange();
        }

        /// <summary>
        /// Refreshes the organization through the controller, then rebuilds the schedules and days
        /// off from the manager.
        /// </summary>
        public void Refresh()
        {
            List<BaseEntity> organizationList = new List<BaseEntity> { _cloneOfCurrentOrganization };

            _controller.RefreshModels(organizationList, this);
            DiscardChanges();
        }

        protected override bool CanDelete()
        {
            // Requires more than one schedule, so the last remaining schedule can never be
            // deleted.
            return (SelectedWorkDaySchedule != null) && AvailableWorkDaySchedules.Count > 1;
        }

        protected override ResultInfo DoDelete()
        {
            ResultInfo result = ResultInfo.ValidResult;
            var brokenRules = new List<Foundation.Validation.BrokenRule>();

            if (AvailableWorkDaySchedules.Count == 1)
            {
                brokenRules.Add(new Foundation.Validation.BrokenRule(Resource.WorkDaySchedule_DeleteLastMessage));
            }
            else
            {
                // A new schedule was never persisted, so it is only removed from the list.
                if (!_isNew)
                {
                    brokenRules.AddRange(_workDayScheduleManagerBC.Delete(SelectedWorkDaySchedule));

                    // Any rules returned by the manager are replaced by a single in-use message.
                    if (brokenRules.Any())
                    {
                        brokenRules.Clear();
                        brokenRules.Add(new Foundation.Validation.BrokenRule(null, "Work Day Scheduke", Resource.WorkDaySchedule_InUseMessage));
                    }
                }
            }
            if (brokenRules.Any())
            {
                result = new ResultInfo(brokenRules);
            }
            else
            {
                AvailableWorkDaySchedules.Remove(SelectedWorkDaySchedule);
                // After a successful delete the first remaining schedule becomes selected, and its
                // days off are loaded for the current year.
                _selectedWorkDaySchedule = AvailableWorkDaySchedules.First();
                OnPropertyChanged(() => SelectedWorkDaySchedule);
                RefreshFromYearChange();
            }
            return result;
        }

        protected override ResultInfo DoSave()
        {
            if (SelectedWorkDaySchedule != null)
            {
                if (_isNew)
                {
                    _workDayScheduleManagerBC.InsertWorkDaySchedule(YearlyDaysOff, _cloneOfCurrentOrganization.Id, SelectedWorkDaySchedule);
                    _isNew = false;
                }
                else
                {
                    // The update is scoped to the displayed year, since YearlyDaysOff only holds
                    // days of that year.
                    _workDayScheduleManagerBC.UpdateWorkDaySchedule(YearlyDaysOff, _cloneOfCurrentOrganization.Id, SelectedWorkDaySchedule, _baseDate.Year);
                }

                // The snapshot now matches what was saved, so later adds and removes are judged
                // against it.
                _originalDaysOff.Clear();
                _originalDaysOff.AddRange(YearlyDaysOff);
            }
            // Called even when no schedule is selected.
            return base.DoSave();
        }

        private void AddDayOff(DateTime? date)
        {
            // Dates outside the displayed year are ignored.
            if (date.HasValue && (date.Value.Year == BaseDate.Year))
            {
                this.YearlyDaysOff.Add(date.Value.Date);
                // The monthly view only receives the day when it falls in the displayed month.
                if (date.Value.Month == BaseDate.Month)
                {
                    this.MonthlyDaysOff.Add(new ScheduledWorkDayException(date.Value.Date));
                }
                SelectedDateForAdd = null;

                // Re-adding a day that is in the snapshot does not by itself set HasChanges.
                if (!_originalDaysOff.Contains(date.Value.Date))
                {
                    HasChanges = true;
                }
            }
        }

        private void AddWorkDaySchedule()
        {
            // Runs when there are no unsaved edits, or when CancelChanges returns false.
            if (!HasChanges || !CancelChanges())
            {
                _isNew = true;
                // A blank schedule with no days off is selected through the field, bypassing the
                // setter's reload. HasChanges is set so it can be saved.
                _selectedWorkDaySchedule = new WorkDaySchedule();
                AvailableWorkDaySchedules.Add(_selectedWorkDaySchedule);
                _originalDaysOff.Clear();
                YearlyDaysOff.Clear();
                MonthlyDaysOff.Clear();
                OnPropertyChanged(() => SelectedWorkDaySchedule);
                HasChanges = true;
            }
        }

        private void AvailableWorkDaySchedules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _deleteCommand.RaiseCanExecuteChanged();
        }

        private void OpenBulkAdd()
        {
            // The dialog starts on the whole displayed year (1 January to 31 December).
            Dialogs.BulkResetWorkDayExceptionsArgs bulkAddDaysOffArgs = new Dialogs.BulkResetWorkDayExceptionsArgs(StartDate, EndDate);
            if (_calendarService.ShowBulkResetDaysOffDialog(bulkAddDaysOffArgs))
            {
                // Days off inside the range held by the args after the dialog closes, ends
                // inclusive, are replaced by the days the dialog returns. Days outside the range
                // are kept.
                YearlyDaysOff.RemoveRange(YearlyDaysOff.Where(x => x.Date >= bulkAddDaysOffArgs.StartDate && x.Date <= bulkAddDaysOffArgs.EndDate));
                YearlyDaysOff.AddRange(bulkAddDaysOffArgs.DaysOff);
                RefreshMonthlyDaysOff();
                HasChanges = true;
            }
        }

        private void MonthlyDaysOff_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Bindings to MonthlyDaysOff are notified through the current dispatcher on each
            // change to the collection.
            DispatcherHelper.StartInvokeOnCurrentDispatcher(() =>
            {
                OnPropertyChanged(() => MonthlyDaysOff);
            });
        }

        private void RemoveDaysOff(IList daysToRemove)
        {
            // Cast throws if an item in the selection is not a DateTime.
            List<DateTime> days = daysToRemove.Cast<DateTime>().ToList();

            if (days != null)
            {
                YearlyDaysOff.RemoveRange(days);
                // Monthly entries match on date part against ScheduledDate, while yearly entries
                // are removed by exact value.
                MonthlyDaysOff.RemoveRange(MonthlyDaysOff.Where(day => days.Any(x => x.Date == day.ScheduledDate)));

                // HasChanges is set only when a removed day was in the snapshot; removing an
                // unsaved addition leaves the flag as it was.
                if (days.Any(x => _originalDaysOff.Contains(x)))
                {
                    HasChanges = true;
                }
            }
        }

        private void RefreshFromYearChange()
        {
            // Any reload also clears the new flag, so the next save is an update.
            _isNew = false;
            _originalDaysOff.Clear();
            if (SelectedWorkDaySchedule != null)
            {
                // With no selected schedule the snapshot stays empty, so both collections are
                // cleared.
                _originalDaysOff.AddRange(_workDayScheduleManagerBC.GetDaysOff(_cloneOfCurrentOrganization.Id, SelectedWorkDaySchedule.Id, _baseDate.Year));
            }
            YearlyDaysOff.Reset(_originalDaysOff);

            RefreshMonthlyDaysOff();
            ResetStartAndEndDates();
        }

        private void RefreshMonthlyDaysOff()
        {
            // Filtering on month alone is enough because the yearly collection only holds days of
            // the displayed year.
            MonthlyDaysOff.Reset(YearlyDaysOff.Where(x => x.Month == BaseDate.Month).Select((date) => new ScheduledWorkDayException(date)));
        }

        private void ResetStartAndEndDates()
        {
            StartDate = new DateTime(BaseDate.Year, 1, 1);
            EndDate = new DateTime(BaseDate.Year, 12, 31);
        }

        private void SelectCalendarDay(DateTime date)
        {
            // Clicks on days outside the displayed month, such as spill-over days in the grid, are
            // ignored.
            if (date.Month == BaseDate.Month)
            {
                // Toggles: a day that is already off is removed, otherwise it is added.
                if (YearlyDaysOff.Contains(date))
                {
                    RemoveDaysOff(new List<DateTime> { date });
                }
                else
                {
                    AddDayOff(date);
                }
            }
        }
    }
}
