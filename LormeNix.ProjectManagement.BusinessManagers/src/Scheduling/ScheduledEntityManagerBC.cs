using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The manager controller of scheduled entities (a calendar's entries for the order
    /// transactions, structures, items and groups it schedules).
    /// </summary>
    public partial class ScheduledEntityManagerBC : RootEntityManagerBC<ScheduledEntity, ScheduledEntityManagerBC>, IScheduledEntityManagerBC
    {
        /// <summary>The earliest date SQL Server's smalldatetime holds (a period's open start).</summary>
        public static readonly DateTime SqlSmallDateMinValue = new DateTime(1900, 1, 1);

        /// <summary>The latest date SQL Server's smalldatetime holds (a period's open end).</summary>
        public static readonly DateTime SqlSmallDateMaxValue = new DateTime(2079, 6, 6);

        protected override bool Realize(ScheduledEntity entity)
        {
            return true;
        }

        /// <summary>
        /// The order transaction, structure, item or group that an entry belongs to; null for
        /// another kind or where there is none.
        /// </summary>
        public ITrackableEntity GetTrackableEntity(BusinessObjectType ownerType, long ownerDbId)
        {
            switch (ownerType)
            {
                case BusinessObjectType.OrderTransaction:
                    return ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(databaseId: ownerDbId);
                case BusinessObjectType.Structure:
                    return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(databaseId: ownerDbId);
                case BusinessObjectType.Item:
                    return ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().Get(databaseId: ownerDbId);
                default:
                    return Enum.TryParse(ownerType.ToString(), out GroupType _)
                        ? ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().Get(databaseId: ownerDbId)
                        : null;
            }
        }

        /// <summary>
        /// Gives each uncompleted entity of the facility that the calendar's triggers mark as
        /// scheduled, and that has no entry of the calendar yet, its entry, with the columns of the
        /// calendar's work order template and on the system-defined work station (none is assigned
        /// yet). Gives the rules broken.
        /// </summary>
        public IEnumerable<BrokenRule> CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled(Calendar calendar, Guid facilityId)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            GetWorkOrderTemplateQuery(calendar, out string sql, out string primaryKeyField, out string secondaryKeyField, out IList<KeyValuePair<Guid, Guid>> columns);
            WorkStation workStation = ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>().GetSystemDefinedDummyWorkStation();
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, ScheduledEntity>(
                ScheduledEntityBC.CustomFunction.CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled,
                calendar, sql, primaryKeyField, secondaryKeyField, columns, string.Empty, calendar.SchedulingLevel, workStation?.Id ?? Guid.Empty);
        }

        /// <summary>
        /// The statement of the calendar's work order template (the columns its entries show, on
        /// the business object of its scheduling level, filtered as the template says), its key
        /// columns and the business object and property of each column in order. A calendar with
        /// no template gives no statement and no columns.
        /// </summary>
        private static void GetWorkOrderTemplateQuery(Calendar calendar, out string sql, out string primaryKeyField, out string secondaryKeyField, out IList<KeyValuePair<Guid, Guid>> columns)
        {
            sql = primaryKeyField = secondaryKeyField = string.Empty;
            columns = new List<KeyValuePair<Guid, Guid>>();
            BusinessObjectMetadata rootObject = MetadataHelper.GetAllBusinessObjectMetadata()?.SourceCollection?.OfType<BusinessObjectMetadata>()
                .FirstOrDefault(businessObject => string.Equals(businessObject.Name, calendar.SchedulingLevel.ToString(), StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrWhiteSpace(calendar.WorkOrderTemplate) || rootObject == null)
            {
                return;
            }

            sql = MetadataParser.ParseXML(calendar.WorkOrderTemplate, rootObject, true, out ParseXmlOutParameters parameters);
            primaryKeyField = KeyColumn(parameters, rootObject.PrimaryKeyProperty);
            secondaryKeyField = KeyColumn(parameters, rootObject.UniqueIdentifierProperty);
            foreach (BusinessPropertyMetadata property in parameters.SelectedProperties)
            {
                columns.Add(new KeyValuePair<Guid, Guid>(property.BusinessObjectMetadataId, property.Id));
            }
        }

        private static string KeyColumn(ParseXmlOutParameters parameters, BusinessPropertyMetadata keyProperty)
        {
            return parameters.ColumnProperties.Where(column => column.Value == keyProperty && !parameters.SelectedProperties.Contains(column.Value))
                .Select(column => column.Key).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Whether any of the scheduling units (by database id) is on a trip, as the scheduled
        /// entity controller (180) reads it; false for no units.
        /// </summary>
        public bool EntitiesAreOnTrips(IEnumerable<long> schedulingUnitIds)
        {
            List<long> ids = schedulingUnitIds?.ToList() ?? new List<long>();
            if (ids.Count == 0)
            {
                return false;
            }

            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, ScheduledEntity>(
                ScheduledEntityBC.CustomFunction.CheckIfEntitiesOnTrips, ids);
        }

        /// <summary>
        /// The reference (name) of each owner of the type by database id; none for no ids.
        /// </summary>
        public IEnumerable<(long, string)> GetOwnerReferencesByIds(BusinessObjectType ownerType, IEnumerable<long> ownerDbIds)
        {
            List<long> ids = ownerDbIds?.Distinct().ToList() ?? new List<long>();
            if (ids.Count == 0)
            {
                return new List<(long, string)>();
            }

            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<(long DatabaseId, string OwnerReference)>, ScheduledEntity>(
                ScheduledEntityBC.CustomFunction.GetOwnerReferencesByIds, ownerType, ids)
                ?.Select(owner => (owner.DatabaseId, owner.OwnerReference)).ToList() ?? new List<(long, string)>();
        }

        /// <summary>
        /// The calendar's entries of the facility scheduled between the dates, with the columns of
        /// the calendar's work order template (the entities of its scheduling level).
        /// </summary>
        public IList<ScheduledEntity> GetScheduledEntitiesForTimePeriod(Calendar calendar, DateTime startDate, DateTime endDate, DateTime selectedDate, Guid facilityId)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            GetWorkOrderTemplateQuery(calendar, out string sql, out string primaryKeyField, out string secondaryKeyField, out IList<KeyValuePair<Guid, Guid>> columns);
            return ((ScheduledEntityDAC)DAC).GetScheduledEntitiesForTimePeriod(calendar, startDate, endDate, selectedDate, sql, primaryKeyField, secondaryKeyField, columns,
                string.Empty, calendar.SchedulingLevel, facilityId);
        }

        /// <summary>The calendar's entries of the scheduling units (by database id); none for no units.</summary>
        public IList<ScheduledEntity> GetScheduledEntitiesByCalendarUnitsId(Guid calendarId, List<long> calendarUnitsIds)
        {
            if (calendarUnitsIds == null || calendarUnitsIds.Count == 0)
            {
                return new List<ScheduledEntity>();
            }

            return ((ScheduledEntityDAC)DAC).GetScheduledEntitiesByCalendarUnitsId(calendarId, calendarUnitsIds);
        }

        /// <summary>
        /// The facility's entities of the calendar's scheduling level that it has not scheduled,
        /// with the columns of the calendar's work order template.
        /// </summary>
        public IList<SchedulableEntity> GetUnscheduledEntities(Calendar calendar, Guid facilityId)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            GetWorkOrderTemplateQuery(calendar, out string sql, out string primaryKeyField, out string secondaryKeyField, out IList<KeyValuePair<Guid, Guid>> columns);
            return ((ScheduledEntityDAC)DAC).GetUnscheduledEntities(calendar, sql, primaryKeyField, secondaryKeyField, columns, string.Empty, calendar.SchedulingLevel, facilityId);
        }

        /// <summary>
        /// The database id of the owner's tracking point that the attribute shows: of the
        /// attribute's tracking point definitions, the one the owner has (the database picks it
        /// where there are several, as for delivery groups); 0 where the owner has none.
        /// </summary>
        public long GetTrackingPointDbId(SchedulingAttributesInfo info, BusinessObjectType ownerType, long entityOwnerId)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            Guid[] configureTrackingPointIds = info.ConfigurationID?.Distinct().ToArray() ?? new Guid[0];
            if (configureTrackingPointIds.Length == 0)
            {
                return 0;
            }

            ScheduledEntityDAC scheduledEntityDAC = (ScheduledEntityDAC)DAC;
            Guid configureTrackingPointId = configureTrackingPointIds.Length == 1
                ? configureTrackingPointIds[0]
                : scheduledEntityDAC.GetConfigureTrackingPointForDelGroups(configureTrackingPointIds, entityOwnerId, ownerType);
            return configureTrackingPointId == Guid.Empty
                ? 0
                : scheduledEntityDAC.GetTrackingPointIdBasedOnDynamicId(configureTrackingPointId, entityOwnerId, ownerType);
        }

        /// <summary>Stores the entries' scheduled priorities (a day's order on a work station).</summary>
        public void UpdatePriorities(IEnumerable<ScheduledEntity> scheduledEntities)
        {
            List<ScheduledEntity> entries = scheduledEntities?.ToList() ?? new List<ScheduledEntity>();
            if (entries.Count > 0)
            {
                ((ScheduledEntityDAC)DAC).UpdateScheduledEntitiesPriority(entries);
            }
        }

        /// <summary>
        /// Moves the entry to the work station on the same day and stores it: it goes last in the
        /// day's order on the new work station, and the entries left on the old one close up
        /// (their priorities stored, the servicing periods' through their manager).
        /// NoActionRequired where the entry is already on the work station.
        /// </summary>
        public SchedulingLockAndRefreshStatus AssignScheduledEntityToWorkStation(Calendar calendar, ScheduledEntity scheduledEntity, Guid workStationId, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities)
        {
            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            Guid sourceWorkStationId = scheduledEntity.WorkStationsID;
            if (sourceWorkStationId == workStationId)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            ((ScheduledEntityDAC)DAC).AssignScheduledEntityToWorkStation(scheduledEntity, workStationId);
            scheduledEntity.WorkStationsID = workStationId;

            List<IScheduledCalendarEntry> entries = scheduledEntities?.Where(entry => entry != null && entry.Id != scheduledEntity.Id && entry.ScheduledDate.Date == scheduledEntity.ScheduledDate.Date).ToList()
                ?? new List<IScheduledCalendarEntry>();
            List<IScheduledCalendarEntry> targetDay = entries.Where(entry => entry.WorkStationsID == workStationId).OrderBy(entry => entry.ScheduledPriority).ToList();
            targetDay.Add(scheduledEntity);
            StoreDayPriorities(targetDay);
            StoreDayPriorities(entries.Where(entry => entry.WorkStationsID == sourceWorkStationId).OrderBy(entry => entry.ScheduledPriority).ToList());
            return SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>
        /// Numbers a day's entries on a work station from 1 in their order and stores the
        /// priorities that changed.
        /// </summary>
        private void StoreDayPriorities(IList<IScheduledCalendarEntry> entriesInOrder)
        {
            List<IScheduledCalendarEntry> changed = new List<IScheduledCalendarEntry>();
            for (int priority = 0; priority < entriesInOrder.Count; priority++)
            {
                if (entriesInOrder[priority].ScheduledPriority != priority + 1)
                {
                    entriesInOrder[priority].ScheduledPriority = priority + 1;
                    changed.Add(entriesInOrder[priority]);
                }
            }

            UpdatePriorities(changed.OfType<ScheduledEntity>());
            List<ServicingPeriod> servicingPeriods = changed.OfType<ServicingPeriod>().ToList();
            if (servicingPeriods.Count > 0)
            {
                ManagerBCMapper.Instance.GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>().UpdatePriorities(servicingPeriods);
            }
        }
    }
}
