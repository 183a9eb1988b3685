/*
 * Maps scheduled events to and from stored procedures by overriding the RootEntitySPDAC hooks that
 * name procedures, fill their parameters and turn result rows into entities. An event's EventType,
 * Report or ClearValues, decides which insert or update procedure runs and which action-specific
 * parameters are added. Trigger-scoped queries and writes pass TriggerType.ScheduledEvent to
 * select this kind of trigger. The public and internal helpers each create their own database and
 * command, read rows through TypedDataReader, and hand any exception to ExceptionHelper before
 * rethrowing it. An event's report or clear action is fetched on its own by the trigger's database
 * id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Sealed data access class for ScheduledEvent; it keeps no instance state, so each call builds
    /// its own command from the constants below.
    /// </summary>
    public sealed class ScheduledEventDAC : RootEntitySPDAC<ScheduledEvent>
    {
        #region Constants
        /// <summary>
        /// Procedure names used by the overrides and helpers; the insert and update pairs are split
        /// by action type rather than shared.
        /// </summary>
        private const string CheckNameForFacilityUniqueStoredProcedure = @"[LormeNix].[Check_ConfigureTriggerNameForFacilityUnique]";
        private const string DeleteStoredProcedure = @"[LormeNix].[Del_ConfigureTriggers]";
        private const string GetAllStoredProcedure = @"[LormeNix].[Get_ConfigureTriggers]";
        private const string GetByFacilityIdStoredProcedure = @"[LormeNix].[Get_ConfigureTriggersByFacilityId]";
        private const string GetByIdStoredProcedure = @"[LormeNix].[Get_ConfigureTriggerById]";
        private const string GetReportActionsStoredProcedure = @"[LormeNix].[Get_ReportActionByConfigureTriggers_Id]";
        private const string GetClearValuesStoredProcedure = @"[LormeNix].[Get_ClearScheduledEventActionByConfigureTriggers_Id]";
        private const string InsertWithClearTrackingPointActionStoredProcedure
                        = "[LormeNix].[Insert_ClearScheduledEventActions]";

        private const string InsertWithReportActionStoredProcedure = "[LormeNix].[Insert_ReportActions]";
        private const string UpdateWithClearTrackingPointActionStoredProcedure
                        = "[LormeNix].[Update_ClearScheduledEventActions]";

        private const string UpdateWithReportActionStoredProcedure = "[LormeNix].[Update_ReportActions]";
        private const string GetScheduledEventByNameStoredProcedure = @"[LormeNix].[Get_TriggerConfigurationByName]";
        private const string GetEmployeeIdsStoredProcedure = @"[LormeNix].[Rpt_EmployeesByFacilityId]";
        #endregion


        #region Protected methods

        protected override ScheduledEvent CreateEntity(TypedDataReader dataReader)
        {
            // Every procedure whose rows pass through here must return these columns; ActionType
            // comes back as a byte and is cast to EventType, and FacilitiesId may be null.
            return new ScheduledEvent(dataReader.GetInt64(@"ConfigureTriggers_Id"),
                dataReader.GetGuid(@"ConfigureTriggersId"),
                dataReader.GetString(@"Name"),
                (EventType) dataReader.GetByte(@"ActionType"),
                dataReader.GetNullableGuid(@"FacilitiesId"),
                dataReader.GetTimeStamp(@"RecordVersion"), false);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand,
                                                                    long databaseId, SqlBinary timeStamp)
        {
            // The row version that CreateEntity read from RecordVersion is sent back with the
            // database id.
            DACHelper.AddCommandParameter(dbCommand, @"@ConfigureTriggers_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, @"@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Returns every row the by-name procedure yields, possibly more than one; with no match
        /// the list is simply empty.
        /// </summary>
        internal List<ScheduledEvent> GetScheduledEventByName(string eventName)
        {
            List<ScheduledEvent> configList = new List<ScheduledEvent>();

            try
            {
                var database = CreateDatabase();
                using (DbCommand cmd
                    = DACHelper.CreateCommand(database, GetScheduledEventByNameStoredProcedure, true))
                {
                    DACHelper.AddCommandParameter(cmd, "@triggerName", DbType.String, eventName);

                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, cmd)))
                    {
                        while (reader.Read())
                        {
                            ScheduledEvent scheduledEvent = CreateEntity(reader);

                            configList.Add(scheduledEvent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is processed first and then rethrown with "throw;", so callers
                // still see the original exception and stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return configList;
        }


        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand,
                                                             long databaseId)
        {
            // GetEntityQueryStatement pairs with this, so Get_ConfigureTriggerById receives the
            // Int64 database id.
            DACHelper.AddCommandParameter(dbCommand, @"@ConfigureTriggers_Id", DbType.Int64, databaseId);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
                                                          Guid parentId)
        {
            // The parent id is always sent as a facility id whatever parentType is, which matches
            // GetIdsQueryStatement always returning the by-facility procedure.
            DACHelper.AddCommandParameter(dbCommand, @"@FacilitiesId", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, @"@TriggerType", DbType.Byte,
                                          TriggerType.ScheduledEvent);
        }

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            // Only a Facility parent adds @FacilitiesId; any other type sends just @TriggerType,
            // in line with GetAllItemsStatement choosing the unfiltered procedure for non-Facility
            // parents.
            if (type == typeof(Facility))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, guid);
            }

            DACHelper.AddCommandParameter(command, @"@TriggerType", DbType.Byte,
                                          TriggerType.ScheduledEvent);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ScheduledEvent entity)
        {
            // Parameters shared by both insert procedures and, through FillUpdateCommandParams, by
            // both update procedures.
            DACHelper.AddCommandParameter(dbCommand, @"@ConfigureTriggersId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, @"@Name", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, @"@ActionType", DbType.Byte, entity.EventType);
            DACHelper.AddCommandParameter(dbCommand, @"@TriggerType", DbType.Byte,
                                          TriggerType.ScheduledEvent);
            // @ExecuteTriggers is always sent as 0 from here.
            DACHelper.AddCommandParameter(dbCommand, @"@ExecuteTriggers", DbType.Byte, 0);
            DACHelper.AddCommandParameter(dbCommand, @"@FacilitiesId", DbType.Guid, entity.FacilitiesId);

            // Action parameters follow EventType: a Report needs a non-null ReportAction and a
            // ClearValues event a non-null ClearAction, otherwise the property access throws
            // NullReferenceException. Other event types add nothing here.
            if (entity.EventType == EventType.Report)
            {
                DACHelper.AddCommandParameter(dbCommand, @"@OutputSchemesId", DbType.Guid,
                                              entity.ReportAction.OutputSchemesId);
            }
            else if (entity.EventType == EventType.ClearValues)
            {
                DACHelper.AddCommandParameter(dbCommand, @"@ConfigureTrackingPointsId", DbType.Guid,
                                              entity.ClearAction.TrackingPointDefinitionId);
                DACHelper.AddCommandParameter(dbCommand, @"@UserDefinedFieldsId", DbType.Guid,
                                              entity.ClearAction.UserDefinedFieldId);
                DACHelper.AddCommandParameter(dbCommand, @"@Filter", DbType.String, entity.ClearAction.Filter);
                // The ClearAction Level is written to the @BusinessObjectType parameter, the same
                // column GetClearTrackingPointAction reads back into the level.
                DACHelper.AddCommandParameter(dbCommand, @"@BusinessObjectType", DbType.Byte,
                                              entity.ClearAction.Level);
            }
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ScheduledEvent entity)
        {
            // DatabaseId.Value throws InvalidOperationException when the entity has no database
            // id, so only saved events can be updated.
            DACHelper.AddCommandParameter(dbCommand, @"@ConfigureTriggers_Id", DbType.Int64,
                                          entity.DatabaseId.Value);
            // Reusing the insert filler gives the update procedures the full insert parameter set
            // plus the id before it and the timestamp after it.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            // Example: parentType Facility gives Get_ConfigureTriggersByFacilityId; any other
            // type, including null, gives Get_ConfigureTriggers.
            if (parentType == typeof(Facility))
            {
                return GetByFacilityIdStoredProcedure;
            }
            else
            {
                return GetAllStoredProcedure;
            }
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteStoredProcedure;
        }

        protected override string GetEntityQueryStatement()
        {
            return GetByIdStoredProcedure;
        }

        protected override string GetIdColumnName()
        {
            // Column name of the Guid identity, not the Int64 ConfigureTriggers_Id used for
            // database-id lookups and deletes.
            return "ConfigureTriggersId";
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // parentType is ignored; id queries always run per facility.
            return GetByFacilityIdStoredProcedure;
        }

        protected override string GetInsertStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetInsertStatement(ScheduledEvent scheduledEvent)
        {
            string returnString;

            // Example: a ClearValues event gives Insert_ClearScheduledEventActions and a Report
            // gives Insert_ReportActions; any other EventType throws NotImplementedException, so
            // only these two kinds can be inserted.
            if (scheduledEvent.EventType == EventType.ClearValues)
            {
                returnString = InsertWithClearTrackingPointActionStoredProcedure;
            }
            else if (scheduledEvent.EventType == EventType.Report)
            {
                returnString = InsertWithReportActionStoredProcedure;
            }
            else
            {
                throw new NotImplementedException();
            }

            return returnString;
        }

        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetUpdateStatement(BaseEntity entity)
        {
            string returnString;
            // The "as" cast yields null for an entity that is not a ScheduledEvent, and the
            // EventType check below then throws NullReferenceException.
            ScheduledEvent scheduledEvent = entity as ScheduledEvent;

            // Same choice as GetInsertStatement, mapped onto the update procedures.
            if (scheduledEvent.EventType == EventType.ClearValues)
            {
                returnString = UpdateWithClearTrackingPointActionStoredProcedure;
            }
            else if (scheduledEvent.EventType == EventType.Report)
            {
                returnString = UpdateWithReportActionStoredProcedure;
            }
            else
            {
                throw new NotImplementedException();
            }

            return returnString;
        }

        [SuppressMessage("Microsoft.Quality", "CA1101:PrefixLocalCallsWithThis", Justification = "No this.")]
        public ClearAction GetClearTrackingPointAction(long configureTriggersDatabaseId)
        {
            // Stays null when the procedure returns no row, so callers must handle a missing clear
            // action.
            ClearAction returnValue = null;

            try
            {
                var database = CreateDatabase();
                using (DbCommand cmd
                    = DACHelper.CreateCommand(database, GetClearValuesStoredProcedure, true))
                {
                    DACHelper.AddCommandParameter(cmd, @"@ConfigureTriggers_Id", DbType.Int64,
                                                  configureTriggersDatabaseId);

                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, cmd)))
                    {
                        // Only the first row is read; any further rows are ignored.
                        if (reader.Read())
                        {
                            // Tracking point and user-defined field ids may be null; the business
                            // object type is read as an enum.
                            returnValue = new ClearAction(reader.GetNullableGuid(@"ConfigureTrackingPointsId"),
                                                  reader.GetNullableGuid(@"UserDefinedFieldsId"),
                                                  reader.GetString(@"Filter"),
                                                  reader.GetEnum<BusinessEntities.TrackingPoints.BusinessObjectType>(
                                                      @"BusinessObjectType"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);

                throw;
            }

            return returnValue;
        }

        [SuppressMessage("Microsoft.Quality", "CA1101:PrefixLocalCallsWithThis", Justification = "No this.")]
        public ReportAction GetReportAction(long configureTriggersDatabaseId)
        {
            // Null is returned when no report action row exists for the trigger.
            ReportAction returnValue = null;

            try
            {
                var database = CreateDatabase();
                using (DbCommand cmd
                    = DACHelper.CreateCommand(database, GetReportActionsStoredProcedure, true))
                {
                    DACHelper.AddCommandParameter(cmd, @"@ConfigureTriggers_Id", DbType.Int64,
                                                  configureTriggersDatabaseId);

                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, cmd)))
                    {
                        if (reader.Read())
                        {
                            // The ReportAction takes the trigger database id passed in, not a
                            // value from the row, together with the row's OutputSchemesId.
                            returnValue = new ReportAction(configureTriggersDatabaseId,
                                                  reader.GetGuid(@"OutputSchemesId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);

                throw;
            }

            return returnValue;
        }

        public bool IsNameUnique(Guid id, string name, Guid facilityId)
        {
            try
            {
                var database = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(database, CheckNameForFacilityUniqueStoredProcedure, true))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggersId", DbType.Guid, id);
                    DACHelper.AddCommandParameter(cmd, "@Name", DbType.String, name);
                    DACHelper.AddCommandParameter(cmd, "@TriggerType", DbType.Byte,
                                                  TriggerType.ScheduledEvent);
                    DACHelper.AddCommandParameter(cmd, "@FacilitiesId", DbType.Guid, facilityId);
                    DbParameter unique = DACHelper.AddCommandParameter(cmd, "@Unique", DbType.Boolean);
                    // The direction has to be set to Output before execution so that the value
                    // written by the procedure can be read afterwards.
                    unique.Direction = System.Data.ParameterDirection.Output;

                    ExecuteNonQuery(database, cmd);

                    // The output value is turned into a string and parsed, so it must come back as
                    // a boolean text form such as True or False, or bool.Parse throws
                    // FormatException.
                    return bool.Parse(database.GetParameterValue(cmd, "@Unique").ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);

                throw;
            }
        }

        /// <summary>
        /// Collects the EmployeesId of every row the report procedure returns for the facility; the
        /// list is empty when there are none.
        /// </summary>
        internal List<Guid> GetEmployeeIdsForFacility(Guid facilitiesId)
        {
            List<Guid> returnList = new List<Guid>();

            try
            {
                var database = CreateDatabase();
                using (DbCommand cmd
                    = DACHelper.CreateCommand(database, GetEmployeeIdsStoredProcedure, true))
                {
                    // This procedure takes @FacilityId, not the @FacilitiesId name the trigger
                    // procedures use.
                    DACHelper.AddCommandParameter(cmd, @"@FacilityId", DbType.Guid, facilitiesId);

                    using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, cmd)))
                    {
                        while (reader.Read())
                        {
                            returnList.Add(reader.GetGuid(@"EmployeesId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);

                throw;
            }

            return returnList;
        }

        #endregion
    }
}
