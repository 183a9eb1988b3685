#region Namespace Imports
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Helpers;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.BusinessEntities.Query;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using Resource = LormeNix.Administration.Resources.Resource;

using Microsoft.Practices.EnterpriseLibrary.Data;

using EntLibHelper = LormeNix.Foundation.Core.EntityLibHelper;
#endregion

namespace LormeNix.Administration.DataAccess.WorkStations
{
   /// <summary>
   /// Data access for workstation root entities, including the in-use and name uniqueness checks
   /// run before a delete or save.
   /// </summary>
   public sealed class WorkStationDAC : RootEntityDAC<WorkStation>
   {
      /// <summary>
      /// Return code from the in-use procedure meaning the workstation is still referenced by a
      /// calendar; any other non-zero code is reported as a generic cannot-delete rule.
      /// </summary>
      private static readonly int _errorCode_usedInCalendar = -9;

      private const string GetWorkstationsStoredProc = @"EXEC [LormeNix].[Get_Workstations]";

      private const string GetEntityByIdSql = @"
         SELECT  
            w.[WorkStationsId],   
            w.[WorkStationName],
            w.[Description],
	         w.[DisplayColor],
	         w.[IsSystemDefined],
            w.[IsActive],
            w.[IsAssembly],
            w.[RecordVersion],
            w.[CreateDate]
         FROM [BusinessMgmt].[WorkStations] AS w             
         WHERE w.[WorkStationsId] = @p_WorkStationsId";

      private const string GetIdsSql = @"
         SELECT [WorkStationsId]                
         FROM   [BusinessMgmt].[WorkStations]
         ";

      /// <summary>
      /// Changes the row only when RecordVersion is unchanged since the entity was read, so a
      /// concurrent edit updates no row and outputs no new version.
      /// </summary>
      private const string UpdateWorkStationsSql = @"
         UPDATE [BusinessMgmt].[WorkStations] 
         SET   [WorkStationName]    = @p_WorkStationName,
               [Description]        = @p_Description,
               [DisplayColor]       = @p_DisplayColor,
               [IsActive]           = @p_IsActive,
               [IsAssembly]         = @p_IsAssembly,
               [IsSystemDefined]    = @p_IsSystemDefined               
         OUTPUT INSERTED.RecordVersion
         WHERE [WorkStationsId]     = @p_WorkStationsId
          AND [RecordVersion]       = @p_TimeStamp;         
         ";

      private const string InsertWorkStationsSql = @"         
         INSERT [BusinessMgmt].[WorkStations]( 
            [WorkStationsId],   
	         [WorkStationName],
            [Description],
	         [DisplayColor],
            [IsActive],
            [IsAssembly],
	         [IsSystemDefined])
         OUTPUT INSERTED.RecordVersion
         VALUES ( 
            @p_WorkStationsId,
	         @p_WorkStationName,
            @p_Description,
	         @p_DisplayColor,
            @p_IsActive,
            @p_IsAssembly,
	         @p_IsSystemDefined)";

      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_WorkStations]";
      /// <summary>
      /// The current row is excluded by id, so saving a workstation under its own name still counts
      /// as unique. For a new workstation, the id matches no row and every existing name is
      /// compared.
      /// </summary>
      private const string CheckWorkStationNameUniqueSql = @"
         IF EXISTS ( 
            SELECT 1  
            FROM [BusinessMgmt].[WorkStations] AS w                
            WHERE w.[WorkStationName] = @p_WorkStationName
                 AND  w.[WorkStationsId] != @p_WorkStationsId                 
                   )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1
         ";

      private const string CheckInUseWorkstationStoreProc = @"[LormeNix].[Check_InUseWorkStations]";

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
      protected override WorkStation CreateEntity(TypedDataReader dataReader)
      {
         return new WorkStation(dataReader.GetGuid("WorkStationsId"), dataReader.GetString("WorkStationName"),
             dataReader.GetString("Description"), dataReader.GetString("DisplayColor"),
             dataReader.GetBoolean("IsSystemDefined"),
             dataReader.GetBoolean("IsActive"), dataReader.GetBoolean("IsAssembly"),
             dataReader.GetTimeStamp("RecordVersion"));
      }

      /// <summary>
      /// Gets all entities query statement.
      /// </summary>
      /// <returns>System.String.</returns>
      public override string GetAllItemsStatement(Type parentType)
      {
         return GetWorkstationsStoredProc;
      }

