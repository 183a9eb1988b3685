#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;

#endregion

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
   /// <summary>
   /// Data access for the permissions granted to security groups. Rows are loaded as children of a
   /// group, a permission or a user, depending on the parent type the caller passes.
   /// </summary>
   public sealed class RolePermissionDAC : ChildEntitySPDAC<RolePermissionPrivilege>
   {
      #region Constants

      /// <summary>
      /// This is the default query. It is used for any parent type other than PermissionEntity or
      /// User, so an unrecognised parent is treated as a security group.
      /// </summary>
      private const string _selectSql = "[LormeNix].[Get_SecurityGroupPermissionsByGroupsId]";
      private const string _selectByPermissionSql = "[LormeNix].[Get_SecurityGroupPermissionsByPermissionsId]";
      private const string _selectByUserIdSql = "[LormeNix].[Get_SecurityGroupPermissionsByUsersId]";

      //Role Permission Privilege stored procedure names
      private const string _updateSql = "[LormeNix].[Update_SecurityGroupPermissions]";
      private const string _insertSql = "[LormeNix].[Insert_SecurityGroupPermissions]";
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_SecurityGroupPermissions]";

      /// <summary>
      /// This procedure removes one permission from every group at once. It is used only by
      /// DeletePermissionForAllRoles and is not part of the base delete path.
      /// </summary>
      private const string _deletePermissionForAllRolesSql = "[LormeNix].[Del_SecurityPermissionsAllRoles]";

      #endregion

      #region Properties

      /// <summary>
      /// Gets the query SQL string that is used to query for the child entities for role permission privileges.
      /// </summary>
      protected override string ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      /// <summary>
      /// Gets the name of the delete stored procedure name used to delete this entity.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Gets the SQL statement used for retrieving entities based on the parent type.
      /// </summary>
      /// <param name="parentType">The type of the parent entity.</param>
      /// <returns>
      ///   A SQL statement used for retrieving from the database based on the given parent type.
      /// </returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         string queryStatement;
			
         // This branch must stay in step with FillQueryCommandParams. Each procedure chosen here
         // expects the parameter name picked there for the same parent type, so adding a parent
         // type means changing both methods.
         if (parentType == typeof(PermissionEntity))
            queryStatement = _selectByPermissionSql;
			else if (parentType == typeof (User))
            queryStatement = _selectByUserIdSql;
         else
            queryStatement = _selectSql;
         return queryStatement;
      }

      /// <summary>
      /// Gets the statement that gets executed against the database when a role permission privilege is updated.
      /// </summary>
      /// <returns>
      /// The SQL statement that gets executed against the database when a role permission privilege is updated.
      /// </returns>
      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      /// <summary>
      /// Gets the statement that gets executed against the database when a role permission privilege is inserted.
      /// </summary>
      /// <returns>
      /// The SQL statement that gets executed against the database when a role permission privilege is inserted.
      /// </returns>
      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// Called to fill the query command statements given the specified database and database command objects.
      /// </summary>
      /// <param name="db">The database object that will be getting queried.</param>
      /// <param name="dbCommand">Command object that will be appended with command parameters so that they can be executed against a database.</param>
      /// <param name="parentType">The type of the parent entity.</param>
      /// <param name="parentId">The id of the parent entity.</param>
      protected override void FillQueryCommandParams( ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId )
      {
         string parameterName;

         // A null parent type adds no parameter, so the default group procedure runs without a
         // group id. That procedure must accept the call without one.
         if (parentType == null)
            parameterName = null;
			else if (parentType == typeof (PermissionEntity))
            parameterName = "@SecurityPermissionsId";
			else if (parentType == typeof (User))
            parameterName = "@UsersId";
         else
            parameterName = "@SecurityGroupsId";
         // The parent id is bound as a Guid whatever the parent type. A Guid.Empty id is passed
         // through unchanged and is not treated as absent.
         if (parameterName != null)
            DACHelper.AddCommandParameter(dbCommand, parameterName, DbType.Guid, parentId);
      }

      /// <summary>
      /// Called to fill the update command statements given the specified database and database command objects.
      /// </summary>
      /// <param name="db">The database object that will be getting updated.</param>
      /// <param name="dbCommand">Command object that will be appended with command parameters so that they can be executed against a database.</param>
      /// <param name="entity">The entity to fill command update parameters.</param>
      protected override void FillUpdateCommandParams( ref Database db, ref DbCommand dbCommand, RolePermissionPrivilege entity )
      {
         // The common parameters go first, and the version value is then added on top. Insert
         // never sends a version, because a new row has none yet.
         FillCommonParams(dbCommand, entity);

         // This passes back the RecordVersion value that CreateEntity read. It lets the update
         // procedure work against the row version that was loaded.
         DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// Called to fill the insert command statements given the specified database and database command objects.
      /// </summary>
      /// <param name="db">The database object that will be getting inserted into.</param>
      /// <param name="dbCommand">Command object that will be appended with command parameters so that they can be executed against a database.</param>
      /// <param name="entity">The entity to fill command insert parameters.</param>
      /// <param name="parentType">The type of the parent entity.</param>
      /// <param name="parentId">The id of the parent entity.</param>
      protected override void FillInsertCommandParams( ref Database db, ref DbCommand dbCommand, RolePermissionPrivilege entity, Type parentType, Guid parentId )
      {
         // On insert, the parent id is always bound as @SecurityGroupsId, even though queries also
         // accept permission or user parents. This means inserts only make sense with a group as
         // the parent.
         FillCommonParams(dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupsId", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, entity.PermissionEntityId);
         // @DynamicOwnerId may be null. CreateEntity reads the matching column back as a nullable
         // Guid.
         DACHelper.AddCommandParameter(dbCommand, "@DynamicOwnerId", DbType.Guid, entity.DynamicEntityId);
      }

      /// <summary>
      /// These parameters are shared by insert and update. The privilege enum is sent as Int16, so
      /// its underlying values must fit in a 16-bit range.
      /// </summary>
      private static void FillCommonParams(DbCommand dbCommand, RolePermissionPrivilege entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@PrivilegeRole", DbType.Int16, entity.Privilege);
         DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupPermissionsId", DbType.Guid, entity.Id);
      }

      /// <summary>
      /// Fills the delete stored procedure parameters.
      /// </summary>
      /// <param name="db">The database object that will be getting deleted.</param>
      /// <param name="dbCommand">Command object that will be appended with command parameters so that they can be executed against a database.</param>
      /// <param name="id">The id of the entity to delete.</param>
      /// <param name="timeStamp">The version time stamp of the entity to delete.</param>
      protected override void FillDeleteStoredProcedureParameters( Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp )
      {
         DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupPermissionsId", DbType.Guid, id);
         // The delete procedure takes the row version under the name @PrimaryKeyTimeStamp, while
         // the update procedure takes it as @RecordVersion.
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Creates a typed entity from the given <paramref name="dataReader"/>.
      /// </summary>
      /// <param name="dataReader">The data reader that contains the columns for creating a concrete typed object.</param>
      /// <returns>A concrete typed entity based on the <paramref name="dataReader"/>.</returns>
      [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "dbCommand",
          Justification = "Function creates a  parameter, parameter is not something that a user will see."),
      SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "dataReader",
          Justification = "Function creates a  parameter, parameter is not something that a user will see.")]
      protected override RolePermissionPrivilege CreateEntity( TypedDataReader dataReader )
      {
         // The column names must match what all three select procedures return. The same mapping
         // is used for the group, permission and user queries.
         Guid id = dataReader.GetGuid("SecurityGroupPermissionsId");
         Privilege privilege = dataReader.GetEnum<Privilege>("PrivilegeRole");
         Guid permissionEntityId = dataReader.GetGuid("SecurityPermissionsId");
         Guid roleEntityId = dataReader.GetGuid("SecurityGroupsId");
         // DynamicOwnerId is the only optional column here. Every other Guid column is read as
         // non-null.
         Guid? dynamicEntityId = dataReader.GetNullableGuid("DynamicOwnerId");
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new RolePermissionPrivilege(id, privilege, permissionEntityId, roleEntityId, timeStamp, dynamicEntityId);
      }

      #endregion

      /// <summary>
      /// This deletes one permission, scoped by its dynamic owner, from every group. The
      /// procedure's return code is mapped to broken rules, so a non-zero code produces
      /// DatabaseFailedDelete instead of an exception. Database errors are still processed and then
      /// rethrown.
      /// </summary>
      public List<BrokenRule> DeletePermissionForAllRoles(UserPermissionPrivilege entity)
      {
         try
         {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            Database db = CreateDatabase();

            using ( DbCommand dbCommand = DACHelper.CreateCommand(db, _deletePermissionForAllRolesSql, true) )
            {
               DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid,
                   entity.PermissionEntity.Id);
               DACHelper.AddCommandParameter(dbCommand, "@DynamicOwnerId", DbType.Guid, entity.DynamicEntityId);
               // The return value is read only after ExecuteNonQuery completes. The parameter has
               // no value before the procedure has run.
               DACHelper.AddCommandParameter(dbCommand,
                   "@ReturnValue",
                   DbType.Int16).Direction = ParameterDirection.ReturnValue;
               ExecuteNonQuery(db, dbCommand);

               // The procedure signals success with 0. Any other value is reported as a single
               // broken rule.
               int result = (int)db.GetParameterValue(dbCommand, "@ReturnValue");
               if ( result != 0 )
                  brokenRules.Add(new BrokenRule(BrokenRuleKeys.DatabaseFailedDelete));
            }
            return brokenRules;
         }
         catch ( Exception exception )
         {
            ExceptionHelper.Instance.ProcessException(exception);
            // The rethrow keeps the original stack trace after ExceptionHelper has handled the
            // exception.
            throw;
         }
      }
   }
}
