/*
 * Reads and writes scheduling rows for calendars through stored procedures, turning result rows
 * into ScheduledEntity, SchedulableEntity and ScheduledEntityDetails objects or owner-reference
 * tuples. Each public method creates a Database, builds a stored-procedure command, adds scalar
 * values through DACHelper and id lists as structured table-valued parameters, then reads rows,
 * reads a scalar, or just executes. The protected overrides give the RootEntitySPDAC base the
 * procedure names, parameters and row mapping for its get-by-id, insert, update and delete paths,
 * choosing production-group procedures when the owner type is Facility. Several writes copy a
 * returned row version back onto the entity so the next write carries the current value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using System.Collections;
using LormeNix.Foundation.Core.Exceptions;


/// <summary>
/// Provides Data Access capabilities for the Scheduled Entity.
/// </summary>
namespace LormeNix.ProjectManagement.DataAccess.Scheduling
{
    /// <summary>
    /// Provides Data Access capabilities for the Scheduled Entity.
    /// </summary>
    public sealed class ScheduledEntityDAC : RootEntitySPDAC<ScheduledEntity>
    {
        #region Constants
        /// <summary>
        /// Every name below is schema-qualified and bracketed, and is passed as the command text of
        /// a stored-procedure command created with isStoredProc set to true, so no SQL text is
        /// built in this class.
        /// </summary>
        private const string UnscheduledEntitiesStoredProcedure = "[LormeNix].[Get_UnscheduledEntities]";
        private const string GetByIdStoredProcedure = "[LormeNix].[Get_ScheduledEntitiesById]";
        private const string ScheduledEntitiesStoredProcedure = "[LormeNix].[Get_ScheduledEntitiesByTimePeriod]";
        private const string GetScheduledEntitiesByCalendarUnitsIdStoredProcedureSQL = "[LormeNix].[Get_ScheduledEntitiesByCalendarUnitsId]";
        /// <summary>
        /// Insert procedures: GetInsertStatement picks the production-group one when the entity's
        /// OwnerType is Facility and this one for every other owner type.
        /// </summary>
        private const string InsertSQL = "[LormeNix].[Insert_ScheduledEntities]";
        private const string InsertForProductionGroupSQL = "[LormeNix].[Insert_ScheduledEntitiesForProductionGroup]";

        /// <summary>
        /// Update procedures, chosen by GetUpdateStatement with the same Facility rule as the
        /// insert pair above.
        /// </summary>
        private const string UpdateSQL = "[LormeNix].[Update_ScheduledEntities]";
        private const string UpdateForProductionGroupSQL = "[LormeNix].[Update_ScheduledEntitiesForProductionGroup]";

        /// <summary>
        /// Work-station assignment procedures, chosen per entity in
        /// AssignScheduledEntityToWorkStation by the same Facility rule.
        /// </summary>
        private const string AssignScheduledEntityToWorkStationSQL = "[LormeNix].[Update_ScheduledEntityWorkStation]";
        private const string AssignScheduledEntityToWorkStationForProductionGroupSQL = "[LormeNix].[Update_ScheduledEntityWorkStationForProductionGroup]";
        /// <summary>
        /// Used by the base delete path through GetDeleteStoredProcedureName, with parameters from
        /// FillDeleteStoredProcedureParameters.
        /// </summary>
        private const string DeleteStoredProcedureSQL = "[LormeNix].[Del_ScheduledEntities]";
        /// <summary>
        /// The plural procedure takes a table of tracking points in one call; the singular one
        /// below takes one tracking point as scalar parameters.
        /// </summary>
        private const string ProcessScheduledEntitiesForChangeInTrackingPointsSQL = "[LormeNix].[Save_ScheduledEntitiesForChangeInTrackingPoints]";
        private const string ProcessScheduledEntitiesForChangeInTrackingPointSQL = "[LormeNix].[Save_ScheduledEntitiesForChangeInTrackingPoint]";
        private const string GetConfigureTrackingPointForDelGroupsSQL = "[LormeNix].[Get_ConfigureTrackingPointDeliveryGroups]";
        /// <summary>
        /// The single-unit procedure is used by the scalar UpdateScheduledUnitSize overload; the
        /// bulk one below by the overload taking a sequence of SchedulingUnit.
        /// </summary>
        private const string UpdateScheduledUnitsSQL = "[LormeNix].[Save_ScheduledUnits]";
        private const string BulkUpdateScheduledUnitsSQL = "[LormeNix].[Save_ScheduledUnits_For_Calendars]";
        private const string BulkUpdateScheduledPrioritiesSQL = "[LormeNix].[Update_ScheduledPriority]";
        private const string GetUncompletedEntitiesMarkedAsScheduledSQL = "[LormeNix].[Get_UncompletedEntitiesMarkedAsScheduled]";
        private const string GetTrackingPointByConfigurationIdAndOwnerId = "[LormeNix].[Get_TrackingPointByConfigurationIdAndOwnerId]";

        private const string UpdateScheduledEntityUnitSizeSQL = "[LormeNix].[Update_ScheduledEntityUnitSize]";
        private const string GetSplitEntitiesToBeScheduled = "[LormeNix].[Get_ScheduledEntitiesToBeScheduled]";
        private const string CheckIfEntitiesOnTripsStoredProcedure = "[LormeNix].[Check_CalendarIdsAssociatedWithTrips]";
        private const string GetUncompletedScheduledEntityDetailsSql = "[LormeNix].[Get_UncompletedScheduledEntityDetails]";

        /// <summary>
        /// Bulk work-station updates: UpdateScheduledEntitiesWorkStations sends non-Facility rows
        /// to the first procedure and Facility rows to the production-group one.
        /// </summary>
        private const string UpdateScheduledEntityWorkStationsSQL = "[LormeNix].[Update_ScheduledEntityWorkStationList]";
        private const string UpdateScheduledEntityWorkStationsForProductionGroupsSQL = "[LormeNix].[Update_ScheduledEntityWorkStationListForProductionGroups]";
        private const string DeleteUnsplitScheduledEntitiesSQL = "[LormeNix].[Del_UnsplitScheduledEntities]";
        private const string GetOwnerReferencesByIdsSql = "[LormeNix].[Get_OwnerReferencesByIds]";

        #endregion Constants

        #region Fields
        /// <summary>
        /// Zero-based ordinal of the first user-configured attribute column in
        /// GetUncompletedEntitiesMarkedAsScheduled results; attribute i is read from ordinal 10 +
        /// i, so three metadata pairs read ordinals 10, 11 and 12.
        /// </summary>
        private readonly int _firstUserConfiguredColumnForUncompletedEntities = 10;
        /// <summary>
        /// Zero-based ordinal of the first user-configured attribute column in
        /// GetScheduledEntitiesForTimePeriod results; with two metadata pairs the reader takes
        /// ordinals 18 and 19 and gives them sort orders 0 and 1.
        /// </summary>
        private readonly int _firstUserConfiguredColumnForScheduledEntities = 18;
        #endregion Fields

        #region Methods
        /// <summary>
        /// Retrieves a collection of unscheduled entities for the calendar.
        /// </summary>
        /// <param name="workOrderTemplateSQL">The SQL template for a work order.</param>
        /// <param name="primaryKeyField">The primary key field of the work order.</param>
        /// <param name="businessObjectMetadataList">The collection of graphics recipe queries and the user configured metadata columns for those queries.</param>
        /// <param name="whereClause">The WHERE clause of the template that defines which work orders are to be scheduled.  The WHERE clause must 
        /// be prefixed by the WHERE key word.</param>
        /// <param name="secondaryKeyField">The field that is the secondary key field for the work order. Null if a work order definition
        /// does not have a second key field.</param>
        /// <param name="ownerType">The owner type of the owner that is requesting the scheduled entity list.</param>
        /// <param name="facilityId">The facilities ID for which the entities are to be retrieved.</param>
        /// <returns>A collection of unscheduled entities.</returns>
        public IList<SchedulableEntity> GetUnscheduledEntities(Calendar calendar, string workOrderTemplateSQL, string primaryKeyField, string secondaryKeyField, IList<KeyValuePair<Guid, Guid>> businessObjectMetaDataList, string whereClause, BusinessObjectType ownerType, Guid facilityId)
        {
            // The list is filled row by row in the order the procedure returns rows; no row is
            // dropped or merged here.
            IList<SchedulableEntity> schedulableEntities = new List<SchedulableEntity>();
            
            Database database = CreateDatabase();
            
            // The command is disposed when the using block ends, after the reader inside it has
            // been consumed and disposed.
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, UnscheduledEntitiesStoredProcedure, isStoredProc: true))
            {
                // Configure tracking point ids of the calendar's available-for-scheduling
                // triggers, turned into an id table for the procedure; the schedule and completed
                // trigger lists below are built the same way from the same collection.
                DataTable availableTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.AvailableForSchedulingTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                // Setting SqlDbType.Structured makes SqlClient send the DataTable as a
                // table-valued parameter instead of trying to convert it to a scalar.
                SqlParameter availableTrgParameter = new SqlParameter("@AvailableTriggerIDList", availableTriggerDataTable);
                availableTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(availableTrgParameter);

                DataTable scheduledTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.ScheduleTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                SqlParameter scheduledTrgParameter = new SqlParameter("@ScheduledTriggerIDList", scheduledTriggerDataTable);
                scheduledTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(scheduledTrgParameter);

                DataTable completedTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                SqlParameter completedTrgParameter = new SqlParameter("@CompletedTriggerIDList", completedTriggerDataTable);
                completedTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(completedTrgParameter);

                // Facility type and id are sent only for Entity owners on a Manufacturing
                // calendar; in every other case both parameters are left off the command. The same
                // flag later decides whether each entity's facility id comes from the argument or
                // from the row.
                Boolean fillFacilityParams = ownerType == BusinessObjectType.Entity && calendar.FacilityType == FacilityTypes.Manufacturing;
                if (fillFacilityParams)
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityType", DbType.Byte, calendar.FacilityType);
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, facilityId);
                }

                // The calendar id, the work order template, the key column names and the WHERE
                // clause all travel as ordinary string or Guid parameter values; the procedure
                // decides how the strings are applied.
                DACHelper.AddCommandParameter(dbCommand, "@CalendarID", DbType.Guid, calendar.Id);
                DACHelper.AddCommandParameter(dbCommand, "@Query", DbType.String, workOrderTemplateSQL);
                DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyColumn", DbType.String, primaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@SecondaryKeyColumn", DbType.String, secondaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@WhereClause", DbType.String, whereClause);
                // The enum is sent as a byte, so the procedure receives the numeric value of
                // BusinessObjectType.
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                // TypedDataReader wraps the base reader to give getters by column name; the using
                // block closes it before the command is disposed.
                using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        // Builds each entity from the fixed, named columns. Because the facility
                        // argument is chosen by a conditional, the FacilitiesID column is not read
                        // at all when fillFacilityParams is true; the argument is used instead.
                        SchedulableEntity schedulableEntity = new SchedulableEntity(dataReader.GetGuid("CalendarUnitsID"), calendar.Id, dataReader.GetGuid("OwnerID"), dataReader.GetDecimal("UnitSize"), dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"), dataReader.GetTimeStamp("RecordVersion"), fillFacilityParams ? (Guid?) facilityId : dataReader.GetGuid("FacilitiesID"), dataReader.GetInt64("Owner_ID"), dataReader.GetEnum<BusinessObjectType>("OwnerType"),dataReader.GetInt64("CalendarUnits_ID"));

                        // Fill the Attributes Collection
                        var userConfiguredColumn = 9;
                        // Attribute values start at ordinal 9 and advance one column per metadata
                        // pair, while sortOrder records the pair's position; with pairs A and B, A
                        // comes from ordinal 9 with sort order 0 and B from ordinal 10 with sort
                        // order 1.
                        var sortOrder = 0;
                        // The metadata list order must match the order of the attribute columns in
                        // the result, since columns are read by position and not by name.
                        foreach (KeyValuePair<Guid, Guid> businessObjectMetaData in businessObjectMetaDataList)
                        {
                            // The raw column value is read by ordinal without any type conversion;
                            // turning it into a usable value is left to the query manager below.
                            object attributeValue = dataReader.GetValue(userConfiguredColumn);
                            // The manager is looked up through the mapper on every iteration of
                            // the loop rather than once per call.
                            var queryManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
                            // The pair's Key and Value are passed unchanged to the conversion
                            // together with the raw column value, and the same pair is stored on
                            // the attribute below.
                            object convertedAttributValue = queryManagerBC.ConvertMetadataValue(businessObjectMetaData.Key, businessObjectMetaData.Value, attributeValue);
                            // The null-conditional ToString turns a null conversion result into a
                            // null attribute string instead of throwing; the entity's OwnerDbId
                            // and OwnerType tie the attribute to its owner.
                            SchedulingAttributesInfo schedulingQueryAttributesInfo = new SchedulingAttributesInfo(businessObjectMetaData.Key, businessObjectMetaData.Value, convertedAttributValue?.ToString(), schedulableEntity.OwnerDbId, schedulableEntity.OwnerType, sortOrder);
                            schedulableEntity.AttributesInfoList.Add(schedulingQueryAttributesInfo);
                            userConfiguredColumn++;
                            sortOrder++;
                        }

                        // The entity is added after all its attributes, so every returned entity
                        // has one attribute per metadata pair.
                        schedulableEntities.Add(schedulableEntity);
                    }
                }
            }
            // An empty result set gives an empty list, never null.
            return schedulableEntities;
        }

        /// <summary>
        /// Retrieves a collection of scheduled entities for the selected time period.
        /// </summary>
        /// <param name="startDate">The start date of the time period.</param>
        /// <param name="endDate">The end date of the time period.</param>
        /// <param name="selectedDate">The date of the selection.</param>
        /// <param name="workOrderTemplateSQL">The SQL template for a work order.</param>
        /// <param name="primaryKeyField">The primary key field of the work order.</param>
        /// <param name="secondaryKeyField">The field that is the secondary key field for the work order. Null if a work order definition
        /// does not have a second key field.</param>
        /// <param name="businessObjectMetadataList">The collection of graphics recipe queries and the user configured metadata columns for those queries.</param>
        /// <param name="whereClause">The WHERE clause of the template that defines which work orders are to be scheduled.  The WHERE clause must 
        /// be prefixed by the WHERE key word.</param>
        /// <param name="ownerType">The owner type of the owner that is requesting the scheduled entity list.</param>
        /// <param name="facilityId">The facilities ID for which the entities are to be retrieved.</param>
        /// <returns>A collection of scheduled entities.</returns>
        public IList<ScheduledEntity> GetScheduledEntitiesForTimePeriod(Calendar calendar, DateTime startDate, DateTime endDate, DateTime selectedDate, string workOrderTemplateSQL, string primaryKeyField, string secondaryKeyField, IList<KeyValuePair<Guid, Guid>> businessObjectMetaDataList, string whereClause, BusinessObjectType ownerType, Guid facilityId)
        {
            // Collects entities in first-seen order; the duplicate check below searches this list,
            // so its contents decide which rows are skipped.
            IList<ScheduledEntity> scheduledEntities = new List<ScheduledEntity>();
            Database database = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(database, ScheduledEntitiesStoredProcedure, isStoredProc: true))
            {
                // The time window is given by start and end dates plus a selected date, all sent
                // as DateTime values without any time-zone conversion here.
                DACHelper.AddCommandParameter(dbCommand, "@CalendarID", DbType.Guid, calendar.Id);
                DACHelper.AddCommandParameter(dbCommand, "@StartDate", DbType.DateTime, startDate);
                DACHelper.AddCommandParameter(dbCommand, "@EndDate", DbType.DateTime, endDate);
                DACHelper.AddCommandParameter(dbCommand, "@SelectedDate", DbType.DateTime, selectedDate);

                // Schedule-trigger ids go in @ScheduledTriggerIDList and completed-trigger ids in
                // @CompletedTriggerIDList; unlike GetUnscheduledEntities, no
                // available-for-scheduling list is sent.
                DataTable startTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.ScheduleTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                SqlParameter startTrgParameter = new SqlParameter("@ScheduledTriggerIDList", startTriggerDataTable);
                startTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(startTrgParameter);

                DataTable completedTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                SqlParameter completedTrgParameter = new SqlParameter("@CompletedTriggerIDList", completedTriggerDataTable);
                completedTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(completedTrgParameter);

                DACHelper.AddCommandParameter(dbCommand, "@Query", DbType.String, workOrderTemplateSQL);
                DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyColumn", DbType.String, primaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@SecondaryKeyColumn", DbType.String, secondaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@WhereClause", DbType.String, whereClause);
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                // Same rule as in GetUnscheduledEntities: facility parameters only for Entity
                // owners on Manufacturing calendars, and the flag also picks where the entity's
                // facility id comes from.
                Boolean fillFacilityParams = ownerType == BusinessObjectType.Entity && calendar.FacilityType == FacilityTypes.Manufacturing;
                if (fillFacilityParams)
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityType", DbType.Byte, calendar.FacilityType);
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, facilityId);
                }

                using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                {
                    // Records the ordinal of every column named ScheduledEntities_Id, compared
                    // case-insensitively, because a row can carry that column more than once.
                    HashSet<int> idColumnList = new HashSet<int>();
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        if (dataReader.GetName(i).Equals("ScheduledEntities_Id", StringComparison.CurrentCultureIgnoreCase))
                        {
                            idColumnList.Add(i);
                        }
                    }

                    // Both the duplicate and consistency checks below must pass for a row to
                    // become an entity; otherwise the row is skipped silently.
                    while (dataReader.Read())
                    {
                        // The Guid id is read first so it can be used for the duplicate check
                        // before any other column is read.
                        Guid scheduledEntitiesId = dataReader.GetGuid("ScheduledEntitiesID");
                        // Linear search over the entities built so far: the first row for a given
                        // Guid wins and later rows with the same Guid are skipped, along with
                        // their attribute columns.
                        Boolean isDuplicateRow = scheduledEntities.Any(se => se.Id == scheduledEntitiesId);
                        // A row is skipped when its ScheduledEntities_Id columns disagree; for
                        // example, ordinals 12 and 30 holding 7 and 9 give two distinct values,
                        // while a single such column always gives a count of one.
                        Boolean invalidRowFound = idColumnList.Select(dataReader.GetInt64).Distinct().Count() > 1;
                        if (!isDuplicateRow && !invalidRowFound)
                        {
                            // The named-column overload used here includes the scheduled entity's
                            // database id, trip id and trip order, unlike the entities built in
                            // GetUncompletedEntitiesMarkedAsScheduled.
                            var scheduledEntity = new ScheduledEntity(
                                scheduledEntitiesId,
                                dataReader.GetGuid("CalendarUnitsID"),
                                calendar.Id,
                                dataReader.GetGuid("OwnerID"),
                                dataReader.GetBoolean("IsCompleted"),
                                dataReader.GetDateTime("ScheduledDate"),
                                dataReader.GetInt32("ScheduledPriority"),
                                dataReader.GetDecimal("ScheduledUnitSize"),
                                dataReader.GetGuid("WorkStationsID"),
                                dataReader.GetBoolean("IsAnchorSplit"),
                                dataReader.GetTimeStamp("RecordVersion"),
                                fillFacilityParams ? (Guid?)facilityId : dataReader.GetGuid("FacilitiesID"),
                                dataReader.GetInt64("CalendarUnits_ID"),
                                dataReader.GetInt64("ScheduledEntities_Id"),
                                dataReader.GetInt64("Owner_ID"),
                                dataReader.GetEnum<BusinessObjectType>("OwnerType"),
                                dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"),
                                dataReader.GetNullableInt64("Trips_Id"),
                                dataReader.GetNullableByte("TripsOrder"));

                            // Fill the Attributes Collection
                            var userConfiguredColumn = _firstUserConfiguredColumnForScheduledEntities;
                            // Attribute columns start at
                            // _firstUserConfiguredColumnForScheduledEntities and each pair takes
                            // the next ordinal, in list order, with sortOrder counting from zero.
                            var sortOrder = 0;
                            foreach (KeyValuePair<Guid, Guid> businessObjectMetaData in businessObjectMetaDataList)
                            {
                                object attributeValue = dataReader.GetValue(userConfiguredColumn);
                                var queryManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
                                // Conversion uses the same manager call and pair values as in
                                // GetUnscheduledEntities, so both methods store attribute strings
                                // in the same form.
                                object convertedAttributValue = queryManagerBC.ConvertMetadataValue(businessObjectMetaData.Key, businessObjectMetaData.Value, attributeValue);
                                SchedulingAttributesInfo schedulingQueryAttributesInfo = new SchedulingAttributesInfo(businessObjectMetaData.Key, businessObjectMetaData.Value, convertedAttributValue?.ToString(), scheduledEntity.OwnerDbId, scheduledEntity.OwnerType, sortOrder);
                                scheduledEntity.AttributesInfoList.Add(schedulingQueryAttributesInfo);
                                userConfiguredColumn++;
                                sortOrder++;
                            }

                            // Only entities that passed both checks reach the list, each with one
                            // attribute per metadata pair.
                            scheduledEntities.Add(scheduledEntity);
                        }
                    }
                }
            }

            // The list holds distinct Guid ids in the order their first valid row arrived.
            return scheduledEntities;
        }

        /// <summary>
        /// Retrieves a collection of scheduled entities for a list of calendar units.
        /// </summary>
        /// <param name="calendarId">a Guid representing the calendarId.</param>
        /// <param name="calendarUnitsIDs">a list of long representing the calendarUnitsIDs.</param>
        /// <returns>A collection of scheduled entities.</returns>
        public IList<ScheduledEntity> GetScheduledEntitiesByCalendarUnitsId(Guid calendarId, List<long> calendarUnitsIDs)
        {
            // Entities from this lookup carry no attributes; only the fixed columns are mapped.
            IList<ScheduledEntity> scheduledEntities = new List<ScheduledEntity>();
            Database database = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetScheduledEntitiesByCalendarUnitsIdStoredProcedureSQL, isStoredProc: true))
            {
                // The long ids go into a table whose single column is named ID, and the table is
                // disposed with the using block after the reader finishes.
                using (DataTable calendarUnitsIDsDataTable = calendarUnitsIDs.CreateDataTableForIdList<long>("ID"))
                {
                    SqlParameter calendarUnitsIDsParameter = new SqlParameter("@CalendarUnits_IDs", calendarUnitsIDsDataTable);
                    calendarUnitsIDsParameter.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(calendarUnitsIDsParameter);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            Guid scheduledEntitiesId = dataReader.GetGuid("ScheduledEntitiesID");
                            // The first row for each Guid wins; later rows for the same scheduled
                            // entity are skipped.
                            Boolean isDuplicateRow = scheduledEntities.Any(se => se.Id == scheduledEntitiesId);
                            if (!isDuplicateRow)
                            {
                                // The calendar id comes from the argument rather than the row, and
                                // the facility id is always read from the FacilitiesID column.
                                var scheduledEntity = new ScheduledEntity(
                                    scheduledEntitiesId,
                                    dataReader.GetGuid("CalendarUnitsID"),
                                    calendarId,
                                    dataReader.GetGuid("OwnerID"),
                                    dataReader.GetBoolean("IsCompleted"),
                                    dataReader.GetDateTime("ScheduledDate"),
                                    dataReader.GetInt32("ScheduledPriority"),
                                    dataReader.GetDecimal("ScheduledUnitSize"),
                                    dataReader.GetGuid("WorkStationsID"),
                                    dataReader.GetBoolean("IsAnchorSplit"),
                                    dataReader.GetTimeStamp("RecordVersion"),
                                    dataReader.GetGuid("FacilitiesID"),
                                    dataReader.GetInt64("CalendarUnits_ID"),
                                    dataReader.GetInt64("ScheduledEntities_Id"),
                                    dataReader.GetInt64("Owner_ID"),
                                    dataReader.GetEnum<BusinessObjectType>("OwnerType"),
                                     dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"),
                                     dataReader.GetNullableInt64("Trips_Id"),
                                     dataReader.GetNullableByte("TripsOrder"));

                                // Rows keep the order returned by the procedure.
                                scheduledEntities.Add(scheduledEntity);
                            }
                        }
                    }
                }
            }

            return scheduledEntities;
        }

        /// <summary>
        /// Supplies the single Guid parameter for the base class's get-by-id call, which runs the
        /// procedure named by GetEntityQueryStatement.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledEntitiesId", DbType.Guid, id);
        }

        /// <summary>
        /// Insert identifies the row by the entity's Guid, while update identifies it by the Int64
        /// DatabaseId; the remaining values come from FillCommonInsertUpdateParams.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ScheduledEntity entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledEntitiesId", DbType.Guid, entity.Id);
            FillCommonInsertUpdateParams(dbCommand, entity);
        }

        private void FillCommonInsertUpdateParams(DbCommand dbCommand, ScheduledEntity entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CalendarUnits_ID", DbType.Int64, entity.CalendarUnitsDbID);
            DACHelper.AddCommandParameter(dbCommand, "@IsCompleted", DbType.Boolean, entity.IsCompleted);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledDate", DbType.DateTime, entity.ScheduledDate);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledPriority", DbType.Int32, entity.ScheduledPriority);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledUnitSize", DbType.Decimal, entity.UnitSize);
            DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, entity.WorkStationsID);
            DACHelper.AddCommandParameter(dbCommand, "@IsAnchorSplit", DbType.Boolean, entity.IsAnchorSplit);
            // Trip id and order are passed straight from the entity, including when they have no
            // value.
            DACHelper.AddCommandParameter(dbCommand, "@Trips_Id", DbType.Int64, entity.TripsId);
            DACHelper.AddCommandParameter(dbCommand, "@TripsOrder", DbType.Int32, entity.TripsOrder);
        }

        /// <summary>
        /// The cast throws InvalidCastException for any BaseEntity that is not a ScheduledEntity.
        /// Delete is driven by the owner's database id and type plus the calendar id, not by the
        /// scheduled entity's own id.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            ScheduledEntity scheduledEntity = (ScheduledEntity)entity;
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, scheduledEntity.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, scheduledEntity.OwnerType);
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, scheduledEntity.CalendarID);
        }

        /// <summary>
        /// The base class runs this procedure for get-by-id and maps the row with CreateEntity.
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            return GetByIdStoredProcedure;
        }

        /// <summary>
        /// Maps a row of scheduled-entity columns, taking the calendar id from
        /// ConfigureCalendarsID; GetLeftOverSplitScheduledEntities also uses it, so its procedure
        /// must return the same column names.
        /// </summary>
        protected override ScheduledEntity CreateEntity(TypedDataReader dataReader)
        {
            ScheduledEntity entity = new ScheduledEntity(
                dataReader.GetGuid("ScheduledEntitiesID"),
                dataReader.GetGuid("CalendarUnitsID"),
                dataReader.GetGuid("ConfigureCalendarsID"),
                dataReader.GetGuid("OwnerID"),
                dataReader.GetBoolean("IsCompleted"),
                dataReader.GetDateTime("ScheduledDate"),
                dataReader.GetInt32("ScheduledPriority"),
                dataReader.GetDecimal("ScheduledUnitSize"),
                dataReader.GetGuid("WorkStationsID"),
                dataReader.GetBoolean("IsAnchorSplit"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetGuid("FacilitiesID"),
                dataReader.GetInt64("CalendarUnits_ID"),
                dataReader.GetInt64("ScheduledEntities_Id"),
                dataReader.GetInt64("Owner_ID"),
                dataReader.GetEnum<BusinessObjectType>("OwnerType"),
                dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"),
                dataReader.GetNullableInt64("Trips_Id"),
                dataReader.GetNullableByte("TripsOrder"));

            return entity;
        }

        /// <summary>
        /// DatabaseId.Value throws InvalidOperationException when the entity has no database id, so
        /// only saved entities can be updated. The entity's current RecordVersion is sent along
        /// with the row.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ScheduledEntity entity)
        {
            FillCommonInsertUpdateParams(dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledEntities_Id", DbType.Int64, entity.DatabaseId.Value);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteStoredProcedureSQL;
        }

        /// <summary>
        /// Every owner type except Facility uses the plain insert procedure.
        /// </summary>
        protected override string GetInsertStatement(ScheduledEntity entity)
        {
            if (entity.OwnerType != BusinessObjectType.Facility)
            {
                return InsertSQL;
            } else
            {
                return InsertForProductionGroupSQL;
            }
        }

        /// <summary>
        /// Uses a soft cast; anything that is not a ScheduledEntity gets an empty string instead of
        /// a procedure name.
        /// </summary>
        protected override string GetUpdateStatement(BaseEntity entity)
        {
            ScheduledEntity scheduledEntity = entity as ScheduledEntity;
            if (scheduledEntity != null)
            {
                if (scheduledEntity.OwnerType != BusinessObjectType.Facility)
                    return UpdateSQL;
                else
                    return UpdateForProductionGroupSQL;
            }

            return string.Empty;
        }

        /// <summary>
        /// Needs a saved entity (DatabaseId set) and sends its current TimeStamp. The procedure's
        /// scalar result, when it is a byte array, becomes the entity's new TimeStamp; a null or
        /// non-array result leaves the old value in place.
        /// </summary>
        public void AssignScheduledEntityToWorkStation(ScheduledEntity scheduledEntity, Guid workStationsId)
        {
            Database db = CreateDatabase();
            // Facility owners use the production-group procedure, all others the plain one.
            string sql = scheduledEntity.OwnerType == BusinessObjectType.Facility ? AssignScheduledEntityToWorkStationForProductionGroupSQL : AssignScheduledEntityToWorkStationSQL;
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, sql, isStoredProc: true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, workStationsId);
                DACHelper.AddCommandParameter(dbCommand, "@ScheduledEntities_Id", DbType.Int64, scheduledEntity.DatabaseId.Value);
                DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, scheduledEntity.TimeStamp);
                Byte[] timeStamp = base.ExecuteScalar(db, dbCommand) as Byte[];
                if (timeStamp != null)
                {
                    scheduledEntity.TimeStamp = new SqlBinary(timeStamp);
                }
            }
        }

        /// <summary>
        /// Sends one tracking point change as scalar parameters for the given calendar; the
        /// exclusion calendar and work station are optional.
        /// </summary>
        public void ProcessScheduledEntitiesForChangeInTrackingPoint(TrackingPoint trackingPoint, Nullable<Guid> calendarIdToExclude, Nullable<Guid> workStationsId, Guid calendarsId)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, ProcessScheduledEntitiesForChangeInTrackingPointSQL, isStoredProc: true))
            {
                //handling timezone of user, date coming from ui sets to 00:00:00 on register, require this to use users timezone 
                var trackDate = trackingPoint.TrackingPointDate.HasValue ? trackingPoint.TrackingPointDate.Value.ToLocalTime() : trackingPoint.TrackingPointDate;
                // ToLocalTime converts a UTC value to local time, leaves a Local value unchanged
                // and treats an Unspecified value as UTC; a null date stays null and is passed as
                // is.
                DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointId", DbType.Guid, trackingPoint.TrackingPointDefinitionId);
                DACHelper.AddCommandParameter(dbCommand, "@ScheduledDate", DbType.DateTime, trackDate);
                DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, trackingPoint.OwnerDbId);
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, trackingPoint.OwnerType);
                // The facility id comes from the tracking point itself rather than from the
                // calendar.
                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, trackingPoint.FacilityId);
                // Optional values are added only when present, so a null argument leaves the
                // parameter off the command entirely.
                if (calendarIdToExclude.HasValue)
                {
                    DACHelper.AddCommandParameter(dbCommand, "@CalendarIdToExclude", DbType.Guid, calendarIdToExclude);
                }
                if(workStationsId.HasValue)
                {
                    DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, workStationsId);
                }
                // The calendar id is always sent, unlike the optional exclusion calendar.
                DACHelper.AddCommandParameter(dbCommand, "@CalendarsId", DbType.Guid, calendarsId);
                base.ExecuteNonQuery(db, dbCommand);
            }
        }

        /// <summary>
        /// Batch form of the single-point method: trackingPoints, workStationIds and calendarIds
        /// are parallel arrays read by the same index, so both other arrays need at least as many
        /// entries as trackingPoints or indexing throws IndexOutOfRangeException.
        /// </summary>
        public void ProcessScheduledEntitiesForChangeInTrackingPoints(TrackingPoint[] trackingPoints, Nullable<Guid> calendarIdToExclude, Nullable<Guid>[] workStationIds, Guid[] calendarIds)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, ProcessScheduledEntitiesForChangeInTrackingPointsSQL, isStoredProc: true))
            {
                using (DataTable dataTable = new DataTable())
                {
                    // Column order here is the order of the values in each row added below;
                    // table-valued parameters are matched to the table type by position.
                    dataTable.Columns.Add("ConfigureTrackingPointsId", typeof(Guid));  
                    dataTable.Columns.Add("Owner_Id", typeof(Int64));
                    dataTable.Columns.Add("OwnerType", typeof(byte));
                    dataTable.Columns.Add("TrackingPointsDate", typeof(DateTime));

                    dataTable.Columns.Add("FacilitiesId", typeof(Guid));
                    dataTable.Columns.Add("WorkStationsId", typeof(Guid));
                    dataTable.Columns.Add("CalendardsId", typeof(Guid));
                    
                    for (int index = 0; index < trackingPoints.Length; index++)
                    {
                        TrackingPoint tp= trackingPoints[index];
                        // Each date gets the same local-time conversion as in the single-point
                        // method before it goes into the table.
                        var trackDate = tp.TrackingPointDate.HasValue ? tp.TrackingPointDate.Value.ToLocalTime() : tp.TrackingPointDate;
                        // One row per tracking point: definition id, owner database id and type,
                        // converted date, facility id, then that index's work station and
                        // calendar.
                        dataTable.Rows.Add(new object[] { tp.TrackingPointDefinitionId, tp.OwnerDbId, tp.OwnerType,  trackDate, tp.FacilityId, workStationIds[index], calendarIds[index] });
                    }

                    SqlParameter tvpTrackingPoints = new SqlParameter("@tvpTrackingPoints", dataTable);
                    tvpTrackingPoints.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(tvpTrackingPoints);

                    // The exclusion calendar applies to the whole batch and is sent only when it
                    // has a value.
                    if (calendarIdToExclude.HasValue)
                    {
                        DACHelper.AddCommandParameter(dbCommand, "@CalendarIdToExclude", DbType.Guid, calendarIdToExclude);
                    }

                    base.ExecuteNonQuery(db, dbCommand);
                }
            }
        }

        /// <summary>
        /// Returns the ConfigureTrackingPointsId of the last row returned for the given ids and
        /// owner, or Guid.Empty when no row comes back.
        /// </summary>
        public Guid GetConfigureTrackingPointForDelGroups(Guid[] configureTrackingPointIDs, long ownerDbId, BusinessObjectType ownerType)
        {
           
            Database database = CreateDatabase();
            Guid configureTrackingPointId= Guid.Empty;

            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetConfigureTrackingPointForDelGroupsSQL, isStoredProc: true))
            {
                // The Guid array becomes the id-table parameter and is disposed with the using
                // block once the reader is done.
                using (DataTable configureTrackingPointsDataTable = configureTrackingPointIDs.CreateDataTableForIdList())
                {
                    SqlParameter configureTrackingPointListParameter = new SqlParameter("@ConfigureTrackingPointList", configureTrackingPointsDataTable);
                    configureTrackingPointListParameter.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(configureTrackingPointListParameter);

                    DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, ownerDbId);
                    DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // Each row overwrites the previous value, so only the final row's id
                            // survives the loop.
                            configureTrackingPointId = dataReader.GetGuid("ConfigureTrackingPointsId");                         

                        }
                    }
                }
            }
            return configureTrackingPointId;
        }


        /// <summary>
        /// Looks up a TrackingPointDetails_Id by configure tracking point id and owner database id
        /// and type.
        /// </summary>
        public long GetTrackingPointIdBasedOnDynamicId(Guid dynamicId, long ownerDbId,BusinessObjectType ownerType)
        {
            long trackingPointsId = 0;
            Database database = CreateDatabase();
            try
            {
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetTrackingPointByConfigurationIdAndOwnerId, isStoredProc: true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", DbType.Guid, dynamicId);
                    DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, ownerDbId);
                    DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // The last row returned wins. The method returns 0 when no row comes
                            // back.
                            trackingPointsId = dataReader.GetInt64("TrackingPointDetails_Id");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The helper processes the exception first, then the bare throw rethrows the same
                // exception with its original stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return trackingPointsId;
        }

        /// <summary>
        /// Sends every entity's database id and priority in one table, then copies each returned
        /// RecordVersion back onto the entity whose Guid matches the row.
        /// </summary>
        public void UpdateScheduledEntitiesPriority(IEnumerable<ScheduledEntity> scheduledEntities)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, BulkUpdateScheduledPrioritiesSQL, isStoredProc: true))
            {
                // ToList materialises the sequence for the table builder; the sequence is
                // enumerated again below to match returned rows.
                using (DataTable dataTable = CreateScheduledPrioritiesDataTable(scheduledEntities.ToList()))
                {
                    SqlParameter tvpScheduledUnits = new SqlParameter("@tvpScheduledPriorities", dataTable);
                    tvpScheduledUnits.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(tvpScheduledUnits);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // Each returned row is matched by Guid with a linear search through
                            // the input entities.
                            ScheduledEntity scheduledEntity = scheduledEntities.FirstOrDefault(e => e.Id == dataReader.GetGuid("ScheduledEntitiesId"));
                            SqlBinary timestamp = dataReader.GetTimeStamp("RecordVersion");
                            // A null row version leaves the entity's current TimeStamp unchanged.
                            if (!timestamp.IsNull)
                            {
                                scheduledEntity.TimeStamp = timestamp;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds not-yet-saved entities for owners the procedure reports: each gets a new Guid,
        /// IsCompleted false, ScheduledDate from TrackingPointsDate, priority 0, the given work
        /// station, no anchor split and no trip.
        /// </summary>
        public IList<ScheduledEntity> GetUncompletedEntitiesMarkedAsScheduled(Calendar calendar, string workOrderTemplateSQL, string primaryKeyField, string secondaryKeyField, IList<KeyValuePair<Guid, Guid>> businessObjectMetaDataList, string whereClause, BusinessObjectType ownerType, Guid workStationsID)
        {
            IList<ScheduledEntity> scheduledEntities = new List<ScheduledEntity>();

            Database database = CreateDatabase();

            using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetUncompletedEntitiesMarkedAsScheduledSQL, isStoredProc: true))
            {
                // Schedule-trigger and completed-trigger ids are sent as two id tables, built from
                // the calendar's trigger collection as in the other queries.
                DataTable startTriggerDataTable = calendar.TriggerCollection
                   .Where(trigger => trigger.TriggerType == CalendarTriggerType.ScheduleTrigger)
                   .Select(ctp => ctp.ConfigureTrackingPointId)
                   .ToList()
                   .CreateDataTableForIdList();

                SqlParameter startTrgParameter = new SqlParameter("@ScheduledTriggerIDList", startTriggerDataTable);
                startTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(startTrgParameter);

                DataTable completedTriggerDataTable = calendar.TriggerCollection
                    .Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger)
                    .Select(ctp => ctp.ConfigureTrackingPointId)
                    .ToList()
                    .CreateDataTableForIdList();

                SqlParameter compltedTrgParameter = new SqlParameter("@CompletedTriggerIDList", completedTriggerDataTable);
                compltedTrgParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(compltedTrgParameter);

                // Unlike the time-period query, no facility parameters are sent, and the work
                // station argument is used only in the entities built below.
                DACHelper.AddCommandParameter(dbCommand, "@CalendarID", DbType.Guid, calendar.Id);
                DACHelper.AddCommandParameter(dbCommand, "@Query", DbType.String, workOrderTemplateSQL);
                DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyColumn", DbType.String, primaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@SecondaryKeyColumn", DbType.String, secondaryKeyField);
                DACHelper.AddCommandParameter(dbCommand, "@WhereClause", DbType.String, whereClause);
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        // This constructor overload takes no scheduled-entity database id, and the
                        // trip id and order are passed as null.
                        ScheduledEntity scheduledEntity = new ScheduledEntity(Guid.NewGuid(), dataReader.GetGuid("CalendarUnitsId"), calendar.Id, dataReader.GetGuid("OwnerID"), false, dataReader.GetDateTime("TrackingPointsDate"), 0, dataReader.GetDecimal("UnitSize"), workStationsID, false, dataReader.GetTimeStamp("RecordVersion"), dataReader.GetGuid("FacilitiesID"), dataReader.GetInt64("CalendarUnits_ID"), dataReader.GetInt64("Owner_ID"), dataReader.GetEnum<BusinessObjectType>("OwnerType"), dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"), null, null);

                        // Fill the Attributes Collection
                        var userConfiguredColumn = _firstUserConfiguredColumnForUncompletedEntities;
                        var sortOrder = 0;
                        foreach (KeyValuePair<Guid, Guid> businessObjectMetaData in businessObjectMetaDataList)
                        {
                            Object attributeValue = dataReader.GetValue(userConfiguredColumn);
                            var queryManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
                            var convertedAttributValue = queryManagerBC.ConvertMetadataValue(businessObjectMetaData.Key, businessObjectMetaData.Value, attributeValue);
                            SchedulingAttributesInfo schedulingQueryAttributesInfo = new SchedulingAttributesInfo(businessObjectMetaData.Key, businessObjectMetaData.Value, convertedAttributValue?.ToString(), scheduledEntity.OwnerDbId, scheduledEntity.OwnerType, sortOrder);
                            scheduledEntity.AttributesInfoList.Add(schedulingQueryAttributesInfo);
                            userConfiguredColumn++;
                            sortOrder++;
                        }
                        // Rows are not checked for duplicates here; each row becomes one entity.
                        scheduledEntities.Add(scheduledEntity);
                    }
                }
            }
            return scheduledEntities;
        }

        /// <summary>
        /// Builds the priority table: ScheduledEntities_Id as Int64 and ScheduledPriority as Int32,
        /// one row per entity in list order. DatabaseId.Value throws InvalidOperationException for
        /// an entity without a database id.
        /// </summary>
        private DataTable CreateScheduledPrioritiesDataTable(IList<ScheduledEntity> scheduledEntities)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("ScheduledEntities_Id", Type.GetType("System.Int64"));
            dataTable.Columns.Add("ScheduledPriority", Type.GetType("System.Int32"));

            for (int index = 0; index < scheduledEntities.Count; index++)
            {
                dataTable.Rows.Add(new object[] { scheduledEntities[index].DatabaseId.Value, scheduledEntities[index].ScheduledPriority });
            }

            return dataTable;
        }

        /// <summary>
        /// Sets the unit size of a single calendar unit, identified by its Int64 database id.
        /// </summary>
        internal void UpdateScheduledUnitSize(Int64 schedulingUnitId, decimal unitSize)
        {
            Database database = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, UpdateScheduledUnitsSQL, isStoredProc: true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@CalendarUnits_Id", DbType.Int64, schedulingUnitId);
                DACHelper.AddCommandParameter(dbCommand, "@UnitSize", DbType.Decimal, unitSize);

                base.ExecuteNonQuery(database, dbCommand);
            }
        }

        /// <summary>
        /// Bulk counterpart of the overload above: every unit's database id and size go in one
        /// table and one call.
        /// </summary>
        internal void UpdateScheduledUnitSize(IEnumerable<SchedulingUnit> entities)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, BulkUpdateScheduledUnitsSQL, isStoredProc: true))
            {
                using (DataTable dataTable = CreateDataTable(entities))
                {
                    SqlParameter tvpScheduledUnits = new SqlParameter("@tvpScheduledUnits", dataTable);
                    tvpScheduledUnits.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(tvpScheduledUnits);

                    base.ExecuteNonQuery(db, dbCommand);
                }
            }
        }
        /// <summary>
        /// Columns CalendarUnits_Id (Int64) and UnitSize (Decimal); DatabaseId.Value throws for a
        /// unit without a database id.
        /// </summary>
        private DataTable CreateDataTable(IEnumerable<SchedulingUnit> entities)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("CalendarUnits_Id", Type.GetType("System.Int64"));
            dataTable.Columns.Add("UnitSize", Type.GetType("System.Decimal"));

            foreach (SchedulingUnit entity in entities)
            {
                dataTable.Rows.Add(new object[] { entity.DatabaseId.Value, entity.UnitSize });
            }

            return dataTable;
        }

        /// <summary>
        /// Changes one scheduled entity's unit size, sending its current TimeStamp; a byte-array
        /// scalar result replaces the entity's TimeStamp, any other result leaves it unchanged.
        /// </summary>
        public void UpdateScheduledEntityUnitSize(ScheduledEntity scheduledEntity, Decimal unitSize)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateScheduledEntityUnitSizeSQL, isStoredProc: true))
            {
                DACHelper.AddCommandParameter(dbCommand, "@ScheduledUnitSize", DbType.Decimal, unitSize);
                DACHelper.AddCommandParameter(dbCommand, "@ScheduledEntities_Id", DbType.Int64, scheduledEntity.DatabaseId.Value);
                DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, scheduledEntity.TimeStamp);
                Byte[] timeStamp = base.ExecuteScalar(db, dbCommand) as Byte[];
                if (timeStamp != null)
                    scheduledEntity.TimeStamp = new SqlBinary(timeStamp);
            }
        }

        /// <summary>
        /// Returns the scheduled entities the procedure reports for the owner ids, scheduled-entity
        /// ids and calendar, each marked IsSplit and mapped through CreateEntity.
        /// </summary>
        public IList<ScheduledEntity> GetLeftOverSplitScheduledEntities(IEnumerable<long> ownerIds, IEnumerable<long> scheduledEntityIds, Guid calendarId)
        {
            List<ScheduledEntity> leftOverEntities = new List<ScheduledEntity>();
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetSplitEntitiesToBeScheduled, isStoredProc: true))
            {
                // Both id lists become single-column tables named ID.
                DataTable ownerIdsTable = DACHelper.CreateDataTableForIdList(ownerIds, "ID");
                SqlParameter ownerIdsParameter = new SqlParameter("@OwnerIdList", ownerIdsTable);

                DataTable scheduledEntityIdsTable = DACHelper.CreateDataTableForIdList(scheduledEntityIds, "ID");
                SqlParameter scheduledEntityIdsParameter = new SqlParameter("@ScheduledEntityIDList", scheduledEntityIdsTable);

                // Stored-procedure parameters are matched by name in SqlClient, so adding the
                // calendar id before the two table parameters does not matter.
                DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarID", DbType.Guid, calendarId);

                ownerIdsParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(ownerIdsParameter);
                scheduledEntityIdsParameter.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(scheduledEntityIdsParameter);

                using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        Guid scheduledEntitiesId = dataReader.GetGuid("ScheduledEntitiesID");
                        // The first row for each Guid wins; repeats are skipped.
                        Boolean isDuplicateRow = leftOverEntities.Any(se => se.Id == scheduledEntitiesId);
                        if (!isDuplicateRow)
                        {
                            ScheduledEntity entity = CreateEntity(dataReader);
                            // Every entity returned by this method has IsSplit set to true.
                            entity.IsSplit = true;
                            leftOverEntities.Add(entity);
                        }
                    }
                }
            }

            return leftOverEntities;
        }

        /// <summary>
        /// Asks the procedure whether any of the given calendar units is associated with a trip and
        /// returns its scalar result as a bool.
        /// </summary>
        public bool CheckIfEntitiesOnTrips(IEnumerable<long> calendarUnitIds)
        {
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand =
                    DACHelper.CreateCommand(database, CheckIfEntitiesOnTripsStoredProcedure,
                        isStoredProc: true))
                {
                    DataTable calendarUnitsIDsDataTable = DACHelper.CreateDataTableForIdList(calendarUnitIds, "ID");
                    SqlParameter calendarUnitsIDsParameter = new SqlParameter("@CalendarUnits_IDs", calendarUnitsIDsDataTable)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    dbCommand.Parameters.Add(calendarUnitsIDsParameter);
                    // The unboxing cast throws when the scalar is null or not a bool, and that
                    // exception goes through the handler below like any other.
                    bool isItAssociatedWithATrip =(bool)base.ExecuteScalar(database, dbCommand);

                    return isItAssociatedWithATrip;
                }
            }
            catch (Exception ex)
            {
                // Failures are processed by the exception helper and then rethrown unchanged.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns details for a calendar's uncompleted scheduled entities of the given owner type,
        /// keeping only rows whose owner tracking-point history exists and is neither archived nor
        /// purged.
        /// </summary>
        public IEnumerable<ScheduledEntityDetails> GetAllUncompletedScheduledEntityDetails(Guid calendarId, BusinessObjectType ownerType)
        {
            var scheduledEntityDetailsList = new List<ScheduledEntityDetails>();

            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetUncompletedScheduledEntityDetailsSql, isStoredProc: true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@CalendarId", DbType.Guid, calendarId);
                    DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // If IsOTArchived and/or IsOTPurged is true or IsOTHistory is null (i.e. no corresponding history exists in OwnerTrackingPoints) we cannot update the WorkStationId (or the OwnerType in Facilities or OT_History tables, which happens when we complete a scheduled entity)
                            bool isOTArchived = dataReader.GetBoolean("IsOTArchived");
                            bool isOTPurged = dataReader.GetBoolean("IsOTPurged");
                            bool isOTHistory = dataReader.GetBoolean("IsOTHistory");
                            // A row is kept only for IsOTArchived false, IsOTPurged false and
                            // IsOTHistory true; for example, a row with history present but
                            // archived is skipped.
                            if (!isOTArchived && !isOTPurged && isOTHistory)
                            {
                                var scheduledEntityId = dataReader.GetInt64("ScheduledEntities_Id");
                                var workStationId = dataReader.GetGuid("WorkStationsId");
                                var ownerReference = dataReader.GetString("OwnerReference");
                                var ownerTypeScheduledEntity = dataReader.GetEnum<BusinessObjectType>("OwnerType");
                                var ownerId = dataReader.GetGuid("OwnerID");
                                var ownerDbId = dataReader.GetInt64("Owner_ID");
                                // Each kept row yields one detail object holding the
                                // scheduled-entity database id, work station, owner reference,
                                // owner type and both owner ids.
                                scheduledEntityDetailsList.Add(new ScheduledEntityDetails(scheduledEntityId, workStationId, ownerReference, ownerTypeScheduledEntity, ownerId, ownerDbId));
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return scheduledEntityDetailsList;
        }

        /// <summary>
        /// Splits the details by owner type: non-Facility rows go to the plain procedure and
        /// Facility rows to the production-group one, each group in its own command. An empty
        /// sequence triggers no call, and a mixed one triggers two.
        /// </summary>
        public void UpdateScheduledEntitiesWorkStations(IEnumerable<ScheduledEntityDetails> scheduledEntitiesWorkStations)
        {
            if (scheduledEntitiesWorkStations.Any(sed => sed.OwnerType != BusinessObjectType.Facility))
                this.UpdateWorkStationsForScheduledEntitiesList(UpdateScheduledEntityWorkStationsSQL, scheduledEntitiesWorkStations.Where(sed => sed.OwnerType != BusinessObjectType.Facility));

            if (scheduledEntitiesWorkStations.Any(sed => sed.OwnerType == BusinessObjectType.Facility))
                this.UpdateWorkStationsForScheduledEntitiesList(UpdateScheduledEntityWorkStationsForProductionGroupsSQL, scheduledEntitiesWorkStations.Where(sed => sed.OwnerType == BusinessObjectType.Facility));
        }

        /// <summary>
        /// Sends pairs of work station Guid and scheduled-entity database id in one table to the
        /// given procedure.
        /// </summary>
        private void UpdateWorkStationsForScheduledEntitiesList(string updateWorkStationsSQL, IEnumerable<ScheduledEntityDetails> scheduledEntitiesWorkStations)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, updateWorkStationsSQL, isStoredProc: true))
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Guid_Id", typeof(Guid));
                dataTable.Columns.Add("Int_Id", typeof(Int64));
                foreach (ScheduledEntityDetails se in scheduledEntitiesWorkStations)
                {
                    // The Guid_Id column holds the work station and Int_Id holds the scheduled
                    // entity's database id, in that order.
                    dataTable.Rows.Add(new object[] { se.WorkStationId, se.ScheduledEntity_Id });
                }
                SqlParameter tvpScheduledEntities = new SqlParameter("@ScheduledEntitiesList", dataTable);
                tvpScheduledEntities.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(tvpScheduledEntities);

                base.ExecuteNonQuery(db, dbCommand);
            }
        }

        /// <summary>
        /// Sends the database ids of the given entities to the delete procedure and returns true
        /// only when the procedure's return value is 0.
        /// </summary>
        public bool DeleteLeftoverUnsplitScheduledEntities(IEnumerable<ScheduledEntity> scheduledEntities)
        {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, DeleteUnsplitScheduledEntitiesSQL, isStoredProc: true))
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("ID", typeof(Int64));

                foreach (ScheduledEntity se in scheduledEntities)
                {
                    // The nullable DatabaseId is boxed straight into the ID column.
                    dataTable.Rows.Add(new object[] { se.DatabaseId });
                }
                SqlParameter scheduledEntities_Id_list = new SqlParameter("@ScheduledEntitiesIdList", dataTable);
                scheduledEntities_Id_list.SqlDbType = SqlDbType.Structured;
                dbCommand.Parameters.Add(scheduledEntities_Id_list);
                // The return-value parameter receives the procedure's return code once the command
                // has run.
                DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;
                base.ExecuteNonQuery(db, dbCommand);

                // The return code is read from the command after execution; zero maps to true and
                // any other code to false.
                int result = (int)db.GetParameterValue(dbCommand, "@ReturnValue");
                return result == 0;
            }
        }

        /// <summary>
        /// Returns one (DatabaseId, OwnerReference) tuple per row for the given owner type and
        /// owner database ids, in the order the procedure returns them.
        /// </summary>
        public IEnumerable<(long DatabaseId, string OwnerReference)> GetOwnerReferencesByIds(BusinessObjectType ownerType, IEnumerable<long> databaseIds)
        {
            var ownerReferenceList = new List<(long DatabaseId, string OwnerReference)>();

            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetOwnerReferencesByIdsSql, isStoredProc: true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);

                    // The ids go in a single-column ID table; an empty sequence sends a table with
                    // no rows.
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add("ID", typeof(Int64));
                    foreach (var databaseId in databaseIds)
                    {
                        dataTable.Rows.Add(new object[] { databaseId });
                    }
                    SqlParameter databaseIdsList = new SqlParameter("@DatabaseIdsList", dataTable);
                    databaseIdsList.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(databaseIdsList);

                    using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // The tuple's DatabaseId comes from the Owner_Id column of each row.
                            var dbId = dataReader.GetInt64("Owner_Id");
                            var ownerReference = dataReader.GetString("OwnerReference");

                            ownerReferenceList.Add((dbId, ownerReference));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // As elsewhere, the helper processes the failure before the same exception is
                // rethrown.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return ownerReferenceList;
        }
        #endregion Methods
    }
}
