namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
   using LormeNix.Foundation.Core.Exceptions;
   using LormeNix.Infrastructure.DAC;
   using LormeNix.Infrastructure.Entity;
   using LormeNix.Infrastructure.SecurityFramework.Entity;
   using Microsoft.Practices.EnterpriseLibrary.Data;
   using System.Data;
   using System.Data.Common;
   using System.Data.SqlTypes;
   using System;

   /// <summary>
   /// Privilege data access object for handling operations against Roles
   /// </summary>
   public class RoleDAC : RootEntityDAC<Role>
   {
      /// <summary>
      /// The value of the id column
      /// </summary>
      private const string _idColumn = "SecurityGroupsId";

      /// <summary>
      /// SQL to get ids for roles
      /// </summary>
      private const string SelectIdsSql =
          @"
         SELECT [SecurityGroupsId]
         FROM [Common].[SecurityGroups]";

      /// <summary>
      /// SQL to get a specific role
      /// </summary>
      private const string SelectByIdSql =
          @"
         SELECT [SecurityGroupsId]
               ,[SecurityRole]
               ,[Description]
               ,[Notes]
               ,[RecordVersion]
         FROM [Common].[SecurityGroups]
         WHERE [SecurityGroupsId] = @p_SecurityGroupsId";

      /// <summary>
      /// the update DAO for roles
      /// </summary>
      private const string UpdateSql =
          @"
         UPDATE [Common].[SecurityGroups]
	         SET 
		         [SecurityRole] = @p_Name
		         ,[Description] = @p_Description
		         ,[Notes] = @p_Notes
	         OUTPUT INSERTED.RecordVersion
         WHERE [SecurityGroupsId] = @p_SecurityGroupsId";

      /// <summary>
      /// the insert DAO for roles
      /// </summary>
      private const string InsertSql =
          @"
         INSERT INTO [Common].[SecurityGroups]
	         ([SecurityGroupsId]
	         ,[SecurityRole]
	         ,[Description]
	         ,[Notes]
	         ,[CreateDate])
	         OUTPUT INSERTED.RecordVersion
         VALUES
	         (@p_SecurityGroupsId
	         ,@p_Name
	         ,@p_Description
	         ,@p_Notes
	         ,GETDATE())";

      /// <summary>
      /// the DAO which should be run to delete a role
      /// </summary>
      private const string DeleteSPSql = @"[LormeNix].[Del_SecurityGroups]";

      /// <summary>
      /// sql to determine if a role name is unique
      /// </summary>
      private const string RoleNameUniqueCheckSql =
          @"
         IF EXISTS (
            SELECT 1
            FROM [Common].[SecurityGroups]
            WHERE
               [SecurityRole] = @p_Name 
               AND [SecurityGroupsId] <> @p_SecurityGroupsId               
         )
         SET @p_IsUnique = 0
         ELSE
            SET @p_IsUnique = 1";

      /// <summary>
      /// sql to determine if a role is assigned to a user
      /// </summary>
      private const string RoleAssignedCheckSql =
          @"
         SELECT COUNT(*) as [Count]
         FROM [Common].[SecurityGroupUsers]
         WHERE [SecurityGroupsId] = @p_RoleId";

      /// <summary>
      /// Gets the name of the DAO which should be run to delete the role
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get
         {
            return DeleteSPSql;
         }
      }

      /// <summary>
      /// Get the All items text
      /// </summary>
      /// <param name="parentType">The type of the parent</param>
      /// <returns>the sql text</returns>
      public override string GetAllItemsStatement(Type parentType)
      {
         // This cuts SelectByIdSql just before its WHERE, giving a select of all roles; the first
         // "WHERE" must stay the filter clause, and the text before it must not contain that word.
         return SelectByIdSql.Substring(0, SelectByIdSql.IndexOf("WHERE") - 1);
      }

      /// <summary>
      /// Gets the single role entity text
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetEntityQueryStatement()
      {
         return SelectByIdSql;
      }

      /// <summary>
      /// Gets the role IDs query statement
      /// </summary>
      /// <param name="parentType">The type of the parent</param>
      /// <returns>the sql text</returns>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return SelectIdsSql;
      }

      /// <summary>
      /// Gets the name the id column name
      /// </summary>
      /// <returns>the column name</returns>
      protected override string GetIdColumnName()
      {
         return _idColumn;
      }

      /// <summary>
      /// Gets the update statement text
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetUpdateStatement()
      {
         // The UPDATE returns the new RecordVersion through OUTPUT, so the entity can refresh its
         // version after saving.
         return UpdateSql;
      }

      /// <summary>
      /// Gets the insert statement text
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetInsertStatement()
      {
         // CreateDate is set by the server with GETDATE(), not from the entity.
         return InsertSql;
      }

      /// <summary>
      /// Gets the single role parameters
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="id">the unique role id</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_SecurityGroupsId", DbType.Guid, id);
      }

      /// <summary>
      /// Gets the id query command paramters. The ids query command is used to get a list
      /// of ids of the role
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="parentType">The type of the parent</param>
      /// <param name="parentId">The unique id of the parent</param>
      protected override void FillIdsQueryCommandParams(
          ref Database db,
          ref DbCommand dbCommand,
          Type parentType,
          Guid parentId)
      {
      }

      /// <summary>
      /// Gets the insert statement parameters
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">the role entity</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Role entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_SecurityGroupsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_Notes", DbType.String, entity.Note);
      }

      /// <summary>
      /// Gets the update statement parameters
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">the role entity</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Role entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_SecurityGroupsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@p_Notes", DbType.String, entity.Note);
      }

      /// <summary>
      /// Get parameters to run the delete stored procedure
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="id">Unique id of the delete</param>
      /// <param name="timeStamp">Version of the record being deleted</param>
      protected override void FillDeleteStoredProcedureParameters(
         Database db,
         DbCommand dbCommand,
         Guid id,
         SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Acts as glue between database fields that exist in a data reader and an entity object
      /// </summary>
      /// <param name="dataReader">A datareader that can read off information that exist in the data source</param>
      /// <returns>a filled entity object</returns>
      protected override Role CreateEntity(TypedDataReader dataReader)
      {
         // Columns are read by name; they must match those in SelectByIdSql, which also feeds the
         // all-items query.
         Guid id = dataReader.GetGuid(_idColumn);
         string name = dataReader.GetString("SecurityRole");
         string description = dataReader.GetString("Description");
         string notes = dataReader.GetString("Notes");
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new Role(id, name, description, notes, timeStamp);
      }

      /// <summary>
      /// Determines if the role name is unique with the database
      /// </summary>
      /// <param name="id">the role id</param>
      /// <param name="name">the name to check</param>
      /// <returns>true if the name is unique, false otherwise</returns>
      public bool IsRoleNameUnique(Guid id, string name)
      {
         try
         {
            var db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(
                db,
                RoleDAC.RoleNameUniqueCheckSql))
            {
               // The role's own id is passed so that saving an existing role under its current
               // name still counts as unique.
               DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, name);
               DACHelper.AddCommandParameter(dbCommand, "@p_SecurityGroupsId", DbType.Guid, id);
               // @p_IsUnique is an output parameter; the SQL always sets it to 0 or 1, so the cast
               // below reads a value the SQL itself wrote.
               DACHelper.AddCommandParameter(dbCommand, "@p_IsUnique", DbType.Boolean).Direction = ParameterDirection.Output;

               // The output value is only available after the command has run, so execution must
               // come before reading it.
               base.ExecuteNonQuery(db, dbCommand);
               return (bool)db.GetParameterValue(dbCommand, "@p_IsUnique");
            }
         }
         catch (Exception exception)
         {
            ExceptionHelper.Instance.ProcessException(exception);

            throw;
         }
      }

      /// <summary>
      /// Determines if the role has been assigned to a user
      /// </summary>
      /// <param name="id">the role id</param>
      /// <returns>true if assigned, false otherwise</returns>
      public bool IsRoleAssigned(Guid id)
      {
         try
         {
            var db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(
                db,
                RoleDAC.RoleAssignedCheckSql))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_RoleId", DbType.Guid, id);
               // COUNT(*) always returns one row; a count of zero, or no row at all, gives false.
               using (TypedDataReader dtr = new TypedDataReader(base.ExecuteReader(db, dbCommand), false))
               {
                  return dtr.Read() && dtr.GetInt32(0) > 0;
               }
            }
         }
         catch (Exception exception)
         {
            // Errors are handed to the shared handler and then rethrown.
            ExceptionHelper.Instance.ProcessException(exception);

            throw;
         }
      }
   }
}
