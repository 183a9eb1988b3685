#region Namespace Imports
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities.Query;
using LormeNix.Infrastructure.DAC;

using Microsoft.Practices.EnterpriseLibrary.Data;

using EntLibHelper = LormeNix.Foundation.Core.EntityLibHelper;
#endregion

namespace LormeNix.Administration.DataAccess.WorkStations
{
   /// <summary>
   /// Data access for the daily capacity rows of a workstation, read and written as children of a
   /// WorkStation parent.
   /// </summary>
   public sealed class WorkStationCapacityDAC : ChildEntityDAC<WorkStationCapacity>
   {
      private const string IsWorkStationCapacityUniqueSql = "[LormeNix].[Check_IsWorkStationCapacityUnique]";

      private const string GetEntityByIdSql = @"
         SELECT  
            [WorkStationCapacitiesId],
            [WorkStationsId],
            [FacilityConfigureCalendarsId],   
	         [CapacityDate],	               
            [SetCapacity],
            [RecordVersion],
            [CreateDate]
         FROM [BusinessMgmt].[WorkStationCapacities] 
         WHERE  [WorkStationsId] = @p_ParentsID";


      private const string GetChildEntityByIdSql = @"
         SELECT  
            [WorkStationCapacitiesId],
            [WorkStationsId],
            [FacilityConfigureCalendarsId],   
	         [CapacityDate],	               
            [SetCapacity],
            [RecordVersion],
            [CreateDate]
         FROM [BusinessMgmt].[WorkStationCapacities] 
         WHERE [WorkStationCapacitiesId] = @p_WorkStationCapacitiesId";

      private const string GetEntityByParentIdSql = @"
         SELECT [WorkStationsId]
         FROM   [BusinessMgmt].[WorkStations]
         WHERE  [WorkStationsId] = @p_ParentsID";

      /// <summary>
      /// Optimistic concurrency: the row is only changed when its RecordVersion still equals the
      /// version read earlier, so a concurrent edit leaves zero rows updated and no version is
      /// output.
      /// </summary>
      private const string UpdateWorkStationCapacitiesSql = @"
         UPDATE [BusinessMgmt].[WorkStationCapacities]
         SET   [WorkStationsId] = @p_WorkStationsId,
               [FacilityConfigureCalendarsId] = @p_FacilityConfigureCalendarsId,
               [CapacityDate] = @p_CapacityDate,
               [SetCapacity] = @p_SetCapacity
         OUTPUT INSERTED.RecordVersion
         WHERE [WorkStationCapacitiesId] = @p_WorkStationCapacitiesId
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// The id is supplied by the caller rather than generated here, and OUTPUT returns the new
      /// RecordVersion so the entity can be updated later under the concurrency check.
      /// </summary>
      private const string InsertWorkStationCapacitiesSql = @"         
         INSERT [BusinessMgmt].[WorkStationCapacities]( 
            [WorkStationCapacitiesId],
            [WorkStationsId],
            [FacilityConfigureCalendarsId],   
	         [CapacityDate],	               
            [SetCapacity])
         OUTPUT INSERTED.RecordVersion
         VALUES (
            @p_WorkStationCapacitiesId,
            @p_WorkStationsId,
            @p_FacilityConfigureCalendarsId,
            @p_CapacityDate,
            @p_SetCapacity)         
         ";

      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_WorkStationCapacities]";

      /// <summary>
      /// CONVERT(DATE, ...) drops the time part before the BETWEEN test, so a row stamped late on
      /// the end date still matches; both bounds are inclusive.
      /// </summary>
      private const string GetWorkStationCapacitiesForACalendarByTimePeriod = @"
         SELECT  
            [WorkStationCapacitiesId],
            [WorkStationsId],
            [FacilityConfigureCalendarsId],   
	         [CapacityDate],	               
            [SetCapacity],
            [RecordVersion],
            [CreateDate]
         FROM [BusinessMgmt].[WorkStationCapacities] 
         WHERE  [FacilityConfigureCalendarsId] = @p_FacilityConfigureCalendarsId
            AND CONVERT(DATE, [CapacityDate]) BETWEEN @p_StartDate AND @p_EndDate
         ";

