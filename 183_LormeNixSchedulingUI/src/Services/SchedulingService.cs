/*
 * Passes the calendar's schedule, reschedule and unschedule requests for scheduled entities and
 * servicing periods on to the scheduling managers, and shows a busy cursor while each call runs.
 * Every call goes out with the same shared set of injected collaborators: the tracking point
 * messenger, the auditor and the reporting API and context builder. The home facility id is read
 * once in the constructor and then reused. It supplies the auditor's facility and is the facility
 * for all servicing period calls. Production group entities get an order lock check before
 * scheduling, and a locked order stops the request before the manager is called.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.UI.SelectionAPI;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Scheduling.UI.Services
{
    public sealed class SchedulingService
    {
        private readonly IAuditor _auditor;
        private readonly ICommonDialogService _dialogService;
        private readonly IEntityCacheFactory _entityCacheFactory;
        /// <summary>
        /// Home facility id, read once at construction. The servicing period methods use it in
        /// place of any facility argument, and the auditor's facility resolver returns it.
        /// </summary>
        private readonly Guid _facilityId;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly ILockingService _lockingService;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly ReportingContextBuilder _reportingContextBuilder;
        private readonly IReportingSelectionApi _reportingSelectionApi;
        private readonly IScheduledEntityManagerBC _scheduledEntityManagerBC;
        private readonly IServicingPeriodManagerBC _servicingPeriodManagerBC;
        private readonly TrackingPointMessenger _trackingPointMessenger;

        public SchedulingService(
            IFacilityManagerBC facilityManagerBC,
            IAuditor auditor,
            ICommonDialogService dialogService,
            IEntityCacheFactory entityCacheFactory,
            IGroupManagerBC groupManagerBC,
            ILockingService lockingService,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            ReportingContextBuilder reportingContextBuilder,
            IReportingSelectionApi reportingSelectionApi,
            TrackingPointMessenger trackingPointMessenger,
            IScheduledEntityManagerBC scheduledEntityManagerBC,
            IServicingPeriodManagerBC servicingPeriodManagerBC)
        {
            // Only the home facility's id is kept, so a later change of home facility is not seen
            // by this instance.
            Organization homeFacility = facilityManagerBC.GetHomeFacility();
            this._facilityId = homeFacility.Id;
            this._auditor = auditor;
            // The delegate is set on the injected auditor and closes over this instance. If that
            // auditor is shared, it reports this service's home facility until something else
            // reassigns the delegate.
            this._auditor.FacilityIdResolver.ResolveFacilityIdDelegate = (LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver.ResolveFacilityId)(() => this._facilityId);
            this._dialogService = dialogService;
            this._entityCacheFactory = entityCacheFactory;
            this._groupManagerBC = groupManagerBC;
            this._lockingService = lockingService;
            this._orderTransactionManagerBC = orderTransactionManagerBC;
            this._reportingContextBuilder = reportingContextBuilder;
            this._reportingSelectionApi = reportingSelectionApi;
            this._scheduledEntityManagerBC = scheduledEntityManagerBC;
            this._servicingPeriodManagerBC = servicingPeriodManagerBC;
            this._trackingPointMessenger = trackingPointMessenger;
        }

        /// <summary>
        /// Moves already scheduled entities to a new day. It returns the manager's map of status
        /// and message keyed by entity id. The trips flag and the date mover review callback go
        /// through unchanged, and the last flag is always true here.
        /// </summary>
        public IDictionary<Guid, (SchedulingLockAndRefreshStatus, string)> Reschedule(
        IEnumerable<ScheduledEntity> entitiesToReschedule,
        DateTime date,
        int? insertionIndex,
        Calendar calendar,
        Guid facilityId,
        IList<IScheduledCalendarEntry> scheduledEntities,
        bool isTripsShowing,
        Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog)
        {
            // A null list becomes an empty one, so the manager always receives a list to read and
            // fill.
            if (scheduledEntities == null)
            {
                scheduledEntities = new List<IScheduledCalendarEntry>();
            }

            // The finally block resets the cursor even when the manager throws. Setting it to null
            // restores the normal cursor.
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                // date.Date drops the time of day, so for example 14:30 on a given day is passed
                // on as midnight of that day.
                return this._scheduledEntityManagerBC.Reschedule(
                    this._trackingPointMessenger,
                    calendar,
                    entitiesToReschedule,
                    insertionIndex,
                    date.Date,
                    facilityId,
                    this._auditor,
                    scheduledEntities,
                    this._reportingSelectionApi,
                    this._reportingContextBuilder,
                    isTripsShowing,
                    openDateMoverReviewDialog,
                    true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Puts an unscheduled entity on a day and work station. Unlike Reschedule, it passes
        /// scheduledEntities through as given, even when it is null.
        /// </summary>
        public (SchedulingLockAndRefreshStatus, string) Schedule(
            SchedulableEntity schedulableEntity,
            DateTime date,
            Guid targetWorkStationId,
            int? insertionIndex,
            Calendar calendar,
            Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities,
            Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog)
        {
            // Verify that we can schedule this entity
            if (schedulableEntity.OwnerType == BusinessObjectType.StructureProductionGroup)
            {
                string lockMessage;

                // Only production group owners are lock checked. When the order is locked, the
                // user sees the error and the manager is never called.
                if (CheckForEntityLock(schedulableEntity, out lockMessage))
                {
                    this._dialogService.ShowErrorMessage(lockMessage);
                    return (SchedulingLockAndRefreshStatus.Locked, lockMessage);
                }
            }

            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                return this._scheduledEntityManagerBC.Schedule(
                    this._trackingPointMessenger,
                    calendar,
                    schedulableEntity,
                    scheduledEntities,
                    insertionIndex,
                    date.Date,
                    targetWorkStationId,
                    facilityId,
                    this._auditor,
                    this._reportingSelectionApi,
                    this._reportingContextBuilder,
                    openDateMoverReviewDialog,
                    true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Takes an entity off the calendar. Both lists are passed to the manager for updating, and
        /// it returns the manager's single status.
        /// </summary>
        public SchedulingLockAndRefreshStatus Unschedule(
            ScheduledEntity scheduledEntity,
            Calendar calendar,
            Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities,
            IList<ISchedulableCalendarEntry> unscheduledEntities)
        {
            // Null lists become empty ones so the manager can always use them.
            if (scheduledEntities == null)
            {
                scheduledEntities = new List<IScheduledCalendarEntry>();
            }

            if (unscheduledEntities == null)
            {
                unscheduledEntities = new List<ISchedulableCalendarEntry>();
            }

            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                return this._scheduledEntityManagerBC.Unschedule(
                    this._trackingPointMessenger,
                    calendar,
                    scheduledEntity,
                    unscheduledEntities,
                    facilityId,
                    this._auditor,
                    scheduledEntities,
                    this._reportingSelectionApi,
                    this._reportingContextBuilder);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The bulk rescheduling dialog's move: the entries go to the day on the work station
        /// given (their own where none is), after the day's last entry, and the other parts of
        /// their split jobs are handed on with them so that the owners' tracking points take the
        /// earliest day of the parts. No date mover review is shown (the dependent tracking points
        /// follow the dependency rules). One status and message per entry, by its id.
        /// </summary>
        public IDictionary<Guid, (SchedulingLockAndRefreshStatus, string)> ScheduleResource(
            IEnumerable<ScheduledEntity> entitiesToReschedule,
            DateTime date,
            int? insertionIndex,
            Calendar calendar,
            Guid facilityId,
            WorkStation workStation,
            IEnumerable<ScheduledEntity> additionalSplitEntities)
        {
            // The list copies references only, so the work station assignment below changes the
            // caller's entity objects. A null input becomes an empty list.
            List<ScheduledEntity> entities = new List<ScheduledEntity>(entitiesToReschedule ?? new List<ScheduledEntity>());
            if (workStation != null)
            {
                foreach (ScheduledEntity scheduledEntity in entities)
                {
                    // This is set before the manager runs. If the reschedule fails, the entities
                    // keep the new work station id.
                    scheduledEntity.WorkStationsID = workStation.Id;
                }
            }

            // The scheduled list holds only the extra split parts, without duplicates by the
            // entries' equality. For example, split parts A, B, A become A, B.
            IList<IScheduledCalendarEntry> scheduledEntities = new List<IScheduledCalendarEntry>();
            foreach (ScheduledEntity splitEntity in additionalSplitEntities ?? new List<ScheduledEntity>())
            {
                if (!scheduledEntities.Contains(splitEntity))
                {
                    scheduledEntities.Add(splitEntity);
                }
            }

            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                // The last three arguments switch off the trip flag, the review callback and the
                // final flag, all of which Reschedule sets.
                return this._scheduledEntityManagerBC.Reschedule(
                    this._trackingPointMessenger,
                    calendar,
                    entities,
                    insertionIndex,
                    date.Date,
                    facilityId,
                    this._auditor,
                    scheduledEntities,
                    this._reportingSelectionApi,
                    this._reportingContextBuilder,
                    false,
                    null,
                    false);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Servicing periods are always rescheduled in the home facility, and no per-item result is
        /// returned.
        /// </summary>
        public void Reschedule(
            IEnumerable<ServicingPeriod> servicingPeriodsToReschedule,
            DateTime date,
            int? insertionIndex,
            Calendar calendar,
            IList<IScheduledCalendarEntry> scheduledEntities)
        {
            if (scheduledEntities == null)
            {
                scheduledEntities = new List<IScheduledCalendarEntry>();
            }

            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                this._servicingPeriodManagerBC.Reschedule(
                    servicingPeriodsToReschedule,
                    date.Date,
                    insertionIndex,
                    calendar,
                    this._facilityId,
                    scheduledEntities,
                    true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// scheduledEntities is passed as given, with no null replacement, unlike the other
        /// servicing period calls.
        /// </summary>
        public void Schedule(
            ServicingPeriod servicingPeriod,
            DateTime date,
            Guid workStationId,
            int? insertionIndex,
            Calendar calendar,
            IList<IScheduledCalendarEntry> scheduledEntities)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                this._servicingPeriodManagerBC.Schedule(
                    servicingPeriod,
                    date.Date,
                    workStationId,
                    insertionIndex,
                    calendar,
                    this._facilityId,
                    scheduledEntities,
                    true);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Null lists become empty ones here, as in the entity Unschedule, and the home facility is
        /// used.
        /// </summary>
        public void Unschedule(
            ServicingPeriod servicingPeriod,
            Calendar calendar,
            IList<IScheduledCalendarEntry> scheduledEntities,
            IList<ISchedulableCalendarEntry> unscheduledEntities)
        {
            if (scheduledEntities == null)
            {
                scheduledEntities = new List<IScheduledCalendarEntry>();
            }

            if (unscheduledEntities == null)
            {
                unscheduledEntities = new List<ISchedulableCalendarEntry>();
            }

            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                this._servicingPeriodManagerBC.Unschedule(
                    servicingPeriod,
                    calendar,
                    this._facilityId,
                    scheduledEntities,
                    unscheduledEntities);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Returns true, with a formatted message, when the order that owns the entity's production
        /// group is locked. The order id comes from the parent structure in the entity cache. If
        /// that is missing, the order transaction lookup on the group's parent is used instead.
        /// </summary>
        public bool CheckForEntityLock(SchedulableEntity schedulableEntity, out string errorMessage)
        {
            // On a false result the message stays empty, which Schedule relies on only when the
            // result is true.
            errorMessage = string.Empty;

            Guid orderId = Guid.Empty;
            var productionGroup = this._groupManagerBC.Get(
                schedulableEntity.OwnerID,
                schedulableEntity.OwnerDbId,
                false) as StructureProductionGroup;

            // A null cache gives a null structure, so the order transaction lookup is used.
            EntityCacheBase<Structure> structureCache = this._entityCacheFactory.GetCache<Structure>();
            Structure structure = structureCache?.GetValue(productionGroup.ParentId);
            if (structure != null)
            {
                orderId = structure.ParentId;
            }
            else
            {
                // probably working with a change order, get the associated details
                orderId = this._orderTransactionManagerBC.GetOrderTransactionIdByEntityIdAndType(
                    productionGroup.ParentDbId,
                    BusinessObjectType.StructureInformation)?.Key ?? Guid.Empty;
            }

            // When neither source finds an order, the id stays Guid.Empty. No lock is requested
            // and the method returns false.
            if (orderId != Guid.Empty)
            {
                // The lock is queried for this single order id. A null lock, or one that is not
                // locked, counts as unlocked.
                var entityLock = this._lockingService.GetEntityLock(new[] { orderId });
                if (entityLock != null && entityLock.IsLocked)
                {
                    // The two branches differ only in the format string. Both add the same "cannot
                    // change" text after a space.
                    if (entityLock.IsLockOwnerCurrentUser)
                    {
                        errorMessage = string.Format(
                            Resource.OT_IsLocked_ByCurrentUser_Message,
                            entityLock.LockOwnerLoginName);
                        errorMessage = errorMessage + " " + Resource.Items_AssemblyWorkstations_CannotChange;
                    }
                    else
                    {
                        errorMessage = string.Format(Resource.OT_IsLocked_Message, entityLock.LockOwnerLoginName);
                        errorMessage = errorMessage + " " + Resource.Items_AssemblyWorkstations_CannotChange;
                    }

                    return true;
                }
            }

            return false;
        }
    }
}