      /// <summary>
      /// Gets the entity query statement.
      /// </summary>
      /// <returns>System.String.</returns>
      protected override string GetEntityQueryStatement()
      {
         return GetEntityByIdSql;
      }
      /// <summary>
      /// Gets the ids query statement.
      /// </summary>
      /// <returns>System.String.</returns>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return GetIdsSql;
      }

      /// <summary>
      /// Gets the name of the id column.
      /// </summary>
      /// <returns>System.String.</returns>
      protected override string GetIdColumnName()
      {
         return "WorkStationsId";
      }

      /// <summary>
      /// Gets the statement to be used to update an workStation.
      /// </summary>
      /// <returns>The update statement.</returns>
      protected override string GetUpdateStatement()
      {
         return UpdateWorkStationsSql;
      }

      /// <summary>
      /// Gets the statement to be used to insert an workStation.
      /// </summary>
      /// <returns>The insert statement.</returns>
      protected override string GetInsertStatement()
      {
         return InsertWorkStationsSql;
      }

      /// <summary>
      /// Fills the query command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="id">The id.</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationsId", DbType.Guid, id);
      }

      /// <summary>
      /// Fills the Ids query command params.
      /// </summary>
      /// <param name="db">The db.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="parentType">Type of the parent.</param>
      /// <param name="parentId">The parent id.</param>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, 
         Guid parentId)
      {
         // The ids statement contains no @p_ParentsID placeholder, so this value does not filter
         // the result.
         DACHelper.AddCommandParameter(dbCommand, "@p_ParentsID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Fills the update command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="workStation">The workStation.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
          WorkStation workStation)
      {
         FillInsertCommandParams(ref db, ref dbCommand, workStation);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, workStation.TimeStamp);
      }

      /// <summary>
      /// Fills the insert command params.
      /// </summary>
      /// <param name="db">The dbs.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="workStation">The workStation</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
          WorkStation workStation)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationsId", DbType.Guid, workStation.Id);
         // Name and description are trimmed before storage. The uniqueness check trims the same
         // way, so names differing only by surrounding spaces count as equal; a null Name or
         // Description throws here.
         DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationName", DbType.String, workStation.Name.Trim());
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, workStation.Description.Trim());
         // DisplayColor is passed untrimmed, unlike the other strings.
         DACHelper.AddCommandParameter(dbCommand, "@p_DisplayColor", DbType.String, workStation.DisplayColor);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, workStation.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsAssembly", DbType.Boolean, workStation.IsAssembly);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsSystemDefined", DbType.Boolean, workStation.IsSystemDefined);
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
         DACHelper.AddCommandParameter(dbCommand, "@WorkStationsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Fills the parent ids query command params.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="type">The type.</param>
      /// <param name="parentId">The parent identifier.</param>
      public override void FillParentIdsQueryCommandParams(Database db, DbCommand dbCommand, Type type, Guid parentId)
      {

      }

      /// <summary>
      /// Checks the workstation in use.
      /// </summary>
      /// <param name="workstationId">The workstation identifier.</param>
      public IEnumerable<BrokenRule> CheckWorkstationInUse(Guid workstationId)
      {
         var results = new List<BrokenRule>();
         try
         {
            Database database = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckInUseWorkstationStoreProc, true))
            {
               DACHelper.AddCommandParameter(dbCommand, "@WorkstationsID", DbType.Guid, workstationId);
               DbParameter returnValue = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16);
               // The procedure's RETURN value is read through this parameter: 0 means the
               // workstation is free to delete, -9 means it is used in a calendar, and anything
               // else means it cannot be deleted.
               returnValue.Direction = ParameterDirection.ReturnValue;
               base.ExecuteNonQuery(database, dbCommand);
               // This direct cast to int throws if the provider returns the value as a boxed
               // Int16.
               int errorCode = (int)database.GetParameterValue(dbCommand, "@ReturnValue");
               if (errorCode == _errorCode_usedInCalendar)
               {
                  results.Add(new BrokenRule(Resource.WorkStation_DeleteConflictMsg, null, null));
               }
               else if (errorCode != 0)
               {
                  results.Add(new BrokenRule(BrokenRuleKeys.ItemCannotBeDeleted, null, null));
               }
            }
         }
         catch (SqlException caught)
         {
            // The procedure may also raise an error whose message equals the cannot-delete key.
            // That error is turned into a broken rule, and any other SQL error is logged and
            // rethrown.
            if (caught.Message == BrokenRuleKeys.ItemCannotBeDeleted)
            {
               results.Add(new BrokenRule(caught.Message, null, null));
            }
            else
            {
               ExceptionHelper.Instance.ProcessException(caught);
               throw;
            }
         }
         // An empty list means no rule blocks deleting the workstation.
         return results;
      }

      /// <summary>
      /// Determines whether [is work station name unique] [the specified work station name].
      /// </summary>
      /// <param name="workStationName">Name of the work station.</param>
      /// <param name="workStationsId">The work station id.</param>
      /// <returns>
      ///   <c>true</c> if [is work station name unique] [the specified work station name]; otherwise, <c>false</c>.
      /// </returns>
      public bool IsWorkStationNameUnique(String workStationName, Guid workStationsId)
      {
         try
         {
            Database database = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckWorkStationNameUniqueSql, false))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationName", DbType.String, workStationName.Trim());
               DACHelper.AddCommandParameter(dbCommand, "@p_WorkStationsId", DbType.Guid, workStationsId);
               DbParameter isUnique = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Int32);
               isUnique.Direction = ParameterDirection.Output;
               // ExecuteScalar is used only to run the batch; the answer comes from the @p_Unique
               // output parameter, not from a result set.
               base.ExecuteScalar(database, dbCommand);

               // The batch sets @p_Unique to 1 when no other workstation has the trimmed name and
               // to 0 otherwise.
               return (int)database.GetParameterValue(dbCommand, "@p_Unique") == 1;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
   }

}
