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
   /// Permission data access object for handling operations against the GroupPermissionPrivilege entities
   /// </summary>
   public sealed class GroupPermissionPrivilegeDAC : ChildEntitySPDAC<GroupPermissionPrivilege>
   {
      /// <summary>
      /// The sql which selects permissions by application group id
      /// </summary>
      private const string SelectByParentSql = "[LormeNix].[Get_SecurityPermissionApplicationGroupsByApplicationGroupsId]";

      /// <summary>
      /// The sql which selects permissions by user id
      /// </summary>
      private const string SelectByUserIdSql = "[LormeNix].[Get_SecurityPermissionApplicationGroupsByUsersId]";

      /// <summary>
      /// The sql which selects permissions by permission id
      /// </summary>
      private const string SelectByPermissionSql = "[LormeNix].[Get_SecurityPermissionApplicationGroupsByPermissionsId]";

      /// <summary>
      /// The insert Dao
      /// </summary>
      private const string InsertSql = "[LormeNix].[Insert_SecurityPermissionApplicationGroups]";

      /// <summary>
      /// The update dao
      /// </summary>
      private const string UpdateSql = "[LormeNix].[Update_SecurityPermissionApplicationGroups]";

      /// <summary>
      /// The dao to delete
      /// </summary>
      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_SecurityPermissionApplicationGroups]";

      /// <summary>
      /// Gets the DAO that should be run to delete the component
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get
         {
            return DeleteStoredProcedureSql;
         }
      }

      /// <summary>
      /// Get the Sql needed to select permission privileges for a group (multiple permissions)
      /// </summary>
      /// <param name="parentType">The type of the entity parent</param>
      /// <returns>the sql text</returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // The parent type selects which procedure runs; the parameter added in
         // FillQueryCommandParams must follow the same three-way choice.
         string entityQuery;

         // Permission and User parents each have their own procedure; any other parent type is
         // treated as an application group.
         if (typeof(PermissionEntity).Equals(parentType))
         {
            entityQuery = SelectByPermissionSql;
         }
         else if (typeof(User).Equals(parentType))
         {
            entityQuery = SelectByUserIdSql;
         }
         else
         {
            // The default branch covers the application group parent as well as any unexpected
            // type.
            entityQuery = SelectByParentSql;
         }

         return entityQuery;
      }

      /// <summary>
      /// Get the Sql needed to update off information for a group-permission relationship
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetUpdateStatement()
      {
         return UpdateSql;
      }

      /// <summary>
      /// Get the Sql needed to insert off information for a group-permission relationship
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetInsertStatement()
      {
         return InsertSql;
      }

      /// <summary>
      /// Fill the parameters needed to delete the child entity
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
         // Delete passes the row version so the procedure can compare it with the stored one.
         DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionApplicationGroupsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Fills in the command params for the multi option query which will retrieve permissions privileges
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="parentType">The type of the entity parent</param>
      /// <param name="parentId">The unique group id of the parent</param>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // This branch order must match GetEntitiesQueryStatement so the parameter name fits the
         // chosen procedure.
         if (typeof(PermissionEntity).Equals(parentType))
         {
            DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, parentId);
         }
         else if (typeof(User).Equals(parentType))
         {
            DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, parentId);
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupsId", DbType.Guid, parentId);
         }
      }

      /// <summary>
      /// Fills teh command params to perform an update against a group-permission privilege
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">The join between a group and a permission along with any other
      /// information regards the relationship.</param>
      protected override void FillUpdateCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         GroupPermissionPrivilege entity)
      {
         // Update sends the common fields plus the current RecordVersion; group, permission and
         // dynamic owner are set only on insert.
         GroupPermissionPrivilegeDAC.FillCommonParams(dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// Fills the command parametes which handle the insert and update of a group-permission privilege
      /// </summary>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">The join between a group and a permission along with any other
      /// information regards the relationship.</param>
      private static void FillCommonParams(DbCommand dbCommand, GroupPermissionPrivilege entity)
      {
         // Privilege is sent as Int16, so the Privilege enum values must fit that range.
         DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionApplicationGroupsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@PrivilegeRole", DbType.Int16, entity.Privilege);
         // FacilitiesId may be null, matching the nullable read in CreateEntity.
         DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilitiesId);
      }

      /// <summary>
      /// Fills the command with parameters to perform an insert against a group-permission privilege
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="entity">The join between a group and a permission along with any other
      /// information regards the relationship.</param>
      /// <param name="parentType">The type of the entity parent</param>
      /// <param name="parentId">The group unique id of the parent</param>
      protected override void FillInsertCommandParams(
         ref Database db,
         ref DbCommand dbCommand,
         GroupPermissionPrivilege entity,
         Type parentType,
         Guid parentId)
      {
         GroupPermissionPrivilegeDAC.FillCommonParams(dbCommand, entity);
         // The group id comes from the parent id passed in, not from the entity, so insert must be
         // called with the group as parent.
         DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupsId", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsId", DbType.Guid, entity.PermissionEntityId);
         // DynamicOwnerId may be null, matching the nullable read in CreateEntity.
         DACHelper.AddCommandParameter(dbCommand, "@DynamicOwnerId", DbType.Guid, entity.DynamicEntityId);
      }

      /// <summary>
      /// Acts as glue between database fields that exist in a data reader and an entity object
      /// </summary>
      /// <param name="dataReader">A datareader that can read off information that exist in the data source</param>
      /// <returns>a filled entity object</returns>
      protected override GroupPermissionPrivilege CreateEntity(TypedDataReader dataReader)
      {
         // FacilitiesId and DynamicOwnerId are read as nullable; the other Guids must be present
         // in every row the procedures return.
         return new GroupPermissionPrivilege(
            dataReader.GetGuid("SecurityPermissionApplicationGroupsId"),
            dataReader.GetEnum<Privilege>("PrivilegeRole"),
            dataReader.GetGuid("SecurityPermissionsId"),
            dataReader.GetNullableGuid("FacilitiesId"),
            dataReader.GetGuid("ApplicationGroupsId"),
            dataReader.GetTimeStamp("RecordVersion"),
            dataReader.GetNullableGuid("DynamicOwnerId"));
      }
   }
}
