using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.CalendarScheduler;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Settings;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessLogic;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Scheduling.UI.Events;
using Prism.Common;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Scheduling.UI
{
    /// <summary>
    /// Contract for the scheduling screen's controller. It holds the selection, calendar, facility
    /// and filter state that views bind to, and it performs the schedule, reschedule and unschedule
    /// operations. It is cleanup-able, so whoever owns the instance must dispose of it when the
    /// screen closes.
    /// </summary>
    public interface ISchedulingController : ICleanupable
    {
        /// <summary>
        /// A property that can be sent in by a the ScheduleItemInfo screen that can be sent over to 
        /// the SchedulingComponent to help with selecting the correct scheduleItemInfo line on the stack view.
        /// </summary>
        Guid ShellId { get; }

        ManagementUserSettings ManagementUserSettings { get; }

        ObservableObject<IScheduledItem> SelectedScheduledItem { get; }

        ObservableCollection<IScheduledItem> SelectedScheduledItems { get; }

        ObservableCollection<ISchedulableCalendarEntry> SelectedUnscheduledItems { get; }

        ObservableObject<bool> HideCompleted { get; }

        ObservableObject<bool> HideCapacities { get; }

        LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility CurrentFacility { get; }

        IEnumerable<LormeNix.Administration.BusinessEntities.Scheduling.Calendar> ActiveCalendars { get; }

        LormeNix.Administration.BusinessEntities.Scheduling.Calendar Calendar { get; set; }

        ObservableObject<CalendarViewType> CalendarType { get; }

        LormeNix.Scheduling.UI.Main.SchedulingReportingContextMode ReportingContextMode { get; set; }

        ObservableObject<LormeNix.Scheduling.UI.Main.AvailableItemsDisplayMode> InitialAvailableItemsDisplayMode { get; }

        LormeNix.Administration.BusinessEntities.Scheduling.FacilityCalendar FacilityCalendar { get; }

        ObservableObject<bool> IsFilterEnabled { get; }

        ObservableObject<bool> IsFilterUpToDate { get; }

        ObservableObject<bool> IsTripsShowing { get; }

        LormeNix.Foundation.Utilities.Collections.EnhancedObservableCollection<ISchedulableCalendarEntry> UnscheduledEntities { get; }

        ObservableObject<ISchedulableCalendarEntry> SelectedSchedulableEntity { get; }

        ObservableObject<CalendarItem> SelectedCalendarItem { get; }

        ObservableObject<DateTime> SelectedDate { get; }

        ObservableCollection<LormeNix.Administration.BusinessEntities.WorkStations.WorkStation> SelectedWorkStations { get; }

        LormeNix.Foundation.Utilities.Collections.EnhancedObservableCollection<IScheduledCalendarEntry> ScheduledEntities { get; }

        LormeNix.Foundation.Utilities.Collections.EnhancedObservableCollection<IScheduledCalendarEntry> FilteredScheduledEntities { get; }

        LormeNix.Foundation.Utilities.Collections.EnhancedObservableCollection<IScheduledItem> ScheduledItems { get; }

        LormeNix.Foundation.Utilities.Collections.EnhancedObservableCollection<Trip> Trips { get; }

        Dictionary<DateTime, List<WorkStationCapacity>> WorkStationCapacities { get; }

        TrackingPointMessenger TrackingPointMessenger { get; }

        Dictionary<Guid, LormeNix.Administration.BusinessEntities.WorkStations.WorkStation> AllWorkStations { get; }

        bool SplitJobOperationInProgress { get; set; }

        RefreshRate RefreshRate { get; set; }

        EnhancedObservableCollection<LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility> AvailableFacilities { get; }

        LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility SelectedFacility { get; set; }

        List<IGridColumnDataCustomization> ColumnDataCustomizations { get; }

        /// <summary>
        /// Used to tell the component to refresh the view/contents.
        /// </summary>
        /// <param name="resetWorkStations">Re-retrieve work stations, also.</param>
        void Refresh();
        /// <summary>
        /// Passing true also re-retrieves the work stations. The parameterless overload is declared
        /// separately, so callers cannot assume which flag value it uses.
        /// </summary>
        void Refresh(bool resetWorkStations);

        bool CheckPermissions(IScheduleItemInfo scheduleItemInfo, CalendarTriggerType triggerType);
        /// <summary>
        /// Overload for checks made without a schedule item. The facility id may be null.
        /// </summary>
        bool CheckPermissions(Guid calendarId, Guid? facilitiesId, CalendarTriggerType triggerType);

        void RefreshViewAfterRefreshingSchedulingEntity(IScheduleItemInfo refreshedEntity, Guid selectedWorkStationId, SchedulingLockAndRefreshStatus status);

        /// <summary>
        /// A null insertionIndex means no explicit position was given. The optional calendarId and
        /// scheduledEntities parameters let a caller act on a calendar or entry list other than the
        /// controller's current one.
        /// </summary>
        void Reschedule(IEnumerable<ScheduledEntity> entitiesToReschedule, DateTime date, int? insertionIndex,
            Guid? calendarId = null, IList<IScheduledCalendarEntry> scheduledEntities = null);
        /// <summary>
        /// Trips have their own overloads because a trip can be moved either to a date and index or
        /// onto a specific calendar item.
        /// </summary>
        void Reschedule(IEnumerable<Trip> tripsToReschedule, DateTime date, int? insertionIndex);
        void Reschedule(IEnumerable<Trip> tripsToReschedule, CalendarItem calendarItem);

        /// <summary>
        /// The caller supplies the target work station explicitly.
        /// GetWorkStationForSchedulableEntity can be used to resolve a default one.
        /// </summary>
        void Schedule(SchedulableEntity schedulableEntity, DateTime date,
            LormeNix.Administration.BusinessEntities.WorkStations.WorkStation targetWorkStation, int? insertionIndex,
            Guid? calendarId = null, IList<IScheduledCalendarEntry> scheduledEntities = null);

        /// <summary>
        /// When scheduledEntities is null, the operation falls to the controller's own collections,
        /// as in Schedule and Reschedule.
        /// </summary>
        void Unschedule(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities = null);

        void SaveSelectedDaySchedulePriority();

        void SetSelectedWorkStations(IEnumerable<LormeNix.Administration.BusinessEntities.WorkStations.WorkStation> selectedWorkStations);

        LormeNix.Administration.BusinessEntities.WorkStations.WorkStation GetWorkStationSelection();

        LormeNix.Administration.BusinessEntities.WorkStations.WorkStation GetWorkStationForSchedulableEntity(SchedulableEntity schedulableEntity);

        void ChangeCalendarDateRange(DateTime baseStartDate);

        /// <summary>
        /// Returns the broken rules found. showErrors decides whether they are also shown to the
        /// user. oldWorkStationsID may be null when there was no previous work station.
        /// </summary>
        List<BrokenRule> SyncOwnerData(IScheduleItemInfo scheduleItemInfo, Guid? oldWorkStationsID, bool showErrors, bool removeNewCachedClonedTransaction);

        /// <summary>
        /// The boolean return reports whether the calendar was actually changed.
        /// </summary>
        bool ChangeCalendar(LormeNix.Administration.BusinessEntities.Scheduling.Calendar newCalendar, bool resetWorkStations);

        void RequestDockingLayoutReset();

        /// <summary>
        /// Occurs when the calendar changes.
        /// </summary>
        event EventHandler<CalendarChangedEventArgs> CalendarChanged;

        event EventHandler<RequestWorkStationRefreshEventArgs> RequestWorkStationRefresh;
        event EventHandler ResetDockingLayout;

        event EventHandler<SelectedTripDateChangeEventArgs> SelectedTripDateChanged;
        event EventHandler<CalendarDateRangeChangingEventArgs> CalendarDateRangeChanging;

        /// <summary>
        /// Gets the indication of whether there is a background execution or not.
        /// </summary>
        bool IsRefreshing { get; }

        DateTime StartDate { get; }
        DateTime EndDate { get; }
        DayOfWeek FirstDayOfWeek { get; }
        int WeekLength { get; }

        bool RetrievingCalendars { get; }

        LormeNix.Scheduling.UI.Services.TripsService TripsService { get; }

        /// <summary>
        /// Set while trips are being rescheduled. Check it before starting another trip operation.
        /// </summary>
        bool IsReschedulingTrips { get; }

        /// <summary>
        /// Prompts the user for a new trip name, then adds it to the collection of available entities.
        /// </summary>
        void NewTrip();

        /// <summary>
        /// Deletes the selected trip.
        /// </summary>
        List<BrokenRule> DeleteTrip();

        /// <summary>
        /// Set by the view so the controller can get the live CalendarView for a given view type
        /// without referencing the view directly.
        /// </summary>
        Func<CalendarViewType, CalendarView> GetCurrentCalendarViewFunc { get; set; }

        /// <summary>
        /// Prompts the user for a new Servicing Period, then adds it to the collection of available entities.
        /// </summary>
        void NewServicingPeriod();

        void EditServicingPeriod(LormeNix.ProjectManagement.BusinessEntities.Scheduling.ServicingPeriod servicingPeriod);

        /// <summary>
        /// Deletes the selected Servicing Period.
        /// </summary>
        List<BrokenRule> DeleteServicingPeriod();

        /// <summary>
        /// Schedule the specified <see cref="ServicingPeriod"/> on the work station.
        /// </summary>
        /// <param name="servicingPeriod">Servicing Period to schedule.</param>
        /// <param name="date">The date.</param>
        /// <param name="targetWorkStation">The target work station.</param>
        /// <param name="insertionIndex">Index to insert the cut element.</param>
        void Schedule(ServicingPeriod servicingPeriod, DateTime date,
            LormeNix.Administration.BusinessEntities.WorkStations.WorkStation targetWorkStation, int? insertionIndex);

        /// <summary>
        /// Reschedules the specified servicing periods.
        /// </summary>
        /// <param name="servicingPeriodsToReschedule">Servicing Periods to reschedule.</param>
        /// <param name="date">The date.</param>
        /// <param name="insertionIndex">Index to insert the cut element.</param>
        void Reschedule(IEnumerable<ServicingPeriod> servicingPeriodsToReschedule, DateTime date, int? insertionIndex);

        /// <summary>
        /// Unschedules the specified servicing period.
        /// </summary>
        /// <param name="servicingPeriod">Servicing Period to be removed from the work stations schedule.</param>
        void Unschedule(ServicingPeriod servicingPeriod);

        /// <summary>
        /// Only assigns a work station. No date is given, unlike Schedule.
        /// </summary>
        void AssignServicingPeriodToWorkStation(ServicingPeriod servicingPeriodToAssign, Guid targetWorkStationsId);

        /// <summary>
        /// Moves the scheduled items.
        /// </summary>
        /// <param name="targetScheduleItems">The target schedule items.</param>
        /// <param name="selectedScheduleItems">The selected schedule items.</param>
        /// <param name="moveUp">if set to <c>true</c> [move up].</param>
        void MoveScheduledItems(ObservableCollection<IScheduledItem> targetScheduleItems, IList<IScheduledItem> selectedScheduleItems, bool moveUp);

        /// <summary>
        /// The index-based counterpart of MoveScheduledItems, used when items are dropped at a
        /// given position in the list.
        /// </summary>
        void MoveSelectedItems(int newIndex, ObservableCollection<IScheduledItem> targetScheduleItems, IList<IScheduledItem> selectedScheduleItems, bool moveSelectedObjectsDown);

        void ProcessDroppedObject(DropInfo dropInfo, IEnumerable<ICalendarDraggable> droppedItems);
        /// <summary>
        /// Lets callers block edits on items whose owner is archived or purged.
        /// </summary>
        bool IsScheduleItemFromAnArchivedOrPurgedEntity(IScheduleItemInfo scheduleItemInfo);

        /// <summary>
        /// Applies only to unscheduled entities.
        /// </summary>
        void MoveUnscheduledEntitiesToAnotherFacility(
                       IEnumerable<SchedulableEntity> schedulableEntities,
                       Guid newFacilitiesId);
        void RefreshAutoAssignWorkStations();
        /// <summary>
        /// Gets the current users privilege.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <returns></returns>
        Privilege GetCurrentUserPrivilege(SchedulingPermission permission);

        void GetProductionValues();
        IEnumerable<ExternalDataContext> GetReportingContexts();
        /// <summary>
        /// Used to tell drops coming from another scheduling component apart from drops within this
        /// one.
        /// </summary>
        bool IsDragDropBetweenSchedulingComponents(DropInfo dropInfo);
        bool IsScheduledItemPartOfATrip(ScheduledEntity scheduledEntity);

        /// <summary>
        /// The form the bulk scheduling dialog calls after each entity it schedules: brings the
        /// owner's data in step with its new entry, its operations and its job information each
        /// only where asked, and returns the broken rules found without showing them.
        /// </summary>
        List<BrokenRule> SyncOwnerData(IScheduleItemInfo scheduleItemInfo, bool syncOperations, bool syncJI);
    }
}
