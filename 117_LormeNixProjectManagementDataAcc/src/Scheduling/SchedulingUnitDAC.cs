/*
 * Loads and saves scheduling units (rows of the calendar units tables) through stored procedures,
 * and answers a few facility-wide queries that scheduling needs. Reads by owner go through the
 * base class, which calls the query-statement, parameter and entity-creation overrides here. Bulk
 * insert, update and delete pass whole batches as table-valued parameters built from the entities.
 * GetOwnerTypeByParentType is shared by the read and insert paths, so the owner type code sent
 * with a query matches the one stored on insert. The remaining public methods read unit sizes per
 * calendar, list uncompleted transactions, structures, items or groups of a facility from a
 * calendar's triggers, and delete every unit of a calendar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.DAC.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Resources;
using SchedulingUnitType = LormeNix.Administration.BusinessEntities.Scheduling.SchedulingUnitType;

namespace LormeNix.ProjectManagement.DataAccess.Scheduling
{
    /// <summary>
    /// Data access component for the SchedulingUnit entity
    /// </summary>
    public sealed class SchedulingUnitDAC : ChildEntitySPDAC<SchedulingUnit>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<SchedulingUnit>
    {
        #region Constants

        /// <summary>
        /// The first constant is a complete EXEC statement with its parameter placeholder already
        /// written in; the others are bare procedure names that get their parameters added to the
        /// command.
        /// </summary>
        private const string GetSchedulingUnitStoredProc = "EXEC [LormeNix].[Get_CalendarUnits_For_Transactions] @Transactions_Id";
        private const string GetSchedulingUnitByOwner = "[LormeNix].[Get_CalendarUnitsByOwner]";
        private const string InsertStoredProc = "[LormeNix].[Insert_CalendarUnits]";
        private const string UpdateStoredProc = "[LormeNix].[Update_CalendarUnits]";
        private const string DeleteStoredProcedureSQL = "[LormeNix].[Del_CalendarUnitsByIds]";
        private const string DeleteCalendarUnitsByCalendarId = "[LormeNix].[Del_CalendarUnitsByCalendarId]";

        private const string GetUncompletedOTIdsSQL = "[LormeNix].[Get_UncompletedTransactionIDsByFacility]";
        private const string GetUncompletedStructureIdsSQL = "[LormeNix].[Get_UncompletedStructureIDsByFacility]";
        private const string GetUncompletedItemIdsSQL = "[LormeNix].[Get_UncompletedItemIDsByFacility]";
        private const string GetUncompletedGroupIdsSQL = "[LormeNix].[Get_UncompletedGroupIDsByFacility]";
        private const string GetUnitSizesByCalendarSql = "[LormeNix].[Get_UnitSizesByCalendar]";
	private const string GetUnitSizesByOwnerIdAndCalendarIdsSql = "[LormeNix].[Get_UnitSizesByOwnerIdAndCalendarIds]";

        #endregion

        #region properties

        /// <summary>
        /// Gives the base class the procedure that deletes by a list of database ids;
        /// FillDeleteStoredProcedureParameters supplies that list.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSQL; }
        }

        #endregion

        #region Overrides of ChildEntitySPDAC<SchedulingUnit>

        /// <summary>
        /// Filters the by-owner query on the parent's long database id plus an owner type code,
        /// because the same procedure serves every kind of owner and the id alone does not say
        /// which table it belongs to.
        /// </summary>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, parentDbId);

            var ownerType = GetOwnerTypeByParentType(parentType);
            // The enum is cast to int and sent as a byte, so the owner type values must stay
            // within 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (int)ownerType);
        }

        /// <summary>
        /// Gets the unit sizes of the scheduling units of a calendar
        /// </summary>
        /// <param name="calendarsId">Id of the calendar</param>
        /// <returns>The list of unit size maps</returns>
        public List<UnitSizeMap> GetScheduledUnitSizesbyCalendar(Guid calendarsId)
        {
            var unitSizes = new List<UnitSizeMap>();

            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, GetUnitSizesByCalendarSql, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigCalendarsID", DbType.Guid, calendarsId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            long ownerDbId = dataReader.GetInt64("Owner_id");
                            var unitSize = dataReader.GetDecimal("UnitSize");
                            var calcType = dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType");

                            var unitSizeMap = new UnitSizeMap(ownerDbId, unitSize, calcType);

                            unitSizes.Add(unitSizeMap);
                        }                       

                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to the shared handler and then rethrown with its
                // original stack trace, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return unitSizes;
        }

        /// <summary>
        /// Returns one unit size map per calendar for a single owner; the calendar ids go to the
        /// procedure as a table-valued list rather than one call per calendar.
        /// </summary>
        public Dictionary<Guid, UnitSizeMap> GetScheduledUnitSizesbyOwnerIdAndCalendarIds(Guid ownerId, Guid[] calendarIds)
        {
		    var myMap = new Dictionary<Guid, UnitSizeMap>();
            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, GetUnitSizesByOwnerIdAndCalendarIdsSql, true, 1))
                {
			DACHelper.AddCommandParameter(dbCommand, "@OwnerID", DbType.Guid, ownerId);

			// The calendar ids become a one-column DataTable that is sent as a structured
			// parameter, so SQL Server receives the whole set in one round trip.
			var tvpCalendarIdDataTable = DACHelper.CreateDataTableForIdList(calendarIds);
			var tvpModuleIdsParam = new SqlParameter("@tvpCalendarIds", tvpCalendarIdDataTable);
			tvpModuleIdsParam.SqlDbType = SqlDbType.Structured;
			dbCommand.Parameters.Add(tvpModuleIdsParam);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                           Guid calendarId = dataReader.GetGuid("ConfigureCalendarsId");
                            long ownerDbId = dataReader.GetInt64("Owner_id");
                            var unitSize = dataReader.GetDecimal("UnitSize");
                            var calcType = dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType");

                            var unitSizeMap = new UnitSizeMap(ownerDbId, unitSize, calcType);

                            // Dictionary.Add throws ArgumentException if the procedure returns two
                            // rows for the same calendar id, so the result assumes at most one
                            // unit per owner and calendar.
                            myMap.Add(calendarId,unitSizeMap);
                        }                       

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return myMap;
        }
        #endregion

        #region Overrides of BaseDAC<SchedulingUnit>

        /// <summary>
        /// Maps an entity type to the owner type code stored with a unit. All item variants and
        /// TransactionService share the Item code, e.g. a CompositeItem parent yields
        /// BusinessObjectType.Item. A type not listed keeps the OrderTransaction starting value
        /// instead of failing, so a new owner type must be added here or its units are saved and
        /// queried as order transaction units.
        /// </summary>
        private static BusinessObjectType GetOwnerTypeByParentType(Type parentType)
        {
            var ownerType = BusinessObjectType.OrderTransaction;

            if (parentType == typeof (OrderTransaction))
            {
                ownerType = BusinessObjectType.OrderTransaction;
            }
            else if (parentType == typeof (InvoiceGroup))
            {
                ownerType = BusinessObjectType.InvoiceGroup;
            }
            else if (parentType == typeof (Structure))
            {
                ownerType = BusinessObjectType.Structure;
            }
            else if (parentType == typeof (ProjectProductionGroup))
            {
                ownerType = BusinessObjectType.ProjectProductionGroup;
            }
            else if (parentType == typeof (StructureProductionGroup))
            {
                ownerType = BusinessObjectType.StructureProductionGroup;
            }
            else if (parentType == typeof (ProjectDeliveryGroup))
            {
                ownerType = BusinessObjectType.ProjectDeliveryGroup;
            }
            else if (parentType == typeof (StructureDeliveryGroup))
            {
                ownerType = BusinessObjectType.StructureDeliveryGroup;
            }
            else if (parentType == typeof (BandingPack))
            {
                ownerType = BusinessObjectType.BandingPack;
            }
            else if ((parentType == typeof(Item))
                || (parentType == typeof(IndividualItem))
                || (parentType == typeof(ComponentItem))
                || (parentType == typeof(CompositeItem))
                || (parentType == typeof(AggregateItem))
                || (parentType == typeof(TransactionService)))
            {
                ownerType = BusinessObjectType.Item;
            }

            return ownerType;
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return GetSchedulingUnitByOwner;
        }

        /// <summary>
        /// Column names here must match what the by-owner procedure returns; the entity keeps both
        /// the Guid and long ids of itself and its owner, plus the row version used to detect
        /// conflicting updates.
        /// </summary>
        protected override SchedulingUnit CreateEntity(TypedDataReader dataReader)
        {
            return new SchedulingUnit(
                dataReader.GetGuid("CalendarUnitsID"), 
                dataReader.GetGuid("ConfigureCalendarsID"),
                dataReader.GetGuid("OwnerID"),
                dataReader.GetDecimal("UnitSize"),
                dataReader.GetDecimal("EstimatedUnitSize"),
                dataReader.GetEnum<SchedulingUnitSizeCalculationType>("UnitSizeCalculationType"),
                dataReader.GetEnum<SchedulingUnitType>("SchedulingUnitType"),
                dataReader.GetEnum<BusinessObjectType>("OwnerType"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetInt64("Owner_Id"),
                dataReader.GetInt64("CalendarUnits_Id"));
        }

        #endregion

        #region IBulkChanges

        /// <summary>
        /// Insert and update send the whole batch as one structured parameter; parent info is used
        /// only for units whose owner database id is still unknown.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, SchedulingUnit[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var myDataTable = CreateDataTable(entities, entityParentInfoCollection);

            var tvpCalendarUnits = new SqlParameter("@tvpCalendarUnits", myDataTable);
            tvpCalendarUnits.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(tvpCalendarUnits);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, SchedulingUnit[] entities)
        {
            // Update reuses the insert table with no parent info, so every unit being updated must
            // already carry a nonzero OwnerDbId, or CreateDataTable throws ArgumentNullException.
            FillInsertCommandParams(ref db, ref dbCommand, entities, (EntityParentInfo[]) null);
        }

        /// <summary>
        /// Deletion sends only the long database ids; every entity must have DatabaseId set,
        /// because .Value throws InvalidOperationException on a unit never saved.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, SchedulingUnit[] entities)
        {
            var dbIds = new List<long>();
            foreach (var schedulingUnit in entities)
            {
                dbIds.Add(schedulingUnit.DatabaseId.Value);
            }

            var tvpCalendarUnitsIds = DACHelper.CreateDataTableForIdList(dbIds, "ID");
            var tvpCalendarUnitsIdsParam = new SqlParameter("@TvpCalendarUnitsIds", tvpCalendarUnitsIds);
            tvpCalendarUnitsIdsParam.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(tvpCalendarUnitsIdsParam);
        }

        /// <summary>
        /// Builds the table-valued parameter rows for insert and update. SQL Server matches
        /// table-valued columns by position, so the column order here and the value order in
        /// Rows.Add must stay in line with the table type used by the procedures. Units are changed
        /// in place: resolving a missing owner writes OwnerDbId and OwnerType onto the entity.
        /// </summary>
        private DataTable CreateDataTable(SchedulingUnit[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var myDataTable = new DataTable();

            myDataTable.Columns.Add("CalendarUnitsId", typeof (Guid));
            myDataTable.Columns.Add("CalendarUnits_Id", typeof(long));
            myDataTable.Columns.Add("Owner_Id", typeof(long));
            myDataTable.Columns.Add("ConfigureCalendarsId", typeof(Guid));
            myDataTable.Columns.Add("UnitSize", typeof(decimal));
            myDataTable.Columns.Add("UnitSizeCalculationType", typeof(byte));
            myDataTable.Columns.Add("RecordVersion", typeof(SqlBinary));
            myDataTable.Columns.Add("SchedulingUnitType", typeof (byte));
            myDataTable.Columns.Add("OwnerType", typeof(byte));
            myDataTable.Columns.Add("OwnerID", typeof(Guid));
            myDataTable.Columns.Add("EstimatedUnitSize", typeof(decimal));

            // With no parent info an empty lookup is used, so indexing it by any id returns an
            // empty group rather than throwing.
            var entityParentInfoLookup = entityParentInfoCollection == null ? Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid)) : entityParentInfoCollection.ToLookup(e => e.EntityId);

            foreach (SchedulingUnit scheduleUnit in entities)
            {
                // An OwnerDbId of 0 means the owner was saved in the same batch and its long id is
                // known only through the parent info passed in.
                if (scheduleUnit.OwnerDbId == 0)
                {
                    // FirstOrDefault on an empty lookup group yields null, so a new unit with no
                    // matching parent info fails with the ArgumentNullException below.
                    EntityParentInfo info = entityParentInfoLookup[scheduleUnit.Id].FirstOrDefault();
                    if (info != null && info.ParentDbId != null)
                    {
                        // Takes the first parent info entry whose EntityId matches this unit, the
                        // same entry the lookup returned, and derives the owner type from that
                        // parent's entity type.
                        scheduleUnit.OwnerDbId = entityParentInfoCollection.First(e => e.EntityId == scheduleUnit.Id).ParentDbId.Value;
                        scheduleUnit.OwnerType = GetOwnerTypeByParentType(entityParentInfoCollection.First(e => e.EntityId == scheduleUnit.Id).ParentType);
                    }
                    else
                    {
                        throw new ArgumentNullException("Long database id of a parent of a scheduling unit cannot be null!");
                    }
                }
                // DatabaseId is still null for new units and goes into the long column as is; enum
                // values go into byte columns and TimeStamp into the SqlBinary RecordVersion
                // column.
                myDataTable.Rows.Add(
                    scheduleUnit.Id,
                    scheduleUnit.DatabaseId,
                    scheduleUnit.OwnerDbId,
                    scheduleUnit.CalendarID,
                    scheduleUnit.UnitSize,
                    scheduleUnit.UnitSizeCalculationType,
                    scheduleUnit.TimeStamp,
                    scheduleUnit.SchedulingUnitType,
                    scheduleUnit.OwnerType,
                    scheduleUnit.OwnerID,
                    scheduleUnit.EstimatedUnitSize);
            }
            return myDataTable;
        }

        #endregion

        #region ChildEntitySPDAC<SchedulingUnit> Overrides

        /// <summary>
        /// Gets the insert statement of the given entity.
        /// </summary>
        /// <returns>The action-specific stored procedure sql statement of this entity</returns>
        protected override string GetInsertStatement()
        {
            return InsertStoredProc;
        }

        /// <summary>
        /// Update and insert use different procedures but take the same table-valued parameter
        /// built by CreateDataTable.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            return UpdateStoredProc;
        }

        #endregion

        /// <summary>
        /// Method to retrieve the uncompleted OrderTransaction/Structure/Item ids based on TriggerType (Estimated, Scheduled, Complete) and Scheduling Level (OT, Structure or Item)
        /// </summary>
        /// <param name="calendar">The calendar holding the triggers and the scheduling level</param>
        /// <param name="facilityId">Id of the facility</param>
        /// <returns>The uncompleted ids grouped by transaction id</returns>
        public IDictionary<Guid,List<KeyValuePair<Guid,long?>>> GetUncompletedOTStructureOrItemIdsByFacility(Calendar calendar, Guid facilityId)
        {
            // Keys are transaction Guids; each value lists the distinct uncompleted children of
            // that transaction as Guid and optional long id pairs.
            var uncommittedDic = new Dictionary<Guid, List<KeyValuePair<Guid, long?>>>();
           
            var db = CreateDatabase();
            var sqlString = string.Empty;
            // Only OrderTransaction, Structure and Item levels pick a procedure; any other level
            // leaves the command text as the empty string.
            switch (calendar.SchedulingLevel)
            {
                case BusinessObjectType.OrderTransaction:
                    sqlString = GetUncompletedOTIdsSQL;
                    break;
                case BusinessObjectType.Structure:
                    sqlString = GetUncompletedStructureIdsSQL;
                    break;
                case BusinessObjectType.Item:
                    sqlString = GetUncompletedItemIdsSQL;
                    break;
            }
            using (var dbCommand = DACHelper.CreateCommand(db,sqlString, true, 1))
            {
                
                // A completed and a schedule trigger are required, and First throws
                // InvalidOperationException if the calendar has none; the estimated trigger is
                // optional and becomes a null @AvailableTriggerID when absent.
                var completedTrigger = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger).First();
                var estimateTrigger = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.Estimated).FirstOrDefault();
                var scheduleTrigger = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.ScheduleTrigger).First();

                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, facilityId);
                DACHelper.AddCommandParameter(dbCommand, "@AvailableTriggerID", DbType.Guid, estimateTrigger == null ? (Guid?)null : estimateTrigger.ConfigureTrackingPointId);
                DACHelper.AddCommandParameter(dbCommand, "@ScheduledTriggerID", DbType.Guid, scheduleTrigger.ConfigureTrackingPointId);
                DACHelper.AddCommandParameter(dbCommand, "@CompletedTriggerID", DbType.Guid, completedTrigger.ConfigureTrackingPointId);

                using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                       var transactionsId = dataReader.GetGuid("TransactionsID");
                       long? childOwnerDbId = dataReader.GetNullableInt64("Transactions_ID");
                       // At transaction level the child is the transaction itself, so a
                       // transaction maps to a list holding its own ids.
                       Guid? childOwnerId = transactionsId;
                       // At structure or item level the child ids come from their own columns and
                       // may be null; rows with no child id are skipped instead of adding an empty
                       // entry.
                       if (calendar.SchedulingLevel == BusinessObjectType.Item || calendar.SchedulingLevel == BusinessObjectType.Structure)
                       {
                           childOwnerId = dataReader.GetNullableGuid("ChildOwnerId");
                           childOwnerDbId = dataReader.GetNullableInt64("ChildOwnerDbId");

                       }
                       if (childOwnerId != null)
                       {
                           var  uncommitedPair = new KeyValuePair<Guid, long?>(childOwnerId.Value, childOwnerDbId);
                           List<KeyValuePair<Guid, long?>> uncommittedList; 
                           if (uncommittedDic.ContainsKey(transactionsId))
                           {
                               uncommittedList = uncommittedDic[transactionsId];
                               // KeyValuePair compares by value, so repeated rows such as the same
                               // item reached twice under one transaction are added once.
                               if (!uncommittedList.Contains(uncommitedPair))
                                   uncommittedList.Add(uncommitedPair);

                           }
                           else
                           {
                                uncommittedList  = new List<KeyValuePair<Guid, long?>>();
                                uncommittedList.Add(uncommitedPair);
                                uncommittedDic.Add(transactionsId, uncommittedList);
                           }

                       }
                    }
                }

                return uncommittedDic;
            }
        }

        /// <summary>
        /// This method will retrieve a list of GroupIDs that are uncompleted through all orders within the facility
        /// that match the passed in group type.
        /// </summary>
        /// <param name="calendar">The calendar holding the triggers</param>
        /// <param name="groupType">The group type to match</param>
        /// <param name="facilityId">Id of the facility</param>
        /// <returns>The ids and database ids of the uncompleted groups</returns>
        public IList<KeyValuePair<Guid,long>> GetUncompletedGroupIdsByFacility(Calendar calendar, GroupType groupType, Guid facilityId)
        {
            var uncompletedGroupIds = new List<KeyValuePair<Guid,long>>();

            var db = CreateDatabase();
                       
            using (var dbCommand = DACHelper.CreateCommand(db, GetUncompletedGroupIdsSQL, true, 1))
            {
                 var completedTriggers = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger).Select(ctp => ctp.ConfigureTrackingPointId);
                var estimatedTriggers = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.Estimated).Select(ctp => ctp.ConfigureTrackingPointId);
                var scheduleTriggers = calendar.TriggerCollection.Where(trigger => trigger.TriggerType == CalendarTriggerType.ScheduleTrigger).Select(ctp => ctp.ConfigureTrackingPointId);

                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, facilityId);
                DACHelper.AddCommandParameter(dbCommand, "@completedTriggers", DbType.String, DACHelper.BuildCommaDelimitedGuidString(completedTriggers));
                DACHelper.AddCommandParameter(dbCommand, "@availableTriggers", DbType.String, DACHelper.BuildCommaDelimitedGuidString(estimatedTriggers));
                DACHelper.AddCommandParameter(dbCommand, "@scheduledTriggers", DbType.String, DACHelper.BuildCommaDelimitedGuidString(scheduleTriggers));
                // The group type enum is sent as Int16, so the procedure filters groups to that
                // single kind.
                DACHelper.AddCommandParameter(dbCommand, "@GroupType", DbType.Int16, (int)groupType);

                using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                {
                    while (dataReader.Read())
                    {
                        // Columns are read by position: column 0 must be the group Guid and column
                        // 1 its long database id, and neither may be null.
                        uncompletedGroupIds.Add(new KeyValuePair<Guid, long>(dataReader.GetGuid(0), dataReader.GetInt64(1)));
                    }
                }

                return uncompletedGroupIds;
            }
        }

        #region Implementation of IChildrenOfMasterContainerDAC

        /// <summary>
        /// Gets the stored procedure sql statement to select the requested type
        /// </summary>
        /// <param name="masterContainerType">The type of the master container</param>
        /// <returns>The stored procedure sql statement</returns>
        /// <exception cref="System.ArgumentNullException">Master container type can't be null!</exception>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return GetSchedulingUnitStoredProc;
        }

        #endregion

        #region Implementation of ISaveBulkChangesDAC<SchedulingUnit>

        /// <summary>
        /// Inserts new scheduling units in to the database.
        /// </summary>
        /// <param name="entities">Scheduling units to insert</param>
        /// <param name="entityParentInfoCollection">EntityParentInfo lookup on the SchedulingUnitIds</param>
        public void Insert(SchedulingUnit[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
             // Runs the base bulk insert, which calls FillInsertCommandParams with this parent
             // info so new units can be linked to owners saved in the same batch.
             InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Updates the schedulingUnit records
        /// </summary>
        /// <param name="entities">SchedulingUnits with changes</param>
        /// <param name="conflictingEntities">Conflicting entities, may be NULL if there are no conflicting entities</param>
        /// <returns>True if the SchedulingUnits are updated, false if there are conflicting entities</returns>
        public bool Update(SchedulingUnit[] entities, out IList<SchedulingUnit> conflictingEntities)
        {
            // Conflicts come back from the base class rather than as an exception, so callers must
            // check the result and the out list.
            return UpdateBulkChanges(entities, out conflictingEntities);
        }

        /// <summary>
        /// Deletes the given SchedulingUnits from the database.
        /// </summary>
        /// <param name="entities">SchedulingUnits to delete</param>
        public bool Delete(SchedulingUnit[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        #endregion

	/// <summary>
	/// Removes every unit of the calendar with one procedure call. A nonzero procedure return value
	/// is reported as a DatabaseFailedDelete broken rule rather than thrown, while database or
	/// driver exceptions still go through the shared handler and are rethrown. An empty list means
	/// the delete succeeded.
	/// </summary>
	public IList<BrokenRule> DeleteByCalendarId(Calendar calendar)
        {
            var brokenRules = new List<BrokenRule>();

            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, DeleteCalendarUnitsByCalendarId, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigCalendarsID", DbType.Guid, calendar.Id);

                    var returnValueParam = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16);
                    // Marking the parameter as ReturnValue makes it receive the procedure's RETURN
                    // code, which is readable only after ExecuteNonQuery has run.
                    returnValueParam.Direction = ParameterDirection.ReturnValue;

                    ExecuteNonQuery(db, dbCommand);

                    var returnValue = (int)db.GetParameterValue(dbCommand, "@ReturnValue");

                    if (returnValue != 0)
                    {
                        brokenRules.Add(new BrokenRule(BrokenRuleKeys.DatabaseFailedDelete));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return brokenRules;
        }
    }
}
