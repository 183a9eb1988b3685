/*
 * Reads and writes calendar configuration rows for the root-entity data-access base class, which
 * calls back into this class's overrides to get procedure names, fill parameters and turn rows
 * into entities. Standalone helpers each open a database with CreateDatabase, build one command,
 * read its result and dispose the command. They check name uniqueness and calendar usage through
 * inline SQL, look up calendars by scheduling level, facility or id list through stored
 * procedures, and test whether calendar units exist. Most of them hand exceptions to
 * ExceptionHelper and rethrow. The class also supplies SQL text and table-valued parameters for
 * the children-of-master-container and associates-provider contracts.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using ProjectsAssociatesProvider = LormeNix.Common.DataAccess.ProjectsAssociatesProvider;

#endregion Using directives

namespace LormeNix.Administration.DataAccess.Scheduling
{
   /// <summary>
   /// Data Access Component of Calendar
   /// </summary>
   public sealed class CalendarDAC : RootEntitySPDAC<Calendar>, IChildrenOfMasterContainerDAC, ProjectsAssociatesProvider.IAssociatesProviderDAC
   {
      #region Private Strings

      const string CheckCalendarNameUniqueSql = @"
         IF EXISTS ( SELECT 1  
                     FROM [BusinessMgmt].[ConfigureCalendars] AS c 
                     WHERE c.[CalendarName]          = @p_CalendarName
                      AND  c.[ConfigureCalendarsId] != @p_ConfigureCalendarsId
                   )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

      const string CheckCalendarInUseSql = @"
         SELECT COUNT(*) FROM [BusinessMgmt].[NewQueries] 
         WHERE [QueryContent].value('/QueryContent/Select/Property/attribute::DynamicId=sql:variable(""@p_DynamicId"")', 'bit') = cast(1 as bit);
         ";
      private const string CheckCalendarUnitsExistByCalendarIdSql = "[LormeNix].[Check_CalendarUnitsExistByCalendarId]";
      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_ConfigureCalendars]";
      private const string GetCalendarsStoredProc = "[LormeNix].[Get_ConfigureCalendars]";
      private const string GetCalendarNameByIdsStoredProc = "[LormeNix].[Get_CalendarProjects] @FacilityId, @tvpCalendarIds";
      private const string GetSchedulingItemForCalendarStoredProc = "[LormeNix].[Get_SchedulingItemForCalendars]";
      private const string GetCalendarsForFacility = "[LormeNix].[Get_CalendarsForFacility]";
      private const string GetCalendarByIdStoredProc = "[LormeNix].[Get_ConfigureCalendarById]";
      private const string GetCalendarBySchedulingLevelStoredProc = "[LormeNix].[Get_ConfigureCalendarsBySchedulingLevel]";
      private const string InsertConfigureCalendarStoredProc = "[LormeNix].[Insert_ConfigureCalendar]";
      private const string UpdateCalendarStoredProc = "[LormeNix].[Update_ConfigureCalendar]";

      #endregion Private Strings

      #region BaseMachineMonitoringDAC Methods

      /// <summary>
      /// Gets the delete stored procedure name
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         // FillDeleteStoredProcedureParameters supplies this procedure's id and row-version
         // parameters.
         get { return DeleteStoredProcedureSql; }
      }

      /// <summary>
      /// Creates the entity
      /// </summary>
      /// <param name="dataReader"></param>
      /// <returns></returns>
      protected override Calendar CreateEntity(TypedDataReader dataReader)
      {
         // Every result set passed here, including the one read by GetCalendarBySchedulingLevel,
         // must carry these nine columns. A NULL FacilityType becomes a null enum. ItemProperties
         // and ConditionalFormatProperty are the columns that AddCalendarParams writes from
         // WorkOrderTemplate and ConditionalFormatting.
         return new Calendar(
            dataReader.GetGuid("ConfigureCalendarsId"),
            dataReader.GetString("CalendarName"),
            dataReader.GetEnum<SchedulingItem>("SchedulingItem"),
            dataReader.GetEnum<BusinessObjectType>("SchedulingLevel"),
            dataReader.GetString("ItemProperties"),
            dataReader.GetString("ConditionalFormatProperty"),
            dataReader.GetBoolean("CanEdit"),
            dataReader.GetNullableEnum<FacilityTypes>("FacilityType"),
            dataReader.GetTimeStamp("RecordVersion")
            );
      }

      /// <summary>
      /// Checks whether the Calendar name is unique or not.
      /// </summary>
      /// <param name="calendarName"></param>
      /// <param name="configureCalendarsId"></param>
      /// <returns></returns>
      public bool IsCalendarNameUnique(string calendarName, Guid configureCalendarsId)
      {
         bool isCalendarNameUnique = false;
         try
         {
            var database = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(database, CheckCalendarNameUniqueSql))
            {
               // The name is trimmed before the comparison, so " Shift A " is checked as "Shift
               // A". A null name throws NullReferenceException here, and the catch below reports
               // and rethrows it.
               DACHelper.AddCommandParameter(dbCommand, "@p_CalendarName", DbType.String, calendarName.Trim());
               DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureCalendarsId", DbType.Guid, configureCalendarsId);
               var uniqueParm = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Int32);
               // The batch selects nothing, so the scalar result is ignored. The answer is read
               // from this output parameter after execution.
               uniqueParm.Direction = ParameterDirection.Output;
               ExecuteScalar(database, dbCommand);
               // The batch always sets 0 or 1, so the cast to int holds and only 1 yields true.
               isCalendarNameUnique = ((int)database.GetParameterValue(dbCommand, "@p_Unique") == 1);
            }
         }
         catch (Exception ex)
         {
            // The bare throw after reporting keeps the original stack trace, so callers still
            // receive the failure.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return isCalendarNameUnique;

      }

      /// <summary>
      /// Passes the entity's Id as the DynamicId searched by CheckCalendarInUseSql and returns true
      /// when at least one saved query refers to it. A null entity throws inside the try and is
      /// reported and rethrown.
      /// </summary>
      public bool IsCalendarUsed(BaseEntity entity)
      {
         try
         {
            var database = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(database, CheckCalendarInUseSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_DynamicId", DbType.Guid, entity.Id);
               // COUNT(*) returns an int, so unboxing the scalar to int matches its type.
               return (int)ExecuteScalar(database, dbCommand) > 0;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Gets the entity query statement
      /// </summary>
      /// <returns></returns>
      protected override string GetEntityQueryStatement()
      {
         // This procedure is filled by FillEntityQueryCommandParams with the single calendar id.
         return GetCalendarByIdStoredProc;
      }

      /// <summary>
      /// Gets the id column name
      /// </summary>
      /// <returns></returns>
      protected override string GetIdColumnName()
      {
         // Must match the id column name used in CreateEntity and returned by the calendar
         // procedures.
         return "ConfigureCalendarsId";
      }

      /// <summary>
      /// Gets the update statement string
      /// </summary>
      /// <returns></returns>
      protected override string GetUpdateStatement()
      {
         return UpdateCalendarStoredProc;
      }

      /// <summary>
      /// Gets the insert statement string
      /// </summary>
      /// <returns></returns>
      protected override string GetInsertStatement()
      {
         return InsertConfigureCalendarStoredProc;
      }
      /// <summary>
      /// Gets all items statement
      /// </summary>
      /// <returns></returns>
      public override string GetAllItemsStatement(Type parentType)
      {
         // The parent type is ignored; every parent type gets the same list procedure.
         return GetCalendarsStoredProc;
      }

      /// <summary>
      /// Fills the parameters for entity query with id.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="dbCommand"></param>
      /// <param name="id"></param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, id);
      }

      /// <summary>
      /// Fills the query command parms.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="dbCommand"></param>
      /// <param name="parentType"></param>
      /// <param name="parentId"></param>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // Only the parent id is passed, as @p_ParentsID; parentType plays no part.
         DACHelper.AddCommandParameter(dbCommand, "@p_ParentsID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Fills the update command parms.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="dbCommand"></param>
      /// <param name="calendar"></param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Calendar calendar)
      {
         // An update sends the same fields as an insert, plus the row version the entity was read
         // with.
         AddCalendarParams(dbCommand, calendar);
         // timestamp parm
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, calendar.TimeStamp);
      }
      /// <summary>
      /// Fills the insert command parms.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="dbCommand"></param>
      /// <param name="calendar"></param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Calendar calendar)
      {
         AddCalendarParams(dbCommand, calendar);
      }

      /// <summary>
      /// Add Calendar Parameters in commands
      /// </summary>
      /// <param name="dbCommand"></param>
      /// <param name="calendar"></param>
      private static void AddCalendarParams(DbCommand dbCommand, Calendar calendar)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, calendar.Id);
         DACHelper.AddCommandParameter(dbCommand, "@CalendarName", DbType.String, calendar.CalendarName);
         // Both enums are sent as single bytes, so their values must fit in 0 to 255.
         DACHelper.AddCommandParameter(dbCommand, "@SchedulingItem", DbType.Byte, calendar.SchedulingItem);
         DACHelper.AddCommandParameter(dbCommand, "@SchedulingLevel", DbType.Byte, calendar.SchedulingLevel);
         DACHelper.AddCommandParameter(dbCommand, "@ItemProperties", DbType.String, calendar.WorkOrderTemplate);
         DACHelper.AddCommandParameter(dbCommand, "@CanEdit", DbType.Boolean, calendar.CanEdit);
         DACHelper.AddCommandParameter(dbCommand, "@ConditionalFormatProperty", DbType.String, calendar.ConditionalFormatting);
         // A calendar without a facility type sends a null parameter, which CreateEntity reads
         // back as a null enum.
         DACHelper.AddCommandParameter(dbCommand, "@FacilityType", DbType.Int16,
                                       (calendar.FacilityType == null) ? (FacilityTypes?)null : calendar.FacilityType);
      }

      /// <summary>
      /// Fills the parameters for entity delete.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="dbCommand"></param>
      /// <param name="id"></param>
      /// <param name="timeStamp"></param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConfigureCalendarsId", DbType.Guid, id);
         // Delete is keyed by id together with the row version held by the caller.
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }
      #endregion BaseMachineMonitoringDAC Methods

      #region public Methods

      /// <summary>
      /// Gets collection of Calendar and scheduling level.
      /// </summary>
      /// <param name="schedulingLevel">Scheduling level of calendar.</param>
      /// <returns>List of Calendar</returns>
      public IList<Calendar> GetCalendarBySchedulingLevel(BusinessObjectType schedulingLevel)
      {
         // This method has no try/catch, so database errors reach the caller without passing
         // through ExceptionHelper. No matching rows yields an empty list.
         var items = new List<Calendar>();

         var database = CreateDatabase();

         using (var dbCommand = DACHelper.CreateCommand(database, GetCalendarBySchedulingLevelStoredProc, true))
         {
            // The enum is narrowed through int to byte, so the level must fit in a byte. In an
            // unchecked context, a value such as 256 would wrap to 0.
            DACHelper.AddCommandParameter(dbCommand, "@SchedulingLevel", DbType.Byte, (byte)(int)schedulingLevel);
            using (var dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
            {
               while (dataReader.Read())
               {
                  items.Add(CreateEntity(dataReader));
               }
            }
         }
         return items;
      }

      /// <summary>
      /// Get Scheduling Item by specified calendar ids
      /// </summary>
      /// <param name="calendarIds">Calendar ids</param>
      /// <returns>Collection of calendar Id and scheduling item</returns>
      public Dictionary<Guid, SchedulingItem> GetSchedulingItemForCalendars(Guid[] calendarIds)
      {
         Dictionary<Guid, SchedulingItem> calendarSchedulingItems = null;
         try
         {
            var database = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(database,
                                                           GetSchedulingItemForCalendarStoredProc, true))
            {
               // The ids become a one-column table sent as a structured, table-valued parameter,
               // so one call covers any number of calendars.
               var dataTable = DACHelper.CreateDataTableForIdList(calendarIds);
               var tableParam = new SqlParameter("@tvpCalendarIds", dataTable)
               {
                  SqlDbType = SqlDbType.Structured
               };

               dbCommand.Parameters.Add(tableParam);

               using (var dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
               {
                  // Each returned row must have a distinct calendar id;
                  // GetCalendarIdAndSchedulingItem throws on a repeated key.
                  calendarSchedulingItems = GetCalendarIdAndSchedulingItem(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return calendarSchedulingItems;
      }

      /// <summary>
      /// Gets collection of Calendar and specified facility.
      /// </summary>
      /// <param name="facilityId">id of facility for which calendars are fetched.</param>
      /// <param name="schedulingLevel">Scheduling level of calendar.</param>
      /// <param name="getInactiveCalendars">should we return inactive calendars as well?</param>
      /// <returns>List of Calendar</returns> 
      public IEnumerable<CalendarModel> GetCalendarsCollectionForFacility(Guid facilityId, 
         BusinessObjectType schedulingLevel, bool getInactiveCalendars)
      {
         IEnumerable<CalendarModel> calendars = null;
         try
         {
            var database = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(database, GetCalendarsForFacility, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, facilityId);
               DACHelper.AddCommandParameter(dbCommand, "@SchedulingLevel",
                  DbType.Byte, (byte)(int)schedulingLevel);
               using (var dataReader = new TypedDataReader(ExecuteReader(database, dbCommand)))
               {
                  // The procedure returns calendars of the facility and level whether active or
                  // not. Rows with IsActive false are dropped in
                  // GetCalendarPropertiesFromDataReader unless getInactiveCalendars is true.
                  calendars = GetCalendarPropertiesFromDataReader(dataReader, getInactiveCalendars);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return calendars;
      }

      /// <summary>
      /// Reads the reader to its end, mapping each ConfigureCalendarsId to its SchedulingItem. An
      /// empty result gives an empty dictionary, and a repeated id makes Dictionary.Add throw
      /// ArgumentException.
      /// </summary>
      public Dictionary<Guid, SchedulingItem> GetCalendarIdAndSchedulingItem(TypedDataReader dataReader)
      {
         Dictionary<Guid, SchedulingItem> calendarSchedulingItems = new Dictionary<Guid, SchedulingItem>();

         while (dataReader.Read())
         {
            calendarSchedulingItems.Add(dataReader.GetGuid("ConfigureCalendarsId"), dataReader.GetEnum<SchedulingItem>("SchedulingItem"));
         }
         return calendarSchedulingItems;
      }

      /// <summary>
      /// The argument is only checked for null; any non-null type gets the same EXEC text for all
      /// calendars.
      /// </summary>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         if (masterContainerType == null)
            throw new ArgumentNullException("Master container type can't be null!");

         return @"EXEC [LormeNix].[Get_ConfigureCalendars]";
      }

      /// <summary>
      /// ownerType is ignored; the same parameterised procedure text is returned for every owner.
      /// </summary>
      public string GetAssociateSqlStatement(Type ownerType)
      {
         return GetCalendarNameByIdsStoredProc;
      }

      public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
      {
         var tvpTable = new DataTable();

         tvpTable.Columns.Add("ID", typeof(Guid));

         // Adds one row per calendar id, so an empty array sends an empty table. A null array
         // makes Array.ForEach throw ArgumentNullException.
         Array.ForEach(associatesParameter.CalendarParameter.CalendarIds, i => { tvpTable.Rows.Add(new object[] { i }); });

         // The table must match the database table type named here, which has a single Guid
         // column.
         var param = new SqlParameter("@tvpCalendarIds", tvpTable) { TypeName = "[LormeNix].[Generic_GuidType]", SqlDbType = SqlDbType.Structured };

         command.Parameters.Add(param);

         // @FacilityId is added only when missing, so a command that already carries it keeps its
         // existing value.
         if (!command.Parameters.Contains(@"@FacilityId"))
         {
            DACHelper.AddCommandParameter(command, @"@FacilityId", DbType.Guid, associatesParameter.BusinessLevelParameter.FacilityId);
         }
      }
      /// <summary>
      /// Reads calendar models from the data reader.
      /// </summary>
      /// <param name="dataReader">Instance of <see cref="TypedDataReader"/> for current operation.</param>
      /// <param name="getInactiveCalendars"></param>
      /// <returns>collection of calendar models.</returns>
      public IEnumerable<CalendarModel> GetCalendarPropertiesFromDataReader(TypedDataReader dataReader, bool getInactiveCalendars)
      {
         var calendars = new List<CalendarModel>();
         while (dataReader.Read())
         {
            // Because || short-circuits, IsActive is read only when inactive calendars are to be
            // excluded.
            if (getInactiveCalendars || dataReader.GetBoolean("IsActive"))
            {
               calendars.Add(new CalendarModel
               {
                  CalendarId = dataReader.GetGuid("ConfigureCalendarsId"),
                  CalendarName = dataReader.GetString("CalendarName"),
                  AllowOverRide = dataReader.GetBoolean("AllowOverRide"),
                  SchedulingItem = dataReader.GetEnum<SchedulingItem>("SchedulingItem"),
                  SchedulingUnitType = dataReader.GetEnum<SchedulingUnitType>("SchedulingUnitType")
               });
            }
         }
         return calendars;
      }

      /// <summary>
      /// Check if calendar units exist for given facility and calendar
      /// </summary>
      /// <param name="calendarId">Calendar Id</param>
      /// <param name="facilitiesId">Facilities Id</param>
      /// <returns>Flag to indicate existence of value</returns>
      public bool AreCalendarUnitsAssociatedWithCalendar(Guid calendarId, Guid facilitiesId)
      {
         bool shiftValuesExists = false;
         try
         {
            var database = CreateDatabase();

            // The procedure receives a calendar and a facility and reports through the @Exists
            // output parameter whether calendar units link them.
            using (var dbCommand = DACHelper.CreateCommand(database, CheckCalendarUnitsExistByCalendarIdSql, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@CalendarId", DbType.Guid, calendarId);
               DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilitiesId);
               var isShiftValueExist = DACHelper.AddCommandParameter(dbCommand, "@Exists", DbType.Boolean);
               isShiftValueExist.Direction = ParameterDirection.Output;
               ExecuteNonQuery(database, dbCommand);
               // The output value is converted through its text form, so a bit comes back as True
               // or False. A NULL output has no boolean text, and bool.Parse then throws
               // FormatException, which is reported and rethrown.
               shiftValuesExists = bool.Parse(database.GetParameterValue(dbCommand, "@Exists").ToString());
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return shiftValuesExists;
      }
      #endregion public Methods
   }
}
