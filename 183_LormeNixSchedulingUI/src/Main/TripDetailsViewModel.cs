/*
 * Backs the trip details panel of the scheduling screen. It lists the scheduled jobs assigned to
 * the controller's selected trip and the unassigned jobs that could be added. It also lets the
 * user add, remove, split and reorder jobs and edit or complete the trip. A master list of all
 * scheduled entities for the calendar is loaded once, then grouped per trip into a dictionary
 * keyed by the trip's Guid. The available grid hides rows with a row filter, and the assigned
 * collection is copied back into the trip whenever it changes. Add, remove and reorder save their
 * changes and then re-sync these lists, and the controller's trip, calendar and date events drive
 * reloading until Cleanup detaches them.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Trips;
using LormeNix.Projects.UI.Services;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Scheduling.UI.Services;
using Prism.Commands;
using Prism.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;

namespace LormeNix.Scheduling.UI.Main
{
    public partial class TripDetailsViewModel : EmptyViewModel, ICleanupable
    {
        private readonly DelegateCommand _tripPropertyEditedCommand;
        private readonly DelegateCommand _clearFilterDatesCommand;
        private readonly DelegateCommand<IList> _addScheduledEntitiesToTripCommand;
        private readonly DelegateCommand<IList> _removeScheduledEntitiesFromTripCommand;
        private readonly DelegateCommand<ScheduledEntity> _splitScheduledEntityCommand;
        private readonly DelegateCommand _moveScheduledEntitiesInTripUpCommand;
        private readonly DelegateCommand _moveScheduledEntitiesInTripDownCommand;
        private readonly DelegateCommand _completedCheckCommand;
        private readonly DelegateCommand _completedUnCheckCommand;
        private readonly DelegateCommand _selectionChangedCommand;
        private readonly DelegateCommand<string> _sendEmailCommand;
        private readonly ISchedulingController _controller;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly SplitJobService _splitJobService;
        private readonly TripManagerBC _tripManagerBC;
        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// Active trucks and trailers and the facility's employees with the driver skill are the
        /// choices offered for the trip, filled by InitializeTripChildren.
        /// </summary>
        private List<TripVehicle> _availableTrucks;
        private List<Employee> _availableDrivers;
        private List<TripVehicle> _availableTrailers;
        /// <summary>
        /// Keyed by each trip's Guid Id, while an entity points to its trip through TripsId, which
        /// holds the trip's DatabaseId; the dictionary joins the two and must hold a key for any
        /// trip that gets selected, added to or removed from.
        /// </summary>
        private Dictionary<Guid, List<ScheduledEntity>> _allAssignedScheduledEntitiesDictionary;
        /// <summary>
        /// Master list of every scheduled entity loaded for the calendar; the available grid and
        /// the per-trip lists hold these same instances, so setting TripsId on one entity is seen
        /// by all of them.
        /// </summary>
        private readonly EnhancedObservableCollection<ScheduledEntity> _allScheduledEntities = new EnhancedObservableCollection<ScheduledEntity>();
        /// <summary>
        /// Source of the available grid; it keeps all entities and relies on
        /// FilterAssignedEntitiesGrid to hide assigned or out-of-range rows, so it is reset after
        /// any change that affects visibility.
        /// </summary>
        private EnhancedObservableCollection<ScheduledEntity> _entitiesAvailableForTrip;
        private ObservableObject<DateTime?> _startDateForAvailableEntitiesFilter;
        private ObservableObject<DateTime?> _endDateForAvailableEntitiesFilter;
        /// <summary>
        /// Jobs of the selected trip in trip order; its index position is expected to match
        /// TripsOrder minus one, which the move logic relies on.
        /// </summary>
        private EnhancedObservableCollection<ScheduledEntity> _assignedScheduledEntities;
        /// <summary>
        /// Rows selected in the assigned grid; the move commands and their CanExecute checks read
        /// this list.
        /// </summary>
        private List<ScheduledEntity> _selectedAssignedScheduledEntities = new List<ScheduledEntity>();
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly AuditManager _auditManager;
        private readonly IProjectsDialogService _projectsDialogService;
        private readonly ISkilledEmployeeService _skilledEmployeeService;
        private bool _isBulkUpdating = false;
     
        /// <summary>
        /// The order of steps matters: the master list and the dictionary are built before any
        /// handler that reads them is attached, and _entitiesAvailableForTrip is built from the
        /// master list after it is filled.
        /// </summary>
        public TripDetailsViewModel(ISchedulingController controller, IScheduledEntityManagerBC scheduledEntityManagerBC, SplitJobService splitJobService,
           AuditManager auditManager,
           IReportingSelectionApi reportingSelectionApi,
           ReportingContextBuilder reportingContextBuilder, IProjectsDialogService projectsDialogService, ISkilledEmployeeService skilledEmployeeService, ICommonDialogService commonDialogService)
        {
            _controller = controller;
            _scheduledEntityManagerBC = scheduledEntityManagerBC;
            // The trip manager is fetched from the shared mapper rather than injected.
            _tripManagerBC = ManagerBCMapper.Instance.GetManagerBC<TripManagerBC, Trip>();
            _skilledEmployeeService = skilledEmployeeService;
            _commonDialogService = commonDialogService;
            _splitJobService = splitJobService;
            // Needs _skilledEmployeeService and _controller assigned first, since it reads
            // CurrentFacility and the driver skill list.
            InitializeTripChildren();
            
            _clearFilterDatesCommand= new DelegateCommand(ClearFilterDates);
            _tripPropertyEditedCommand = new DelegateCommand(UpdateTrip);
            _addScheduledEntitiesToTripCommand = new DelegateCommand<IList>(AddScheduledEntitiesToTrip, CanAddScheduledEntitiesToTrip);
            _removeScheduledEntitiesFromTripCommand = new DelegateCommand<IList>(RemoveScheduledEntitiesFromTrip);
            _moveScheduledEntitiesInTripUpCommand = new DelegateCommand(() => MoveScheduledEntitiesInTrip(true), CanMoveUp);
            _moveScheduledEntitiesInTripDownCommand = new DelegateCommand(() => MoveScheduledEntitiesInTrip(false), CanMoveDown);
            _completedCheckCommand = new DelegateCommand(UpdateTripAsCompleted);
            _completedUnCheckCommand = new DelegateCommand(UpdateTripAsNotCompleted);
            _selectionChangedCommand = new DelegateCommand(UpdateCommands);
            _sendEmailCommand = new DelegateCommand<string>(SendEmail);
            _startDateForAvailableEntitiesFilter = new ObservableObject<DateTime?>();
            _endDateForAvailableEntitiesFilter = new ObservableObject<DateTime?>();
            InitializeAllAvailableScheduledEntities();
            _entitiesAvailableForTrip = new EnhancedObservableCollection<ScheduledEntity>(_allScheduledEntities);
            _assignedScheduledEntities = new EnhancedObservableCollection<ScheduledEntity>();
            // Every change to the assigned collection is mirrored into the selected trip's own
            // list and refreshes the rollup properties.
            _assignedScheduledEntities.CollectionChanged += AssignedScheduledEntitiesOnCollectionChanged;
            SelectedTrip.PropertyChanged += ChangeSelectedTrip;
            _startDateForAvailableEntitiesFilter.PropertyChanged += DateForAvailableEntitiesFilterOnPropertyChanged;
            _endDateForAvailableEntitiesFilter.PropertyChanged += DateForAvailableEntitiesFilterOnPropertyChanged;
            // Any change of IsTripsShowing, whichever way it flips, runs Cleanup, so this instance
            // stops listening once the trips mode is left.
            _controller.IsTripsShowing.PropertyChanged += LeavingTripsMode;
            _controller.Trips.CollectionChanged += TripsOnCollectionChanged;
            _controller.CalendarChanged += ControllerCalendarChanged;
            _splitScheduledEntityCommand = new DelegateCommand<ScheduledEntity>(SplitScheduledEntity, CanSplitScheduledEntity);
            _reportingSelectionApi = reportingSelectionApi;
            _reportingContextBuilder = reportingContextBuilder;
            _auditManager = auditManager;
            _projectsDialogService = projectsDialogService;
            // The auditor resolves the facility id through this view model, so audit entries use
            // the facility of the controller's current facility calendar.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
            _controller.CalendarChanged += Controller_CalendarChanged;
            _controller.SelectedDate.PropertyChanged += SelectedDateChanged;
        }

        /// <summary>
        /// Acts only while trips are showing: it reloads all entities, re-selects the current
        /// trip's assigned list, then passes the same event args on through CalendarChanged.
        /// </summary>
        private void Controller_CalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            if (_controller.IsTripsShowing.Value)
            {
                RefreshAssignedAndAvailableEntities();
                CalendarChanged?.Invoke(this, e);
            }
        }

        public ISchedulingController Controller { get { return _controller; } }

        public event EventHandler<CalendarChangedEventArgs> CalendarChanged;

        public Calendar SelectedCalendar { get { return _controller.Calendar; } }

        /// <summary>
        /// The selected trip is the controller's shared selected item, so selecting elsewhere on
        /// the screen changes it here too; members that cast it to Trip assume it holds a Trip
        /// whenever it is not null.
        /// </summary>
        public ObservableObject<IScheduledItem> SelectedTrip { get { return _controller.SelectedScheduledItem; } }

        public List<Employee> AvailableDrivers
        {
            get { return _availableDrivers; }
            set { Set(ref _availableDrivers, value, nameof(AvailableDrivers)); }
        }

        public List<TripVehicle> AvailableTrucks
        {
            get { return _availableTrucks; }
            set { Set(ref _availableTrucks, value, nameof(AvailableTrucks)); }
        }

        public List<TripVehicle> AvailableTrailers
        {
            get { return _availableTrailers; }
            set { Set(ref _availableTrailers, value, nameof(AvailableTrailers)); }
        }

        public List<ScheduledEntity> SelectedAssignedScheduledEntities
        {
            get { return _selectedAssignedScheduledEntities; }
            set { Set(ref _selectedAssignedScheduledEntities, value, nameof(SelectedAssignedScheduledEntities)); }
        }
        public ICommand ClearFilterDatesCommand
        {
            get { return _clearFilterDatesCommand; }
        }
        public ICommand AddScheduledEntitiesToTripCommand
        {
            get { return _addScheduledEntitiesToTripCommand; }
        }

        public ICommand RemoveScheduledEntitiesFromTripCommand
        {
            get { return _removeScheduledEntitiesFromTripCommand; }
        }

        public ICommand SplitScheduledEntityCommand
        {
            get { return _splitScheduledEntityCommand; }
        }

        public ICommand TripPropertyEditedCommand
        {
            get { return _tripPropertyEditedCommand; }
        }

        public ICommand CompletedCheckCommand
        {
            get { return _completedCheckCommand; }
        }

        public ICommand CompletedUnCheckCommand
        {
            get { return _completedUnCheckCommand; }
        }
        public ICommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand; }
        }
        public ICommand SendEmailCommand
        {
            get { return _sendEmailCommand; }
        }
        public EnhancedObservableCollection<ScheduledEntity> EntitiesAvailableForTrip
        {
            get { return _entitiesAvailableForTrip; }
            set { Set(ref _entitiesAvailableForTrip, value, nameof(EntitiesAvailableForTrip)); }
        }

        public Facility CurrentFacility
        {
            get { return _controller.CurrentFacility; }
        }

        public EnhancedObservableCollection<ScheduledEntity> AssignedScheduledEntities
        {
            get { return _assignedScheduledEntities; }
            set { Set(ref _assignedScheduledEntities, value, nameof(AssignedScheduledEntities)); }
        }

        public ObservableObject<DateTime?> StartDateForAvailableEntitiesFilter
        {
            get { return _startDateForAvailableEntitiesFilter; }
            set { Set(ref _startDateForAvailableEntitiesFilter, value, nameof(StartDateForAvailableEntitiesFilter)); }
        }

        public ObservableObject<DateTime?> EndDateForAvailableEntitiesFilter
        {
            get { return _endDateForAvailableEntitiesFilter; }
            set { Set(ref _endDateForAvailableEntitiesFilter, value, nameof(EndDateForAvailableEntitiesFilter)); }
        }

        /// <summary>
        /// Despite the name it reports the trip's MaxAlternateHeight, converted to the current
        /// scheme's "Medium" length unit and formatted as a string. It returns empty when no trip
        /// is selected or the height has no value.
        /// </summary>
        public string SelectedTripMaxItemsWidth
        {
            get
            {
                if (SelectedTrip.Value != null)
                {
                    float? maxAlternateHeight = ((Trip)SelectedTrip.Value).MaxAlternateHeight;
                    if (maxAlternateHeight.HasValue)
                        return UnitsAPI.ConvertToExternal(maxAlternateHeight.Value, UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Medium"));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Total weight of the trip's items in the current scheme's "Medium" mass unit, or empty
        /// when there is no trip or no weight.
        /// </summary>
        public string SelectedTripTotalItemsWeight
        {
            get
            {
                if (SelectedTrip.Value != null)
                {
                    if (((Trip)SelectedTrip.Value).TotalItemWeight.HasValue)
                        return UnitsAPI.ConvertToExternal(((Trip)SelectedTrip.Value).TotalItemWeight.Value, UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<MassMeasurementUnit>("Medium"));
                }
                return string.Empty;
            }
        }

        public string SelectedTripTotalItemsContractPrice
        {
            get
            {
                if (SelectedTrip.Value != null)
                {
                    return ((Trip)SelectedTrip.Value).TotalContractPrice.ToString();
                }
                return string.Empty;
            }
        }
        public DelegateCommand MoveScheduledEntitiesInTripUpCommand
        {
            get { return _moveScheduledEntitiesInTripUpCommand; }
        }

        public DelegateCommand MoveScheduledEntitiesInTripDownCommand
        {
            get { return _moveScheduledEntitiesInTripDownCommand; }
        }

        public string TrailerName
        {
            get
            {
                return (SelectedTrip.Value as Trip)?.Trailer?.Name;
            }
        }

        public string TruckName
        {
            get
            {
                return (SelectedTrip.Value as Trip)?.Truck?.Name;
            }
        }

        /// <summary>
        /// True when every assigned job comes from an entity that is neither archived nor purged,
        /// and so also true for a trip with no jobs; CanCompleteTrip uses the same test.
        /// </summary>
        public bool CanChangeDeliveryDate
        {
            get { return AssignedScheduledEntities.All(e => !Controller.IsScheduleItemFromAnArchivedOrPurgedEntity(e)); }
        }

        public bool CanCompleteTrip
        {
            get { return AssignedScheduledEntities.All(e => !Controller.IsScheduleItemFromAnArchivedOrPurgedEntity(e)); }
        }

        public bool IsBulkUpdating
        {
            get { return _isBulkUpdating; }
            set { Set(ref _isBulkUpdating, value, nameof(IsBulkUpdating)); }
        }

        /// <summary>
        /// Precondition: a Trip is selected; it is rescheduled as a single-item array onto its own
        /// current scheduled date.
        /// </summary>
        public void RescheduleSelectedTrip()
        {
            _controller.Reschedule(new[] { (Trip)SelectedTrip.Value }, SelectedTrip.Value.ScheduledDate, null);
        }

        /// <summary>
        /// Detaches every handler attached in the constructor; after this the instance no longer
        /// reacts to the controller.
        /// </summary>
        public void Cleanup()
        {
            _controller.SelectedDate.PropertyChanged -= SelectedDateChanged;
            _controller.IsTripsShowing.PropertyChanged -= LeavingTripsMode;
            SelectedTrip.PropertyChanged -= ChangeSelectedTrip;
            _startDateForAvailableEntitiesFilter.PropertyChanged -= DateForAvailableEntitiesFilterOnPropertyChanged;
            _endDateForAvailableEntitiesFilter.PropertyChanged -= DateForAvailableEntitiesFilterOnPropertyChanged;
            // Cleared after ChangeSelectedTrip is detached, so this view model does not react to
            // its own deselection, though other listeners on the shared selection still see it.
            SelectedTrip.Value = null;
            _controller.CalendarChanged -= ControllerCalendarChanged;
            _controller.CalendarChanged -= Controller_CalendarChanged;
            _assignedScheduledEntities.CollectionChanged -= AssignedScheduledEntitiesOnCollectionChanged;
            _controller.Trips.CollectionChanged -= TripsOnCollectionChanged;
        }

        /// <summary>
        /// Row filter for the grid of available entities: shows the scheduled entities(jobs) that are not yet
        /// assigned to a trip and whose scheduled date lies within the start and end filter dates.
        /// </summary>        
        public void FilterAssignedEntitiesGrid(Object sender, RowFilterEventArgs e)
        {
            bool visible = true;

            // ListSourceRowIndex indexes the grid's source collection, which is
            // EntitiesAvailableForTrip, not the visible row order.
            ScheduledEntity entity = EntitiesAvailableForTrip[e.ListSourceRowIndex];
            // With no trip selected the grid shows nothing, and any entity already carrying a
            // TripsId, for this or another trip, is hidden.
            if (SelectedTrip.Value == null || entity == null || entity.TripsId.HasValue)
                visible = false;
            else if (_startDateForAvailableEntitiesFilter.Value.HasValue ||
                     _endDateForAvailableEntitiesFilter.Value.HasValue)
            {
                // Only calendar days are compared and each bound is inclusive; an unset bound does
                // not constrain. For example, with both bounds on day D, a job on day D at any
                // hour shows, and jobs on D-1 or D+1 are hidden.
                var minScheduledDateConstraint = _startDateForAvailableEntitiesFilter.Value.HasValue
                    ? entity.ScheduledDate.Date >= _startDateForAvailableEntitiesFilter.Value.Value.Date
                    : true;
                visible = (_endDateForAvailableEntitiesFilter.Value.HasValue
                              ? entity.ScheduledDate.Date <= _endDateForAvailableEntitiesFilter.Value.Value.Date
                              : true) && minScheduledDateConstraint;
            }

            e.Visible = visible;
            // Only hidden rows are marked handled; for visible rows the grid's own filter criteria
            // still decide.
            e.Handled = !visible;
        }
        private void LeavingTripsMode(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Cleanup();
        }

        /// <summary>
        /// Reloads the master list, groups assigned entities under their trip's Guid by matching
        /// entity TripsId to trip DatabaseId, and writes each group into that trip's own
        /// AssignedScheduledEntities.
        /// </summary>
        private void InitializeAllAvailableScheduledEntities()
        {
            _allScheduledEntities.Reset(GetAllScheduledEntities());

            // One empty list per trip in the controller, so a trip with no jobs still has a key;
            // duplicate trip Ids would make ToDictionary throw.
            _allAssignedScheduledEntitiesDictionary = _controller.Trips.ToDictionary(t => t.Id, t => new List<ScheduledEntity>());
            foreach (var entity in _allScheduledEntities)
            {
                if (!entity.TripsId.HasValue) continue;

                // An entity whose TripsId matches no loaded trip is left out of every group,
                // though it stays in the master list.
                var trip = (_controller.Trips.FirstOrDefault(t => t.DatabaseId.HasValue && t.DatabaseId.Value == entity.TripsId.Value));
                var tripGuid = trip?.Id;
                if (tripGuid.HasValue)
                {
                    _allAssignedScheduledEntitiesDictionary[tripGuid.Value].Add(entity);
                }
            }
            foreach (var trip in _controller.Trips)
            {
                // Each trip's own list is cleared first, so calling this again (on a calendar change
                // or refresh) replaces its entities instead of adding them a second time.
                trip.AssignedScheduledEntities.Clear();
                trip.AssignedScheduledEntities.AddRange(_allAssignedScheduledEntitiesDictionary[trip.Id]);
            }
        }

        /// <summary>
        /// Runs when the shared selection changes and rebuilds the assigned list, rollup values,
        /// names and filter dates for the new trip.
        /// </summary>
        private void ChangeSelectedTrip(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var trip = SelectedTrip.Value as Trip;
            // While the controller is rescheduling trips, a null selection keeps the current
            // assigned list and rollup values instead of clearing them.
            if (trip == null && !_controller.IsReschedulingTrips)
            {
                AssignedScheduledEntities.Clear();
                OnPropertyChanged("SelectedTripMaxItemsWidth");
                OnPropertyChanged("SelectedTripTotalItemsWeight");
                OnPropertyChanged("SelectedTripTotalItemsContractPrice");
                OnPropertyChanged("CanChangeDeliveryDate");
                OnPropertyChanged("CanCompleteTrip");
            }
            else
            {
                if (trip != null)
                {
                    var tripGuid = trip.Id;
                    // A trip without a dictionary key gets an empty list; in that branch the
                    // assigned collection is not reset.
                    if (!_allAssignedScheduledEntitiesDictionary.ContainsKey(tripGuid))
                        _allAssignedScheduledEntitiesDictionary.Add(tripGuid, new List<ScheduledEntity>());
                    else
                    {
                        AssignedScheduledEntities.Reset(_allAssignedScheduledEntitiesDictionary[tripGuid].OrderBy(x => x.TripsOrder));
                    }
                }
            }
            // Resetting with the same master list forces the grid to re-run the row filter, which
            // depends on the selected trip.
            EntitiesAvailableForTrip.Reset(_allScheduledEntities);
            OnPropertyChanged("TrailerName");
            OnPropertyChanged("TruckName");
            UpdateCommands();
            UpdateFilterDates();
        }

        /// <summary>
        /// Loads scheduled entities across the whole SQL smalldatetime range for the calendar and
        /// current facility, and passes each through Clone before it is used here.
        /// </summary>
        private List<ScheduledEntity> GetAllScheduledEntities()
        {
            return _scheduledEntityManagerBC.GetScheduledEntitiesForTimePeriod(_controller.Calendar, ScheduledEntityManagerBC.SqlSmallDateMinValue,
                ScheduledEntityManagerBC.SqlSmallDateMaxValue, DateTime.Today, CurrentFacility.Id).Select(e => (ScheduledEntity)e.Clone()).ToList();
        }


        /// <summary>
        /// Drops the trip from the entity cache so the manager's Get reads it again. It then copies
        /// only the stored totals, max height and TimeStamp onto the instance the view holds, so
        /// fields the user just edited keep their values.
        /// </summary>
        private void RefreshTripEntity(Trip trip)
        {
            EntityCacheFactory.Instance.GetCache<Trip>().Remove(trip.Id);
            Trip cachedEntity = _tripManagerBC.Get(trip.Id, trip.DatabaseId, false);
            trip.TotalItemWeight = cachedEntity.TotalItemWeight;
            trip.TotalContractPrice = cachedEntity.TotalContractPrice;
            trip.MaxAlternateHeight = cachedEntity.MaxAlternateHeight;
            trip.TimeStamp = cachedEntity.TimeStamp;
        }

        /// <summary>
        /// Order is refresh, recompute scheduling attributes, then update, so the save carries the
        /// latest stored TimeStamp and totals along with the user's edits.
        /// </summary>
        private void UpdateTrip()
        {
            Trip trip = SelectedTrip.Value as Trip;
            if (trip == null) return;
            RefreshTripEntity(trip);
            _tripManagerBC.UpdateSchedulingAttributesInfo(trip);
            _tripManagerBC.Update(trip);
            OnPropertyChanged("TrailerName");
            OnPropertyChanged("TruckName");
        }

        /// <summary>
        /// The trip's completed box was checked: the selected trip is marked completed and saved.
        /// </summary>
        private void UpdateTripAsCompleted()
        {
            UpdateTripCompleted(true);
        }

        /// <summary>
        /// The trip's completed box was cleared: the selected trip is marked not completed and saved.
        /// </summary>
        private void UpdateTripAsNotCompleted()
        {
            UpdateTripCompleted(false);
        }

        /// <summary>
        /// Sets IsCompleted on the selected trip and saves it through UpdateTrip; it does nothing
        /// when no Trip is selected.
        /// </summary>
        private void UpdateTripCompleted(bool isCompleted)
        {
            Trip trip = SelectedTrip.Value as Trip;
            if (trip == null) return;
            trip.IsCompleted = isCompleted;
            UpdateTrip();
        }

        /// <summary>
        /// Reloaded on calendar change as well as in the constructor, because the driver list
        /// depends on the current facility.
        /// </summary>
        private void InitializeTripChildren()
        {
            AvailableDrivers = _skilledEmployeeService.GetSkilledEmployeesFromOrganization(CurrentFacility, SystemSelectionListItemIds.SkillsDriver).ToList();
            TripVehicleManagerBC tripVehicleManager = ManagerBCMapper.Instance.GetManagerBC<TripVehicleManagerBC, TripVehicle>();
            AvailableTrucks = tripVehicleManager.GetTripVehiclesByType(TripVehicleType.Truck).Where(x => x.IsActive).ToList();
            AvailableTrailers = tripVehicleManager.GetTripVehiclesByType(TripVehicleType.Trailer).Where(x => x.IsActive).ToList();
        }

        /// <summary>
        /// A new selected date moves both filter bounds to that date while a trip is selected.
        /// </summary>
        private void SelectedDateChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            UpdateFilterDates();
        }
        /// <summary>
        /// This method sets the start and end dates to automatically filter the available entities upon trip selection.
        /// </summary>
        private void UpdateFilterDates()
        {
            if (_controller.SelectedDate != null && _controller.SelectedDate.Value != null
                && SelectedTrip.Value != null)
            {
                // Both bounds get the same date, so by default only jobs scheduled on the selected
                // day are offered for the trip. Each assignment raises PropertyChanged and so
                // refilters the grid.
                StartDateForAvailableEntitiesFilter.Value = _controller.SelectedDate.Value;
                EndDateForAvailableEntitiesFilter.Value = _controller.SelectedDate.Value;
            }
            else
                ClearFilterDates();
        }

        /// <summary>
        /// This method clears both start and end dates for the read-only filter.
        /// </summary>
        private void ClearFilterDates()
        {
            StartDateForAvailableEntitiesFilter.Value = null;
            EndDateForAvailableEntitiesFilter.Value = null;
        }
        /// <summary>
        /// Either bound changing resets the available collection so the row filter runs again with
        /// the new dates.
        /// </summary>
        private void DateForAvailableEntitiesFilterOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            EntitiesAvailableForTrip.Reset(_allScheduledEntities);
        }

        /// <summary>
        /// Disabled for a null selection; a selection that includes an archived or purged entity
        /// disables adding the whole selection.
        /// </summary>
        private bool CanAddScheduledEntitiesToTrip(IList entities)
        {
            return entities != null && entities.Cast<ScheduledEntity>().All(x => !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x));
        }

        /// <summary>
        /// Gives each chosen job the trip's DatabaseId and the next order numbers and reschedules
        /// the jobs onto the trip's date. It then updates trip rollups and adds the jobs to the
        /// assigned list and the trip's dictionary entry.
        /// </summary>
        private void AddScheduledEntitiesToTrip(IList entities)
        {
            if (entities == null) return;
            var listOfEntities = new List<ScheduledEntity>(entities.Cast<ScheduledEntity>().Where(x => !_controller.IsScheduleItemFromAnArchivedOrPurgedEntity(x)));
            if (!listOfEntities.Any()) return;
            // Every loaded entity, available and assigned, is passed to Reschedule alongside the
            // moved jobs.
            var allEntities = _entitiesAvailableForTrip.Concat(_assignedScheduledEntities).Cast<IScheduledCalendarEntry>().ToList();

            var trip = (Trip)SelectedTrip.Value;

            // Numbering continues after the trip's highest order. For example, if existing orders
            // are 1 to 3, two added jobs get 4 and 5; with no jobs the Max is null, so numbering
            // starts at 1.
            byte order = trip.AssignedScheduledEntities.Max(se => se.TripsOrder) ?? 0;
            foreach (ScheduledEntity entity in listOfEntities)
            {
                // Setting TripsId also makes the row filter hide these jobs from the available
                // grid once it is reset.
                entity.TripsId = trip.DatabaseId;
                entity.TripsOrder = ++order;
            }
            _controller.Reschedule(listOfEntities, trip.ScheduledDate, null, null, allEntities);
            _tripManagerBC.UpdateRollupValues(_controller.Trips);
            // Adding to the assigned collection fires its CollectionChanged handler, which copies
            // the list into the trip and refreshes the totals.
            AssignedScheduledEntities.AddRange(listOfEntities);
            
            foreach (var li in listOfEntities)
            {
                _allAssignedScheduledEntitiesDictionary[trip.Id].Add(li);
            }
            // Refilters the available grid so the newly assigned jobs disappear from it.
            EntitiesAvailableForTrip.Reset(_allScheduledEntities);
            
            UpdateCommands();
        }

        /// <summary>
        /// Clears TripsId and TripsOrder on the chosen jobs and renumbers the rest from 1 in their
        /// current order, then saves every assigned job in one transaction.
        /// </summary>
        private void RemoveScheduledEntitiesFromTrip(IEnumerable entities)
        {
            if (entities == null) return;

            var changedEntities = new List<ChangedEntity>();
            var listOfEntitiesToBeRemoved = new List<ScheduledEntity>(entities.Cast<ScheduledEntity>());
            if (!listOfEntitiesToBeRemoved.Any()) return;
          
            // Each job's TripsId and TripsOrder are captured before any change so a failed save
            // can put them back.
            var originalValues = AssignedScheduledEntities.Select(e => Tuple.Create(e, e.TripsId, e.TripsOrder)).ToList();
            // Remaining jobs close the gaps. For example, with A=1, B=2 and C=3, removing B leaves
            // A=1, C=2 and B with no trip or order.
            byte order = 1;
            foreach (ScheduledEntity entity in AssignedScheduledEntities)
            {
                if (listOfEntitiesToBeRemoved.Contains(entity))
                {
                    entity.TripsId = null;
                    entity.TripsOrder = null;
                }
                else
                    entity.TripsOrder = order++;
                // Removed and kept jobs are all saved as modified, so the new numbering and the
                // cleared trip link are stored together.
                changedEntities.Add(new ChangedEntity(entity, ChangedStatus.Modified));
            }
            // Nothing is removed from the screen unless the save reports no broken rules; on
            // failure the entities get back their earlier TripsId and order in memory.
            var brokenRules = TransactionManager.DefaultInstance.Save(changedEntities.ToArray());

            if (!brokenRules.Any())
            {
                // On success the entity cache is updated with the saved jobs before trip rollups
                // are recomputed.
                ManagerBCHelper.UpdateCache(changedEntities.ToArray(), EntityCacheFactory.Instance.GetCache<ScheduledEntity>());

                _tripManagerBC.UpdateRollupValues(_controller.Trips);
                AssignedScheduledEntities.RemoveRange(listOfEntitiesToBeRemoved);
                foreach (var li in listOfEntitiesToBeRemoved)
                {
                    _allAssignedScheduledEntitiesDictionary[((Trip)SelectedTrip.Value).Id].Remove(li);
                }
                EntitiesAvailableForTrip.Reset(_allScheduledEntities);
            }
            else
            {
                // Restores the captured values on every job that was assigned before the call,
                // whether or not it was chosen for removal.
                foreach (var original in originalValues)
                {
                    original.Item1.TripsId = original.Item2;
                    original.Item1.TripsOrder = original.Item3;
                }
                MessageBoxEx.ShowErrorMessages(Resource.Trips_ErrorRemovingEntities, brokenRules);
            }
            UpdateCommands();
        }
        private bool CanSplitScheduledEntity(ScheduledEntity scheduledEntity)
        {
            return _splitJobService.CanSplitJob(scheduledEntity);
        }
        /// <summary>
        /// The split service receives the whole master list as calendar entries; only when it
        /// reports a split are all lists reloaded so the new parts appear.
        /// </summary>
        private void SplitScheduledEntity(ScheduledEntity scheduledEntity)
        {
            if (_splitJobService.SplitJob(scheduledEntity,
                _allScheduledEntities.OfType<IScheduledCalendarEntry>().ToList()))
            {
                RefreshAssignedAndAvailableEntities();
            }
        }

        /// <summary>
        /// Full reload: the master list and per-trip groups are rebuilt, the selected trip's jobs
        /// are set in TripsOrder order, and the available grid is refiltered.
        /// </summary>
        private void RefreshAssignedAndAvailableEntities()
        {
            InitializeAllAvailableScheduledEntities();
            if (SelectedTrip.Value != null)
            {
                AssignedScheduledEntities.Reset(_allAssignedScheduledEntitiesDictionary[((Trip)SelectedTrip.Value).Id].OrderBy(x => x.TripsOrder));
            }
            EntitiesAvailableForTrip.Reset(_allScheduledEntities);
        }
        /// <summary>
        /// Keeps the selected trip's own job list equal to the assigned collection after every
        /// change, so the trip sees the current set and order, then refreshes dependent properties
        /// and commands.
        /// </summary>
        private void AssignedScheduledEntitiesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (SelectedTrip.Value != null)
            {
                Trip trip = (Trip)SelectedTrip.Value;
                trip.AssignedScheduledEntities.Clear();
                trip.AssignedScheduledEntities.AddRange(AssignedScheduledEntities);

                OnPropertyChanged("SelectedTripMaxItemsWidth");
                OnPropertyChanged("SelectedTripTotalItemsWeight");
                OnPropertyChanged("SelectedTripTotalItemsContractPrice");
                OnPropertyChanged("CanChangeDeliveryDate");
                OnPropertyChanged("CanCompleteTrip");
                UpdateCommands();
            }

        }

        /// <summary>
        /// Enabled when no selected job is first in the list; an empty selection, or a job not
        /// found (IndexOf is -1), does not disable it.
        /// </summary>
        private bool CanMoveUp()
        {
            return SelectedAssignedScheduledEntities.All(x => AssignedScheduledEntities.IndexOf(x) != 0);
        }

        /// <summary>
        /// Enabled when no selected job is last in the list, by the same rules as CanMoveUp.
        /// </summary>
        private bool CanMoveDown()
        {
            return SelectedAssignedScheduledEntities.All(x => AssignedScheduledEntities.IndexOf(x) != AssignedScheduledEntities.Count - 1);
        }

        /// <summary>
        /// Moves each selected job one place up or down by swapping it with its neighbour. It
        /// rewrites both jobs' TripsOrder as position plus one and saves all assigned jobs.
        /// </summary>
        private void MoveScheduledEntitiesInTrip(bool moveUp)
        {
            var orderedScheduledEntities = new List<ScheduledEntity>(SelectedAssignedScheduledEntities);
            if (moveUp)
            {
                // Jobs nearest the moving edge go first, so a run of adjacent selected jobs shifts
                // as a block. For example, moving up jobs at orders 2 and 3: 2 swaps with 1, then
                // 3 swaps with the job now at 2.
                orderedScheduledEntities = orderedScheduledEntities.OrderBy(x => x.TripsOrder).ToList();
            }
            else
            {
                orderedScheduledEntities = orderedScheduledEntities.OrderByDescending(x => x.TripsOrder).ToList();
            }
            foreach (var entity in orderedScheduledEntities)
            {
                int currentIndex = AssignedScheduledEntities.IndexOf(entity);
                int newIndex = moveUp ? currentIndex - 1 : currentIndex + 1;
                // The first job that cannot move stops the loop, so jobs later in the order are
                // left where they are.
                if ((currentIndex < 0) || (currentIndex >= AssignedScheduledEntities.Count) || (newIndex < 0)) break;
                if (newIndex >= AssignedScheduledEntities.Count) break;
                ScheduledEntity tempEntity = AssignedScheduledEntities[currentIndex];
                // TripsOrder is derived from list position, so a swap of positions 1 and 2 (orders
                // 2 and 3) gives the moved job 2 and its neighbour 3.
                tempEntity.TripsOrder = (byte)(newIndex + 1);
                AssignedScheduledEntities[newIndex].TripsOrder = (byte)(currentIndex + 1);
                AssignedScheduledEntities[currentIndex] = AssignedScheduledEntities[newIndex];
                AssignedScheduledEntities[newIndex] = tempEntity;
            }

            // All assigned jobs are saved, not only the two swapped ones.
            ChangedEntity[] changedEntities =
                AssignedScheduledEntities.Select(entity => new ChangedEntity(entity, ChangedStatus.Modified)).ToArray();
            if (!TransactionManager.DefaultInstance.Save(changedEntities).Any())
            {
                ManagerBCHelper.UpdateCache(changedEntities.ToArray(), EntityCacheFactory.Instance.GetCache<ScheduledEntity>());

                // A new list is assigned after a successful save, so the selection property raises
                // a change.
                SelectedAssignedScheduledEntities = orderedScheduledEntities;
            }
            else
            {
                MessageBoxEx.ShowInformationMessage(Resource.Trips_ErrorChangingJobOrderMessage);
            }
            UpdateCommands();
        }

        /// <summary>
        /// Handles calendar changes only while trips are showing, reloading the trip resources and
        /// all entities.
        /// </summary>
        private void ControllerCalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            if (_controller.IsTripsShowing.Value)
            {
                InitializeTripChildren();
                InitializeAllAvailableScheduledEntities();
            }
        }

        /// <summary>
        /// Added trips get a dictionary key and the first new trip becomes selected, which runs
        /// ChangeSelectedTrip. A removed selected trip is deselected and everything is reloaded;
        /// other actions are ignored.
        /// </summary>
        private void TripsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs ea)
        {
            if (ea.Action == NotifyCollectionChangedAction.Add)
            {
                IEnumerable<Trip> newItems = ea.NewItems.Cast<Trip>().ToList();
                foreach (var t in newItems.Where(t => !_allAssignedScheduledEntitiesDictionary.ContainsKey(t.Id)))
                {
                    _allAssignedScheduledEntitiesDictionary.Add(t.Id, new List<ScheduledEntity>());
                }
                if (newItems.Any())
                {
                    // Returning here skips the reload, since the selection change already rebuilds
                    // the lists.
                    SelectedTrip.Value = newItems.First();
                    return;
                }
            }
            if (ea.Action == NotifyCollectionChangedAction.Remove)
            {
                // Trips are compared by Guid Id, so a removed copy of the selected trip also
                // clears the selection.
                if (SelectedTrip.Value != null && ea.OldItems != null && ea.OldItems.Cast<Trip>().Any(x => x.Id == ((Trip)SelectedTrip.Value).Id))
                {
                    SelectedTrip.Value = null;
                }
                RefreshAssignedAndAvailableEntities();
            }
        }

        /// <summary>
        /// Handed to the auditor as its facility resolver; it reads the controller's facility
        /// calendar each time it is called.
        /// </summary>
        private Guid ResolveFacilityId()
        {
            return _controller.FacilityCalendar.FacilitiesId;
        }

        /// <summary>
        /// Asks the move, add and remove commands to re-query CanExecute after selection or list
        /// changes.
        /// </summary>
        private void UpdateCommands()
        {
            _moveScheduledEntitiesInTripDownCommand.RaiseCanExecuteChanged();
            _moveScheduledEntitiesInTripUpCommand.RaiseCanExecuteChanged();
            _addScheduledEntitiesToTripCommand.RaiseCanExecuteChanged();
            _removeScheduledEntitiesFromTripCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Passes the bound string from the view to the dialog service's SendEmail unchanged.
        /// </summary>
        private void SendEmail(string uri)
        {
            _commonDialogService.SendEmail(uri);
        }
    }
}
