/*
 * Maps facility calendar records between stored procedures and FacilityCalendar entities, plugging
 * procedure names and parameter builders into the base data-access class that runs reads, inserts
 * and updates. Insert and update share one parameter builder, and update adds the row version.
 * Auto-schedule enable flags are stored as sentinel values in the offset and conditions-limit
 * columns, and CreateEntity turns those values back into flags. Production calendar mappings are
 * sent as a table-valued parameter on save and are loaded back by a separate populate call.
 * Workstation auto-assignment conditions have their own populate and save pair, and extra queries
 * find a facility's production-group-synced calendar and check whether a calendar is in use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.Scheduling
{
    public sealed class FacilityCalendarDAC: RootEntitySPDAC<FacilityCalendar>
    {
        private const short _autoScheduleDisabledValue = -1000;
        private const short _autoScheduleConditionsDisabledValue = -1;
        private const string SelectSql = "[LormeNix].[Get_FacilityConfigureCalendarsById]";
        private const string GetFacilityCalendarByCalendarSql = "[LormeNix].[Get_FacilityConfigureCalendarsByCalendarId]";
        private const string GetFacilityConfigureCalendarsBySync = "[LormeNix].[Get_FacilityConfigureCalendarsBySync]";
        private const string InsertFacilityCalendarSql = "[LormeNix].[Insert_FacilityConfigureCalendars]";
        private const string UpdateFacilityCalendarSql = "[LormeNix].[Update_FacilityConfigureCalendars]";
        private const string CheckInInUseFacilityCalendarSQL = "[LormeNix].[Check_InUseFacilityConfigureCalendars]";
        private const string GetFacilityCalendarMappingsByCalendarIdSql = "[LormeNix].[Get_FacilityConfigureCalendarMappingsByCalendarId]";
        private const string GetWorkStationDataByCalendarIdSql = "[LormeNix].[Get_ConfigureCalendarWorkStationsByFacilityCalendarId]";
        private const string UpdateFacilityWorkStationDataSql = "[LormeNix].[Update_ConfigureCalendarWorkStations]";

        /// <summary>
        /// Returns an empty name, and FillDeleteStoredProcedureParameters below adds no parameters,
        /// so no delete procedure is configured here.
        /// </summary>
        protected override string DeleteStoredProcedureName { get { return string.Empty; } }

        /// <summary>
        /// Lists items with the by-calendar procedure, the same one GetIdsQueryStatement uses, so
        /// both queries return facility calendars for a single parent configure calendar.
        /// </summary>
        public override string GetAllItemsStatement(Type parentType)
        {
            return GetFacilityCalendarByCalendarSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetFacilityCalendarByCalendarSql;
        }

        /// <summary>
        /// Names the id column in the select results; CreateEntity reads the same column name, so
        /// the two must change together.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return "FacilityConfigureCalendarsId";
        }

        protected override string GetUpdateStatement()
        {
            return UpdateFacilityCalendarSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertFacilityCalendarSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, id);
        }

        /// <summary>
        /// The parent id is bound as the configure calendar id, the same binding
        /// FillParentIdsQueryCommandParams uses.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, parentId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, FacilityCalendar entity)
        {
            // Update reuses every insert parameter and then adds the entity's timestamp as
            // @RecordVersion, so the insert and update procedures must accept the same parameter
            // set apart from that version.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillInsertCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, FacilityCalendar entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@AllowOverRide", DbType.Boolean, entity.AllowOverride);
            DACHelper.AddCommandParameter(dbCommand, "@UseWorksStations", DbType.Boolean, entity.UseWorkStations);
            DACHelper.AddCommandParameter(dbCommand, "@SchedulingUnitType", DbType.Byte, entity.SchedulingUnitType);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@ShowUnassignedWorkstations", DbType.Boolean, entity.ShowUnassignedWorkstations);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, entity.CalendarId);
            DACHelper.AddCommandParameter(dbCommand, "@FormulasId", DbType.Guid, entity.FormulaId);
            DACHelper.AddCommandParameter(dbCommand, "@DefaultValue", DbType.Int32, entity.DefaultFormulaValue);
            DACHelper.AddCommandParameter(dbCommand, "@ConstantValue", DbType.Int32, entity.ConstantValue);
            DACHelper.AddCommandParameter(dbCommand, "@SyncWorkStationsWithProductionGroups", DbType.Boolean, entity.IsSyncWSWithPG);
            DACHelper.AddCommandParameter(dbCommand, "@WeekViewAttributeCount", DbType.Byte, entity.WeekViewAttributeCount);
            DACHelper.AddCommandParameter(dbCommand, "@TwoWeekViewAttributeCount", DbType.Byte, entity.TwoWeekViewAttributeCount);
            DACHelper.AddCommandParameter(dbCommand, "@MonthViewAttributeCount", DbType.Byte, entity.MonthViewAttributeCount);

            DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleCutOff", DbType.Int16, entity.AutoScheduleSettings.CutOff);
            // The starting-point enum is cast to byte, so its values must fit in 0 to 255 to match
            // the ScheduleType column that CreateEntity reads back as the enum.
            DACHelper.AddCommandParameter(dbCommand, "@ScheduleType", DbType.Byte, (byte)entity.AutoScheduleSettings.StartingPoint);
            // The chained calendar id is stored as the parent facility calendar and is read back
            // from ParentFacilityConfigureCalendarsId as a nullable Guid.
            DACHelper.AddCommandParameter(dbCommand, "@ParentFacilityConfigureCalendarsId", DbType.Guid, entity.AutoScheduleSettings.ChainedFacilityCalendarId);
            DACHelper.AddCommandParameter(dbCommand, "@UseDeliveryRules", DbType.Boolean, entity.AutoScheduleSettings.UseDeliveryRules);
            DACHelper.AddCommandParameter(dbCommand, "@CloseCalendarGap", DbType.Boolean, entity.AutoScheduleSettings.CloseGapWithChainedCalendar);

            // Conditions are sent as Xml, and CreateEntity reads the same column back as a string.
            DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleConditions", DbType.Xml, entity.AutoScheduleSettings.Conditions);
            DACHelper.AddCommandParameter(dbCommand, "@AutoAssignWorkstations", DbType.Boolean, entity.AutoAssignWorkstations);
            DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, entity.WorkDayScheduleId);

            // No separate enabled column is written: the offset column carries the flag. For
            // example, a disabled setting with Offset 5 stores -1000, and reading it back yields
            // IsEnabled false and offset 0, so the 5 is not kept.
            if (entity.AutoScheduleSettings.IsEnabled)
            {
                DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleOffset", DbType.Int16, entity.AutoScheduleSettings.Offset);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleOffset", DbType.Int16, _autoScheduleDisabledValue);
            }

            // Same scheme as the offset. A disabled condition set with a limit of 3 stores -1,
            // which is read back as conditions off with a limit of 0.
            if (entity.AutoScheduleSettings.AreConditionsEnabled)
            {
                DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleConditionsLimit", DbType.Int16, entity.AutoScheduleSettings.ConditionsLimit);
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@AutoScheduleConditionsLimit", DbType.Int16, _autoScheduleConditionsDisabledValue);
            }

            DACHelper.AddCommandParameter(dbCommand, "@ProductionCalendarMappingListId", DbType.Guid, entity.ProductionCalendarMappingListId);

            // The table type parameter
            DataTable dtable = new DataTable();
            // The column names and order here make up the row shape of
            // [LormeNix].[FacilityConfigureCalendarMappingType].
            dtable.Columns.Add("FacilityConfigureCalendarsId", typeof(Guid));
            dtable.Columns.Add("CalendarTypeSelectionListId", typeof(Guid));
            dtable.Columns.Add("GroupTypeSelectionListId", typeof(Guid));
            // Each mapping becomes one row. An empty mapping list still sends a table with the
            // three columns and no rows.
            foreach (FacilityCalendarMapping item in entity.ProductionCalendarMappings)
            {
                DataRow dr = dtable.NewRow();
                dr["FacilityConfigureCalendarsId"] = item.FacilityCalendarId;
                dr["CalendarTypeSelectionListId"] = item.CalendarTypeSelectionListId;
                dr["GroupTypeSelectionListId"] = item.GroupTypeSelectionListId;
                dtable.Rows.Add(dr);
            }

            // A SqlParameter is added to the generic DbCommand, so this relies on the command
            // belonging to a SQL Server database.
            SqlParameter sPar = new SqlParameter("@FacilityConfigureCalendarMappings", dtable);
            sPar.SqlDbType = SqlDbType.Structured;
            // Structured parameters need the server table type named here, and the columns above
            // must match that type.
            sPar.TypeName = "[LormeNix].[FacilityConfigureCalendarMappingType]";
            dbCommand.Parameters.Add(sPar);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, System.Data.Common.DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
        }

		/// <summary>
		/// Binds the parent id the same way as FillIdsQueryCommandParams.
		/// </summary>
		public override void FillParentIdsQueryCommandParams(Database db, System.Data.Common.DbCommand dbCommand, System.Type type, Guid parentId)
		{
			DACHelper.AddCommandParameter(dbCommand,"@ConfigureCalendarsId", DbType.Guid, parentId);
		}

        protected override FacilityCalendar CreateEntity(TypedDataReader dataReader)
        {
            // for backwards compatibility
        	var offset = dataReader.GetInt16("AutoScheduleOffset");
        	var autoScheduleSettingsIsEnabled = true;
            // For example, a stored offset of -1000 gives autoScheduleSettingsIsEnabled false and
            // offset 0. Any other value, such as 12, stays 12 with the flag true.
            if (offset == _autoScheduleDisabledValue) // the disabled marker means no auto schedule settings are enabled
        	{
        		autoScheduleSettingsIsEnabled = false;
        		offset = 0;
        	}
            

        	var conditionsValue = dataReader.GetInt16("AutoScheduleConditionsLimit");
            var autoScheduleSettingsConditionsIsEnabled = true;
            // A stored limit of -1 gives conditions disabled with a limit of 0. Any other value is
            // kept as the limit with the flag true.
            if (conditionsValue == _autoScheduleConditionsDisabledValue) // the disabled marker means no conditions are enabled
            {
                autoScheduleSettingsConditionsIsEnabled = false;
                conditionsValue = 0;
            }
            
        	
            // Arguments are positional and must follow the FacilityCalendar constructor order.
            // ProductionCalendarMappings and AutoAssignmentConditions are not filled here; the
            // Populate methods below load them with separate calls.
            return new FacilityCalendar(
                dataReader.GetGuid("FacilityConfigureCalendarsId")
                , dataReader.GetBoolean("AllowOverride")
                , dataReader.GetGuid("ConfigureCalendarsId")
                , dataReader.GetGuid("FacilitiesId")
                , dataReader.GetBoolean("IsActive")
                , dataReader.GetEnum<SchedulingUnitType>("SchedulingUnitType")
                , dataReader.GetBoolean("UseWorksStations")
                , dataReader.GetBoolean("ShowUnassignedWorkstations")
                , dataReader.GetTimeStamp("RecordVersion")
                , dataReader.GetNullableGuid("FormulasId")
                , dataReader.GetInt32("DefaultValue")
                , dataReader.GetInt32("ConstantValue")
                , dataReader.GetBoolean("SyncWorkStationsWithProductionGroups")
                , dataReader.GetByte("WeekViewAttributeCount")
                , dataReader.GetByte("TwoWeekViewAttributeCount")
                , dataReader.GetByte("MonthViewAttributeCount")
				, autoScheduleSettingsIsEnabled
				, offset
                , dataReader.GetInt16("AutoScheduleCutOff")
                , dataReader.GetEnum<AutoScheduleStartingPoint>("ScheduleType")
				, dataReader.GetNullableGuid("ParentFacilityConfigureCalendarsId")
				, dataReader.GetBoolean("UseDeliveryRules")
				, dataReader.GetBoolean("CloseCalendarGap")
				, dataReader.GetNullableGuid("ProductionCalendarMappingListId")
                , autoScheduleSettingsConditionsIsEnabled
                , dataReader.GetString("AutoScheduleConditions")
                , conditionsValue
                , dataReader.GetBoolean("AutoAssignWorkstations")
                , dataReader.GetGuid("WorkDaySchedulesId")
                );
        }

        /// <summary>
        /// Finds the facility calendar of the given facility that has workstation sync with
        /// production groups switched on. Returns null when no row comes back or when the id column
        /// is null.
        /// </summary>
        public Guid? GetFacilityCalendarsIdSyncWSWithPG(Guid facilitiesId)
        {
            try
            {
                Database database = CreateDatabase();
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, GetFacilityConfigureCalendarsBySync, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilitiesId);
                    // The sync flag is always passed as true, so the procedure filters for synced
                    // calendars only.
                    DACHelper.AddCommandParameter(dbCommand, "@SyncWorkStationsWithProductionGroups", DbType.Boolean, true);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
                    {
                        // Only the first row is read. Any further matches are ignored.
                        if (dataReader.Read())
                        {
                            return dataReader.GetNullableGuid("FacilityConfigureCalendarsId");
                        }
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Checks Facility Configure Calendar InUse.
        /// </summary>
        /// <param name="facilityCalendarId">The Facility Calendar identifier.</param>
        public List<BrokenRule> CheckFacilityCalendarInUse(Guid facilityCalendarId)
        {
            // An empty list means the calendar is not in use. One ItemCannotBeDeleted rule means
            // it is in use.
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            try
            {
                Database database = CreateDatabase();
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, CheckInInUseFacilityCalendarSQL, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, facilityCalendarId);
                    var returnValue = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16);
                    // The procedure's RETURN value is read through this parameter after the
                    // command runs.
                    returnValue.Direction = ParameterDirection.ReturnValue;
                    ExecuteNonQuery(database, dbCommand);

                    int hasRow = (int)database.GetParameterValue(dbCommand, "@ReturnValue");

                    // Any nonzero return counts as in use. For example, a return of 1 adds a
                    // single ItemCannotBeDeleted rule.
                    if (hasRow != 0)
                    {
                        brokenRules.Add(new BrokenRule(Infrastructure.Resources.BrokenRuleKeys.ItemCannotBeDeleted));
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception whose message equals the ItemCannotBeDeleted key is turned into a
                // broken rule instead of being thrown, so callers get the same result as a nonzero
                // return. Every other exception is processed and rethrown.
                if (ex.Message == Infrastructure.Resources.BrokenRuleKeys.ItemCannotBeDeleted)
                    brokenRules.Add(new BrokenRule(ex.Message));
                else
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                    throw;
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Populates the production calendar mappings.
        /// </summary>
        /// <param name="facilityCalendar">The facility calendar.</param>
        public void PopulateProductionCalendarMappings(FacilityCalendar facilityCalendar)
        {
            try
            {
                Database database = CreateDatabase();
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, GetFacilityCalendarMappingsByCalendarIdSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, facilityCalendar.Id);

                    // All rows are read into a local list before the entity's collection is
                    // cleared, so a failure while reading leaves the existing mappings unchanged.
                    List<FacilityCalendarMapping> items = new List<FacilityCalendarMapping>();
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            items.Add(new FacilityCalendarMapping(
                                dataReader.GetGuid("FacilityConfigureCalendarsId")
                                , dataReader.GetGuid("CalendarTypeSelectionListId")
                                , dataReader.GetGuid("GroupTypeSelectionListId")
                                ));
                        }
                    }

                    // Replaces the mappings rather than appending, so calling this twice does not
                    // create duplicates.
                    facilityCalendar.ProductionCalendarMappings.Clear();
                    foreach (FacilityCalendarMapping item in items)
                    {
                        facilityCalendar.ProductionCalendarMappings.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Populates the work station auto assignment conditions.
        /// </summary>
        /// <param name="facilityCalendar">The facility calendar.</param>
        public void PopulateWorkStationAutoAssignmentConditions(FacilityCalendar facilityCalendar)
        {
            try
            {
                Database database = CreateDatabase();
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, GetWorkStationDataByCalendarIdSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, facilityCalendar.Id);

                    // Unlike the mapping populate, the collection is cleared before reading. A
                    // failure partway through the read leaves it partly filled.
                    facilityCalendar.AutoAssignmentConditions.Clear();
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
                    {
                        while (dataReader.Read())
                        {
                            // Each row's facility calendar id comes from the entity, not from the
                            // result set. Only the workstation id and the condition text are read
                            // from the row.
                            facilityCalendar.AutoAssignmentConditions.Add(new WorkStationAutoAssignmentCondition(facilityCalendar.Id, dataReader.GetGuid("WorkStationsId"), dataReader.GetString("AutoAssignConditions")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the work station auto assignment conditions.
        /// </summary>
        /// <param name="facilityCalendar">The facility calendar.</param>
        /// <returns>A list of broken rules</returns>
        public List<BrokenRule> SaveWorkStationAutoAssignmentConditions(FacilityCalendar facilityCalendar)
        {
            // No rule is added to this list, so it comes back empty when the procedure runs.
            // Failures surface as rethrown exceptions.
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            try
            {
                Database database = CreateDatabase();
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, UpdateFacilityWorkStationDataSql, true))
                {
                    // The column names and order define the rows of the table-valued parameter
                    // @tvpWorkStationData.
                    DataTable dtable = new DataTable("FacilityConfigureCalendarWorkstationData");
                    dtable.Columns.Add("FacilityConfigureCalendarsId", typeof(Guid));
                    dtable.Columns.Add("WorkStationsId", typeof(Guid));
                    dtable.Columns.Add("AutoAssignConditions", typeof(string));

                    // Each row takes its calendar id from the condition itself, so conditions that
                    // belong to another calendar would be written under that calendar's id.
                    foreach (var condition in facilityCalendar.AutoAssignmentConditions)
                    {
                        DataRow row = dtable.NewRow();
                        row["FacilityConfigureCalendarsId"] = condition.FacilityCalendarId;
                        row["WorkStationsId"] = condition.WorkStationId;
                        row["AutoAssignConditions"] = condition.AutoAssignmentConditions;
                        dtable.Rows.Add(row);
                    }

                    var sPar = new SqlParameter("@tvpWorkStationData", dtable);
                    // No TypeName is set here, so the table type is taken from the stored
                    // procedure's own parameter declaration.
                    sPar.SqlDbType = SqlDbType.Structured;
                    dbCommand.Parameters.Add(sPar);

                    // An empty condition collection still runs the procedure with a table that has
                    // no rows.
                    ExecuteNonQuery(database, dbCommand);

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
