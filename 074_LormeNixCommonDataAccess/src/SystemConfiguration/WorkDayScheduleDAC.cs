/*
 * Stores and reads work-day schedules and the days off tied to a facility and a schedule, all
 * through stored procedures. Read methods build their own commands and drain a TypedDataReader,
 * using CreateEntity for schedule rows and reading plain date or id columns otherwise. Inserts and
 * updates share SaveWorkDaySchedule, which binds the facility, schedule id and name plus any extra
 * parameters, then sends the days off as one table-valued parameter. The base class's insert and
 * update statements throw NotSupportedException instead. Every method that opens a command catches
 * only DbException, reports it through ExceptionHelper and rethrows it, so other exceptions pass
 * through unreported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.DAC.Resources;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace LormeNix.Common.DataAccess.SystemConfiguration
{
    public sealed class WorkDayScheduleDAC : RootEntitySPDAC<WorkDaySchedule>
    {
        #region Constants

        // Stored Procedure and Column names.
        private const string _idColumnName = "WorkDaySchedulesId";
        private const string _deleteStoredProcedure = "[LormeNix].[Del_WorkDaySchedules]";
        private const string _getAllStoredProcedure = "[LormeNix].[Get_WorkDaySchedules]";
        private const string _getByIdStoredProcedure = "[LormeNix].[Get_WorkDaySchedulesById]";
        /// <summary>
        /// Used by GetFacilityDaysOff, which binds the facility id, year and schedule id and reads
        /// the CalendarDate column.
        /// </summary>
        private const string _getDaysOffByYearStoredProc = "[LormeNix].[Get_FacilityDatesByYear]";
        private const string _getIdByNameStoredProcedure = "[LormeNix].[Get_WorkDaySchedulesIdByName]";
        private const string _getTopIdStoredProcedure = "[LormeNix].[Get_TopWorkDaySchedulesId]";
        private const string _insertStoredProcedure = "[LormeNix].[Insert_WorkDaySchedules]";
        private const string _updateStoredProcedure = "[LormeNix].[Save_WorkDaySchedules]";

        #endregion
        #region Properties

        protected override string DeleteStoredProcedureName => _deleteStoredProcedure;

        #endregion
        #region Methods

        public override string GetAllItemsStatement(Type parentType)
        {
            return _getAllStoredProcedure;
        }

        /// <summary>
        /// Reads the whole result into a list before returning, so the reader is disposed before
        /// the caller enumerates. An empty result gives an empty list, and on a DbException nothing
        /// is returned.
        /// </summary>
        public IEnumerable<WorkDaySchedule> GetAll()
        {
            // Variable to hold entities.
            var items = new List<WorkDaySchedule>();

            try
            {
                // Create the database object.
                var db = this.CreateDatabase();

                // Set the type of database command.
                using (var dbCommand = DACHelper.CreateCommand(db, _getAllStoredProcedure))
                {
                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            items.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                ExceptionHelper.Instance.ProcessException(dbException);
                throw;
            }
            return items;
        }

        public List<DateTime> GetFacilityDaysOff(Guid facilityId, Guid workDayScheduleId, int year)
        {
            List<DateTime> items = new List<DateTime>();

            try
            {
                // Create the database object.
                var db = this.CreateDatabase();

                // Set the type of database command.
                using (var dbCommand = DACHelper.CreateCommand(db, _getDaysOffByYearStoredProc))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    // year is narrowed to short for the Int16 parameter. A year such as 2024
                    // passes unchanged, but in an unchecked context a value above 32767 wraps,
                    // e.g. 40000 becomes -25536.
                    DACHelper.AddCommandParameter(dbCommand, "@Year", DbType.Int16, (short)year);
                    DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, workDayScheduleId);
                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
                    {
                        while (dataReader.Read())
                        {                            
                            // Dates are added in the order the procedure returns them, with no
                            // de-duplication.
                            items.Add(dataReader.GetDateTime("CalendarDate"));
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return items;
        }

        public Guid? GetIdByName(string name)
        {
            Guid? id = null;

            try
            {
                // Create the database object.
                var db = this.CreateDatabase();

                // Set the type of database command.
                using (var dbCommand = DACHelper.CreateCommand(db, _getIdByNameStoredProcedure))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesName", DbType.String, name);

                    // Execute the command and get back a data reader.
                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
                    {
                        // The loop stops at the first non-null id and skips rows whose column is
                        // null, so rows null, A, B give A. With no rows, or only nulls, the result
                        // stays null.
                        while (dataReader.Read() && !id.HasValue)
                        {
                            id = dataReader.GetNullableGuid(_idColumnName);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                ExceptionHelper.Instance.ProcessException(dbException);
                throw;
            }
            return id;
        }

        public Guid GetTopId()
        {
            Guid id = Guid.Empty;
            try
            {
                // Create the database object.
                var db = this.CreateDatabase();

                // Set the type of database command.
                using (var dbCommand = DACHelper.CreateCommand(db, _getTopIdStoredProcedure))
                {
                    // Execute the command and get back a data reader.
                    using (var dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
                    {
                        // Each row overwrites id, so the last row wins: rows A then B give B. With
                        // no rows the result stays Guid.Empty.
                        while (dataReader.Read())
                        {
                            id = dataReader.GetGuid(_idColumnName);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                ExceptionHelper.Instance.ProcessException(dbException);
                throw;
            }
            return id;
        }

        public void InsertWorkSchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule entity)
        {
            // No extra tuples are passed, so only the facility, id, name and days-off table reach
            // the insert procedure.
            SaveWorkDaySchedule(daysOff, facilityId, entity, _insertStoredProcedure);
        }

        public void UpdateWorkSchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule entity, int year)
        {
            // Apart from the procedure name, @Year, passed as an extra tuple, is the only
            // difference from the insert path.
            SaveWorkDaySchedule(daysOff, facilityId, entity, _updateStoredProcedure, ("@Year", DbType.Int16, year));
        }

        protected override WorkDaySchedule CreateEntity(TypedDataReader dataReader)
        {
            // Only the id and ScheduleName columns are read, and any other columns in the row are
            // ignored.
            return new WorkDaySchedule(dataReader.GetGuid(_idColumnName), dataReader.GetString("ScheduleName"));
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // base. calls the base class's id-and-timestamp overload directly, bypassing the
            // override below, and passes null as the timestamp.
            base.FillDeleteStoredProcedureParameters(db, dbCommand, entity.Id, null);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // The timestamp argument is unused, and the delete procedure receives only the
            // schedule id.
            DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, id);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, id);
        }

        /// <summary>
        /// No parameters are bound, and GetIdsQueryStatement throws when called.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        /// <summary>
        /// Left empty because the base insert and update statements throw NotSupportedException;
        /// real writes bind their parameters in SaveWorkDaySchedule.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, WorkDaySchedule entity)
        {
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, WorkDaySchedule entity)
        {
        }

        protected override string GetEntityQueryStatement()
        {
            return _getByIdStoredProcedure;
        }

        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Throws whenever called, as does the insert and update statement lookup below.
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            throw new NotSupportedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds one procedure call with the fixed parameters first, then the caller's tuples in
        /// order, then the days-off table, and runs it with ExecuteNonQuery. params allows zero
        /// tuples, which is how InsertWorkSchedule calls it.
        /// </summary>
        private void SaveWorkDaySchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule entity, string storedProcedure,
            params (string paramName, DbType type, object value)[] parameters)
        {
            try
            {
                // Create the database object.
                var db = this.CreateDatabase();

                // Set the type of database command.
                using (var dbCommand = DACHelper.CreateCommand(db, storedProcedure))
                {
                   
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, entity.Id);
                    DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesName", DbType.String, entity.Name);
                    foreach (var parameter in parameters)
                    {
                        // Each tuple gives the name, DbType and value in the order
                        // AddCommandParameter takes them, e.g. @Year, DbType.Int16, year.
                        DACHelper.AddCommandParameter(dbCommand, parameter.paramName, parameter.type, parameter.value);
                    }

                    // The table has one DateTime column named CalendarDate and one row per date in
                    // daysOff. An empty sequence sends an empty table, duplicates become duplicate
                    // rows, and a null daysOff throws before the command runs.
                    var calendarDates = new DataTable("FacilityDatesType");
                    calendarDates.Columns.Add("CalendarDate", typeof(DateTime));
                    foreach (DateTime date in daysOff)
                    {
                        var row = calendarDates.NewRow();
                        row["CalendarDate"] = date;
                        calendarDates.Rows.Add(row);
                    }

                    // SqlDbType.Structured makes this a table-valued parameter. Building a
                    // SqlParameter ties the command to the SqlClient provider, and the table's
                    // columns must match the server's table type in order and type.
                    var param = new System.Data.SqlClient.SqlParameter("@tvpFacilityDates", calendarDates)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    dbCommand.Parameters.Add(param);

                    // Execute the request
                    this.ExecuteNonQuery(db, dbCommand);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is reported here; other exceptions, such as one thrown while
                // building the table, propagate without reaching ExceptionHelper.
                ExceptionHelper.Instance.ProcessException(dbException);
                throw;
            }
        }
        #endregion
    }
}
