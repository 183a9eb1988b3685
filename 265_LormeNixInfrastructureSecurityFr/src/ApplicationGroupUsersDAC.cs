namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
   using Microsoft.Practices.EnterpriseLibrary.Data;
   using LormeNix.Infrastructure.DAC;
   using LormeNix.Infrastructure.Entity;
   using LormeNix.Infrastructure.SecurityFramework.Entity;
   using System;
   using System.Data;
   using System.Data.Common;
   using System.Data.SqlTypes;


   /// <summary>
   /// This Data Access component is for the GroupUser entity
   /// </summary>
   public sealed class ApplicationGroupUsersDAC : RootEntityDAC<ApplicationGroupUsers>
   {
      /// <summary>
      /// name of the column of the PK (id) column
      /// </summary>
      private const string IdColumn = "ApplicationGroupUsersId";

      /// <summary>
      /// select statement which will get a single user
      /// </summary>
      private const string SelectSql =
         @"
         SELECT [ApplicationGroupUsersId]
               ,[ApplicationGroupsId]
               ,[UsersId]
               ,[RecordVersion]    
         FROM [Common].[ApplicationGroupUsers]
         WHERE [ApplicationGroupUsersId] = @p_ApplicationGroupUsersId";

      /// <summary>
      /// select statement to retrieve list of users
      /// </summary>
      private const string SelectIdsSql =
         @"
            SELECT 
	            [ApplicationGroupUsersId]
            FROM [Common].[ApplicationGroupUsers]";

      /// <summary>
      /// sql to insert the primary information for a user
      /// </summary>
      private const string InsertSql =
         @"
         INSERT INTO [Common].[ApplicationGroupUsers]
               ([ApplicationGroupUsersId]
               ,[ApplicationGroupsId]
               ,[UsersId])
               OUTPUT INSERTED.RecordVersion
            VALUES
               (@p_ApplicationGroupUsersId
               ,@p_ApplicationGroupsId
               ,@p_UsersId)";

      /// <summary>
      /// delete for user entity
      /// </summary>
      private const string DeleteSPSql = @"[LormeNix].[Del_ApplicationGroupUsers]";

      /// <summary>
      /// Gets the delete store procedure name
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get
         {
            return DeleteSPSql;
         }
      }

      /// <summary>
      /// Gets the select SQL for getting a user and all children information
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetEntityQueryStatement()
      {
         // The query reads one row by primary key; the column names it returns must match the
         // names CreateEntity reads.
         return SelectSql;
      }

      /// <summary>
      /// Gets teh insert SQL statement for inserting a new user and saving off information
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetInsertStatement()
      {
         // OUTPUT INSERTED.RecordVersion returns the new row version, so the caller gets the
         // timestamp without a second read.
         return InsertSql;
      }

      /// <summary>
      /// Fills teh delete stored procedure parameters
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">Stored procedure command object</param>
      /// <param name="id">user unique identifier</param>
      /// <param name="timeStamp">record version column</param>
      protected override void FillDeleteStoredProcedureParameters(
         Database db,
         DbCommand dbCommand,
         Guid id,
         SqlBinary timeStamp)
      {
         // The delete procedure takes both the id and the row version, so a delete made with a
         // stale version can be checked against the current row.
         DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupUsersID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Fills the command parameters for the query of the entity
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="id">User unique id</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupUsersId", DbType.Guid, id);
      }

      /// <summary>
      /// Fills in the command params for inserting a new user
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">The entity need to perform the insert</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ApplicationGroupUsers entity)
      {
         // The id is supplied by the caller rather than generated in SQL, so the entity must
         // already carry its Guid before insert.
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupUsersId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ApplicationGroupsId", DbType.Guid, entity.GroupId);
         DACHelper.AddCommandParameter(dbCommand, "@p_UsersId", DbType.Guid, entity.UserId);
      }

      /// <summary>
      /// Fills in teh command parameters for updating a user
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command which will be executed</param>
      /// <param name="entity">The entity to be updated</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ApplicationGroupUsers entity)
      {
      }

      /// <summary>
      /// Gets the select statement for getting all user ids
      /// </summary>
      /// <param name="parentType">The type of the parent</param>
      /// <returns>the sql text</returns>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         // Any parent type other than this entity itself gets the unfiltered id list; asking with
         // this entity's own type yields an empty statement.
         if (parentType != typeof(ApplicationGroupUsers))
         {
            return SelectIdsSql;
         }

         // An empty string here means no ids query exists for this parent type.
         return string.Empty;
      }

      /// <summary>
      /// Gets the name of the id column which is the PK
      /// </summary>
      /// <returns>the id column name</returns>
      protected override string GetIdColumnName()
      {
         return IdColumn;
      }

      /// <summary>
      /// Fills teh command parameters for the select statement which gets all user ids
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command which will be executed</param>
      /// <param name="parentType">The type of the parent</param>
      /// <param name="parentId">The id of the parent</param>
      protected override void FillIdsQueryCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         Type parentType,
         Guid parentId)
      {
      }

      /// <summary>
      /// Gets the update SQL statment for updating a user
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetUpdateStatement()
      {
         // No update statement is provided; a membership is inserted or deleted, never changed in
         // place.
         return string.Empty;
      }

      /// <summary>
      /// Acts as glue between database fields that exist in a data reader and an entity object
      /// </summary>
      /// <param name="dataReader">A datareader that can read off information that exist in the data source</param>
      /// <returns>a filled entity object</returns>
      protected override ApplicationGroupUsers CreateEntity(TypedDataReader dataReader)
      {
         // Column names must match SelectSql exactly; RecordVersion becomes the timestamp used
         // later for delete.
         return new ApplicationGroupUsers
         (
            dataReader.GetGuid(ApplicationGroupUsersDAC.IdColumn),
            dataReader.GetGuid("ApplicationGroupsId"),
            dataReader.GetGuid("UsersId"),
            dataReader.GetTimeStamp("RecordVersion"));
      }

   }
}