      /// <summary>
      /// Gets the child item query statement.
      /// </summary>
      /// <value>The child item query statement.</value>
      protected override string ChildEntityQueryStatement
      {
         get { return GetChildEntityByIdSql; }
      }
      /// <summary>
      /// Gets the delete stored procedure name.
      /// </summary>
      /// <value>The delete stored procedure name.</value>
      protected override string DeleteStoredProcedureName
      {
         get { return DeleteStoredProcedureSql; }
      }

      /// <summary>
      /// Create an instance of the entity from the data reader.
      /// </summary>
      /// <param name="dataReader">The data reader.</param>
      protected override WorkStationCapacity CreateEntity(TypedDataReader dataReader)
      {
         // Column names must match the SELECT lists above; the reader looks up columns by name,
         // not by position.
         return new WorkStationCapacity(dataReader.GetGuid("WorkStationCapacitiesId"),
             dataReader.GetGuid("WorkStationsId"), dataReader.GetGuid("FacilityConfigureCalendarsId"),
             dataReader.GetDateTime("CapacityDate"), dataReader.GetDecimal("SetCapacity"),
             dataReader.GetTimeStamp("RecordVersion"));
      }

      /// <summary>
      /// Gets the entities query statement.
      /// </summary>
      /// <returns>System.String.</returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // Every parent type gets the same statement, so the parent is always treated as a
         // workstation id.
         return GetEntityByIdSql;

      }

      /// <summary>
      /// Gets the statement to be used to update an entity.
      /// </summary>
      /// <returns>The update statement.</returns>
      protected override string GetUpdateStatement()
      {
         return UpdateWorkStationCapacitiesSql;
      }

      /// <summary>
      /// Gets the statement to be used to insert an entity.
      /// </summary>
      /// <returns>The insert statement.</returns>
      protected override string GetInsertStatement()
      {
         return InsertWorkStationCapacitiesSql;
      }

      /// <summary>
      /// Fills the query command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="parentType">The parent type.</param>
      /// <param name="parentId">The parent id.</param>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ParentsID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Fills the insert command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="workStationCapacity">The entity.</param>
      /// <param name="parentType">The parent type.</param>
      /// <param name="parentId">The parent id.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
          WorkStationCapacity workStationCapacity, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationCapacitiesId", DbType.Guid, workStationCapacity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationsId", DbType.Guid, workStationCapacity.WorkStationId);
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilityConfigureCalendarsId", DbType.Guid, workStationCapacity.FacilityCalendarId);
         DACHelper.AddCommandParameter(dbCommand, "@p_CapacityDate", DbType.DateTime, workStationCapacity.CapacityDate);
         DACHelper.AddCommandParameter(dbCommand, "@p_SetCapacity", DbType.Decimal, workStationCapacity.SetCapacity);
      }

      /// <summary>
      /// Fills the update command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="workStationCapacity">The entity.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
          WorkStationCapacity workStationCapacity)
      {
         // Reuses the insert parameters and adds only the timestamp, so the update and insert
         // statements must keep the same parameter names.
         FillInsertCommandParams(ref db, ref dbCommand, workStationCapacity,
             typeof(WorkStation), workStationCapacity.WorkStationId);
         // The version read with the entity, compared against RecordVersion in the update's WHERE
         // clause.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, workStationCapacity.TimeStamp);
      }

      /// <summary>
      /// Fills the delete stored procedure parameters.
      /// </summary>
      /// <param name="db">The db.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="id">The id.</param>
      /// <param name="timeStamp">The time stamp.</param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         // Parameter names here belong to the delete stored procedure and differ from the @p_
         // names used by the inline SQL.
         DACHelper.AddCommandParameter(dbCommand, "@WorkStationCapacitiesId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Fills the child entity query command parameters
      /// </summary>
      /// <param name="db">Instance of entlib database</param>
      /// <param name="dbCommand">Instance of dbcommand object.</param>
      /// <param name="id">The id.</param>
      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationCapacitiesId", DbType.Guid, id);
      }

      /// <summary>
      /// Gets the work station capacities for time period.
      /// </summary>
      /// <param name="facilityCalendarId">The facility calendar id.</param>
      /// <param name="startDate">The start date.</param>
      /// <param name="endDate">The end date.</param>
      public IList<WorkStationCapacity> GetWorkStationCapacitiesForTimePeriod(Guid facilityCalendarId, DateTime startDate, DateTime endDate)
      {
         IList<WorkStationCapacity> workStationCapacities = new List<WorkStationCapacity>();
         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetWorkStationCapacitiesForACalendarByTimePeriod))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityConfigureCalendarsId", DbType.Guid, facilityCalendarId);
            DACHelper.AddCommandParameter(dbCommand, "@p_StartDate", DbType.DateTime, startDate);
            DACHelper.AddCommandParameter(dbCommand, "@p_EndDate", DbType.DateTime, endDate);

            // Rows are built the same way as in CreateEntity but inline here, so a change to the
            // columns has to be made in both places.
            using (TypedDataReader dataReader = new TypedDataReader(base.ExecuteReader(db, dbCommand)))
            {
               while (dataReader.Read())
               {
                  var newWorkstationCapacity = new WorkStationCapacity(dataReader.GetGuid("WorkStationCapacitiesId"),
                      dataReader.GetGuid("WorkStationsId"), dataReader.GetGuid("FacilityConfigureCalendarsId"),
                      dataReader.GetDateTime("CapacityDate"), dataReader.GetDecimal("SetCapacity"),
                      dataReader.GetTimeStamp("RecordVersion"));

                  var capacityDate = newWorkstationCapacity.CapacityDate;
                  // Only rows stamped exactly at midnight are returned; a row with any hour,
                  // minute or second set is dropped even though the SQL matched it by date. For
                  // example, a row stamped at 00:00:00 is kept, while one stamped at 08:30:00 on
                  // the same date is skipped.
                  if (capacityDate.Hour == 0 && capacityDate.Minute == 0 && capacityDate.Second == 0)
                  {
                     workStationCapacities.Add(newWorkstationCapacity);
                  }
               }
            }
         }
         return workStationCapacities;
      }

      /// <summary>
      /// Determines whether [is work station capacity unique] [the specified workstation capacity].
      /// </summary>
      /// <param name="workstationCapacity">The workstation capacity.</param>
      /// <returns>
      ///   <c>true</c> if [is work station capacity unique] [the specified workstation capacity]; otherwise, <c>false</c>.
      /// </returns>
      public bool IsWorkStationCapacityUnique(WorkStationCapacity workstationCapacity)
      {
         try
         {
            Database database = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, IsWorkStationCapacityUniqueSql, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigureCalendarsId", DbType.Guid, workstationCapacity.FacilityCalendarId);
               DACHelper.AddCommandParameter(dbCommand, "@CapacityDate", DbType.DateTime, workstationCapacity.CapacityDate);
               DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, workstationCapacity.WorkStationId);              
               DbParameter isUnique = DACHelper.AddCommandParameter(dbCommand, "@IsUnique", DbType.Boolean);
               // The procedure writes its answer into this parameter, so it has to be marked as
               // output before execution for the value to be read back.
               isUnique.Direction = ParameterDirection.Output;
               base.ExecuteNonQuery(database, dbCommand);

               // The cast throws if the procedure leaves @IsUnique as DBNull.
               return (bool)database.GetParameterValue(dbCommand, "@IsUnique");
            }
         }
         catch (Exception ex)
         {
            // The exception is processed for logging and then rethrown, so callers still see the
            // failure.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
   }


}
