namespace LormeNix.ProjectManagement.DataAccess.Scheduling
{
    using Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using Foundation.Core.Exceptions;
    using Infrastructure.DAC;
    using Infrastructure.Entity;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ProjectManagement.BusinessEntities.Scheduling;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;

    /// <summary>
    /// Class ServicingPeriodDAC for building ServicingPeriods From Database
    /// This Class is not dependent on UI
    /// </summary>
    public sealed class ServicingPeriodDAC : RootEntitySPDAC<ServicingPeriod>
    {
        /// <summary>
        /// Column name for database Id.
        /// </summary>
        private const string IdColumn = "ServicingPeriodsId";

        /// <summary>
        /// Column Name for database Id.
        /// </summary>
        private const string DatabaseIdColumn = "ServicingPeriods_Id";

        /// <summary>
        /// Column name for Name.
        /// </summary>
        private const string NameColumn = "Name";

        /// <summary>
        /// Column name for Configure Calendars Id.
        /// </summary>
        private const string ConfigureCalendarsIdColumn = "ConfigureCalendarsId";

        /// <summary>
        /// Column name for Facilities Id.
        /// </summary>
        private const string FacilitiesIdColumn = "FacilitiesId";

        /// <summary>
        /// Column name for WorkStations Id.
        /// </summary>
        private const string WorkStationsIdColumn = "WorkStationsId";

        /// <summary>
        /// Column name for ServicingUnitSize.
        /// </summary>
        private const string ServicingUnitSizeColumn = "ServicingUnitSize";

        /// <summary>
        /// Column Name for ScheduledDate.
        /// </summary>
        private const string ScheduledDateColumn = "ScheduledDate";

        /// <summary>
        /// Column name for ScheduledPriority.
        /// </summary>
        private const string ScheduledPriorityColumn = "ScheduledPriority";

        /// <summary>
        /// Column name for IsCompleted.
        /// </summary>
        private const string IsCompletedColumn = "IsCompleted";

        /// <summary>
        /// PeriodTypeId column.
        /// </summary>
        private const string PeriodTypeIdColumn = "PeriodTypeId";

        /// <summary>
        /// RecordVersion column.
        /// </summary>
        private const string RecordVersionColumn = "RecordVersion";

        /// <summary>
        /// Name of the stored procedure that insert a ServicingPeriod.
        /// </summary>
        private const string InsertServicingPeriodsStoredProcedure = "[LormeNix].[Insert_ServicingPeriods]";

        /// <summary>
        /// Name of the stored procedure that deletes ServicingPeriod.
        /// </summary>
        private const string DeleteServicingPeriodStoredProcedure = "[LormeNix].[Del_ServicingPeriods]";

        /// <summary>
        /// Name of the stored procedure that updates ServicingPeriod.
        /// </summary>
        private const string UpdateServicingPeriodsStoredProcedure = "[LormeNix].[Update_ServicingPeriods]";

        /// <summary>
        /// Name of the stored procedure that gets all ServicingPeriods associated with a facility.
        /// </summary>
        private const string GetAllServicingPeriodsStoredProcedure = "[LormeNix].[Get_ServicingPeriodsByFacilityId]";

        /// <summary>
        /// Name of the stored procedure that gets ServicingPeriod by id.
        /// </summary>
        private const string GetServicingPeriodByIdStoredProcedure = "[LormeNix].[Get_ServicingPeriods]";

        /// <summary>
        /// Name of the stored procedure that gets servicing periods for timeperiod.
        /// </summary>
        private const string GetServicingPeriodsByTimePeriodStoredProcedure = "[LormeNix].[Get_ServicingPeriodsByTimePeriod]";

        /// <summary>
        /// Name of the stored procedure that gets unscheduled servicing periods.
        /// </summary>
        private const string GetUnscheduledServicingPeriodsStoredProcedure = "[LormeNix].[Get_UnscheduledServicingPeriods]";

        /// <summary>
        /// Name of the stored procedure to update scheduled priorities
        /// </summary>
        private const string UpdateScheduledPriorityStoredProcedure = "[LormeNix].[Update_ServicingPeriodsScheduledPriority]";

        /// <summary>
        /// Name of the stored procedure to update scheduled date
        /// </summary>
        private const string UpdateScheduledDateStoredProcedure = "[LormeNix].[Update_ServicingPeriodsScheduledDate]";

        /// <summary>
        /// Returns the update stored procedure name.
        /// </summary>
        /// <returns>A stored procedure name.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateServicingPeriodsStoredProcedure;
        }

        /// <summary>
        /// Returns the insert stored procedure name.
        /// </summary>
        /// <returns>A stored procedure name.</returns>
        protected override string GetInsertStatement()
        {
            return InsertServicingPeriodsStoredProcedure;
        }

        /// <summary>
        /// Returns the insert stored procedure name.
        /// </summary>
        /// <param name="entity">An entity instance.</param>
        /// <returns>A stored procedure name.</returns>
        protected override string GetInsertStatement(ServicingPeriod entity)
        {
            return InsertServicingPeriodsStoredProcedure;
        }

        /// <summary>
        /// Gets the delete SP name.
        /// </summary>
        /// <param name="entity">Base entity.</param>
        /// <returns>A stored procedure name.</returns>
        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteServicingPeriodStoredProcedure;
        }

        /// <summary>
        /// Builds an Servicing Period entity from the given typed data reader.
        /// </summary>
        /// <param name="dataReader">A typed sqldata record.</param>
        /// <returns>A Servicing Period entity.</returns>
        protected override ServicingPeriod CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid(ServicingPeriodDAC.IdColumn);
            long databaseId = dataReader.GetInt64(ServicingPeriodDAC.DatabaseIdColumn);
            String name = dataReader.GetString(ServicingPeriodDAC.NameColumn);
            Guid calendarId = dataReader.GetGuid(ServicingPeriodDAC.ConfigureCalendarsIdColumn);
            Guid facitilesId = dataReader.GetGuid(ServicingPeriodDAC.FacilitiesIdColumn);
            Guid workStationId = dataReader.GetGuid(ServicingPeriodDAC.WorkStationsIdColumn);
            // Scheduled date may be null; a null date is how a period reads as unscheduled, so it
            // is kept nullable rather than defaulted.
            decimal unitSize = dataReader.GetDecimal(ServicingPeriodDAC.ServicingUnitSizeColumn);
            DateTime? scheduledDate = dataReader.GetNullableDateTime(ServicingPeriodDAC.ScheduledDateColumn, DateTimeKind.Unspecified);
            int scheduledPriority = dataReader.GetInt32(ServicingPeriodDAC.ScheduledPriorityColumn);
            bool isCompleted = dataReader.GetBoolean(ServicingPeriodDAC.IsCompletedColumn);
            // The row version read here becomes the entity's timestamp, which later update and
            // delete calls send back for the concurrency check.
            SqlBinary timeStamp = dataReader.GetTimeStamp(ServicingPeriodDAC.RecordVersionColumn);
            Guid periodTypeId = dataReader.GetGuid(ServicingPeriodDAC.PeriodTypeIdColumn);

            // Argument order must match the ServicingPeriod constructor; the row version sits
            // before the period type id, not at the end.
            return new ServicingPeriod(id, databaseId, name, calendarId, facitilesId, workStationId,
                unitSize, scheduledDate, scheduledPriority, isCompleted, timeStamp, periodTypeId);
        }

        /// <summary>
        /// Called when [fill delete stored procedure parameters].
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The st command.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="timeStamp">Time stamp of the record for concurrency check.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            // The delete is keyed by the numeric database id, not the Guid, and carries the row
            // version so a stale copy cannot delete a changed row.
            DACHelper.AddCommandParameter(dbCommand, "@ServicingPeriods_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Called to fill the update stored procedure parameters".
        /// </summary>
        /// <param name="db">The active database.</param>
        /// <param name="dbCommand">The active db command.</param>
        /// <param name="entity">The entity to save.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ServicingPeriod entity)
        {
            // Update sends the shared fields plus the database id and row version; calendar and
            // facility are only sent on insert, so an update never moves a period to another
            // facility or calendar.
            FillCommonInsertAndUpdateCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@ServicingPeriods_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Builds the Recursive config item Query statement.
        /// </summary>
        /// <returns>The sql statement.</returns>
        protected override string GetEntityQueryStatement()
        {
            return ServicingPeriodDAC.GetServicingPeriodByIdStoredProcedure;
        }

        /// <summary>
        /// Returns the id column name.
        /// </summary>
        /// <returns>The id column name.</returns>
        protected override string GetIdColumnName()
        {
            return ServicingPeriodDAC.IdColumn;
        }

        /// <summary>
        /// Called to fill the query statement parameters.
        /// </summary>
        /// <param name="db">The active database.</param>
        /// <param name="dbCommand">The active db command.</param>
        /// <param name="databaseId">The databaseId of the entity to find.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ServicingPeriods_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// Called to fill the insert stored procedure parameters".
        /// </summary>
        /// <param name="db">The active database.</param>
        /// <param name="dbCommand">The active db command.</param>
        /// <param name="entity">The entity to insert.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ServicingPeriod entity)
        {
            // Insert sends the Guid id, calendar and facility, which update omits; these fix the
            // period's owner when it is created.
            FillCommonInsertAndUpdateCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@ServicingPeriodsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, entity.CalendarID);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
        }

        /// <summary>
        /// Called to fill the query command parameters.
        /// </summary>
        /// <param name="database">The active database.</param>
        /// <param name="command">The active command.</param>
        /// <param name="parentType">The type of parent.</param>
        /// <param name="parentId">Id of the parent type.</param>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type parentType, Guid parentId)
        {
            // Only a Facility parent adds a parameter; any other parent type leaves the command
            // without @FacilitiesID, so the facility procedure is only usable with a facility
            // parent.
            if (parentType == typeof(Facility))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesID", DbType.Guid, parentId);
            }
        }

        /// <summary>
        /// Returns the stored procedure name that is used to fetch all entries.
        /// </summary>
        /// <param name="parentType">The parent type.</param>
        /// <returns>A stored procedure name.</returns>
        public override String GetAllItemsStatement(Type parentType)
        {
            // The same facility procedure is returned whatever the parent type is.
            return ServicingPeriodDAC.GetAllServicingPeriodsStoredProcedure;
        }

        /// <summary>
        /// Gets the servicing periods.
        /// </summary>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="calendarId">The calendar.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>The servicing periods.</returns>
        public IList<ServicingPeriod> GetServicingPeriodsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate)
        {
            // An empty list is returned when the procedure yields no rows; null is never returned.
            IList<ServicingPeriod> servicingPeriods = new List<ServicingPeriod>();
            try
            {
                Database database = this.CreateDatabase();
                using (DbCommand dBCommand = DACHelper.CreateCommand(database, ServicingPeriodDAC.GetServicingPeriodsByTimePeriodStoredProcedure))
                {
                    DACHelper.AddCommandParameter(dBCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dBCommand, "@ConfigureCalendarsId", DbType.Guid, calendarId);
                    // Both bounds are passed as given; whether the range is inclusive is decided
                    // by the stored procedure.
                    DACHelper.AddCommandParameter(dBCommand, "@StartDate", DbType.DateTime, startDate);
                    DACHelper.AddCommandParameter(dBCommand, "@EndDate", DbType.DateTime, endDate);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(database, dBCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            servicingPeriods.Add(this.CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return servicingPeriods;
        }

        /// <summary>
        /// Gets unscheduled servicing periods.
        /// </summary>
        /// <param name="facilityId">Assigned facility id.</param>
        /// <param name="calendarId">Assigned calendar id.</param>
        /// <returns>List of unscheduled servicing periods.</returns>
        public IList<ServicingPeriod> GetUnscheduledServicingPeriods(Guid facilityId, Guid calendarId)
        {
            // Returns an empty list, not null, when no unscheduled periods exist for the facility
            // and calendar.
            IList<ServicingPeriod> servicingPeriods = new List<ServicingPeriod>();
            try
            {
                Database database = this.CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, ServicingPeriodDAC.GetUnscheduledServicingPeriodsStoredProcedure))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, calendarId);
                    using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(database, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            servicingPeriods.Add(this.CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }

            return servicingPeriods;
        }

        /// <summary>
        /// Updates db scheduled dates for entities passed.
        /// </summary>
        /// <param name="servicingPeriods">entities to update.</param>
        /// <param name="scheduledDate">scheduled date.</param>
        public void UpdateScheduledDate(IEnumerable<ServicingPeriod> servicingPeriods, DateTime? scheduledDate)
        {
            try
            {
                Database database = this.CreateDatabase();
                using (DbCommand dBCommand = DACHelper.CreateCommand(database, UpdateScheduledDateStoredProcedure))
                {
                    // The table-valued parameter reuses the priorities layout (database id,
                    // priority); here only the ids matter, since one date is applied to every
                    // listed period.
                    using (DataTable scheduledPriorities = this.CreateScheduledPrioritiesDataTable(servicingPeriods))
                    {
                        // A null scheduled date is sent as is, which clears the date for every
                        // listed period.
                        DACHelper.AddCommandParameter(dBCommand, "@ScheduledDate", DbType.DateTime, scheduledDate);
                        SqlParameter commandParameter = new SqlParameter("@tvpScheduledPriorities", scheduledPriorities);
                        commandParameter.SqlDbType = SqlDbType.Structured;

                        dBCommand.Parameters.Add(commandParameter);
                        using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(database, dBCommand), false))
                        {
                            while (dataReader.Read())
                            {
                                // Rows returned by the procedure are matched back to the in-memory
                                // entities by Guid; rows with no matching entity are ignored.
                                ServicingPeriod updateEntity = servicingPeriods.FirstOrDefault(e => e.Id == dataReader.GetGuid(ServicingPeriodDAC.IdColumn));
                                if (updateEntity != null)
                                {
                                    // The in-memory date is only changed for periods the procedure
                                    // reports back, so entities missing from the result keep their
                                    // old date and timestamp.
                                    updateEntity.ActualScheduledDate = scheduledDate;
                                    SqlBinary dbTime = dataReader.GetTimeStamp(ServicingPeriodDAC.RecordVersionColumn);
                                    // A null row version leaves the cached timestamp unchanged, so
                                    // later saves would still use the old version.
                                    if (!dbTime.IsNull)
                                    {
                                        updateEntity.TimeStamp = dbTime;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Updates dbpriorities for entities passed.
        /// </summary>
        /// <param name="servicingPeriods">servicing Periods.</param>
        public void UpdatePriorities(IEnumerable<ServicingPeriod> servicingPeriods)
        {
            try
            {
                Database database = this.CreateDatabase();
                // All priorities go to the database in one call through a table-valued parameter
                // rather than one update per period.
                using (DbCommand dBCommand = DACHelper.CreateCommand(database, UpdateScheduledPriorityStoredProcedure))
                {
                    using (DataTable scheduledPriorities = this.CreateScheduledPrioritiesDataTable(servicingPeriods))
                    {
                        SqlParameter commandParameter = new SqlParameter("@tvpScheduledPriorities", scheduledPriorities);
                        commandParameter.SqlDbType = SqlDbType.Structured;

                        dBCommand.Parameters.Add(commandParameter);
                        using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(database, dBCommand), false))
                        {
                            while (dataReader.Read())
                            {
                                ServicingPeriod updateEntity = servicingPeriods.FirstOrDefault(e => e.Id == dataReader.GetGuid(ServicingPeriodDAC.IdColumn));
                                if (updateEntity != null)
                                {
                                    // Only the timestamp is refreshed here; the priority values
                                    // already on the entities are what was sent.
                                    SqlBinary dbTime = dataReader.GetTimeStamp(ServicingPeriodDAC.RecordVersionColumn);
                                    if (!dbTime.IsNull)
                                    {
                                        updateEntity.TimeStamp = dbTime;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Fills the common insert and update command parameters.
        /// </summary>
        /// <param name="db">Database to be referenced.</param>
        /// <param name="dbCommand">DB command to be referenced.</param>
        /// <param name="entity">Servicing Period entity to be saved.</param>
        private void FillCommonInsertAndUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ServicingPeriod entity)
        {
            // Fields shared by insert and update; the date sent is ActualScheduledDate, the same
            // property the date bulk update sets.
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, entity.WorkStationsID);
            DACHelper.AddCommandParameter(dbCommand, "@ServicingUnitSize", DbType.Decimal, entity.UnitSize);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledDate", DbType.DateTime, entity.ActualScheduledDate);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledPriority", DbType.Int32, entity.ScheduledPriority);
            DACHelper.AddCommandParameter(dbCommand, "@IsCompleted", DbType.Boolean, entity.IsCompleted);
            DACHelper.AddCommandParameter(dbCommand, "@PeriodTypeId", DbType.Guid, entity.PeriodTypeId);
        }

        /// <summary>
        /// Creates scheduled priorities data table.
        /// </summary>
        /// <param name="servicingPeriods">Entities to be processed.</param>
        /// <returns>DataTable that includes  priorities.</returns>
        private DataTable CreateScheduledPrioritiesDataTable(IEnumerable<ServicingPeriod> servicingPeriods)
        {
            // Column order and types must match the table type behind @tvpScheduledPriorities:
            // Int64 database id, then Int32 priority.
            DataTable itemTable = new DataTable();
            itemTable.Columns.Add("ScheduledEntities_Id", typeof(Int64));
            itemTable.Columns.Add(ServicingPeriodDAC.ScheduledPriorityColumn, typeof(Int32));
            foreach (ServicingPeriod servicingPeriod in servicingPeriods)
            {
                // DatabaseId.Value requires every period to have been saved already; an unsaved
                // period with no database id throws here.
                itemTable.Rows.Add(new Object[]
                {
                    servicingPeriod.DatabaseId.Value,
                    servicingPeriod.ScheduledPriority
                });
            }

            return itemTable;
        }
    }
}
