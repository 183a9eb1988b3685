namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
   using Microsoft.Practices.EnterpriseLibrary.Data;
   using LormeNix.Foundation.Core.Exceptions;
   using LormeNix.Foundation.ResourceManagement;
   using LormeNix.Infrastructure.DAC;
   using LormeNix.Infrastructure.Entity;
   using System;
   using System.Data;
   using System.Data.Common;

   /// <summary>
   /// A data access object for the permission. Does not support any CUD operations
   /// </summary>
   public sealed class PermissionDAC : RootEntityDAC<PermissionEntity>
   {
      /// <summary>
      /// name of the column which is the PK for the permission
      /// </summary>
      private const string IdColumn = "SecurityPermissionsID";

      /// <summary>
      /// SQL which determines if a record exists for a permissionid
      /// </summary>
      private const string DoesPermissionIDExistSql =
          @"
         SELECT 1 
         FROM [Common].[SecurityPermissions]
         WHERE [SecurityPermissionsID]= @p_SecurityPermissionsID";

      /// <summary>
      /// select statement for getting a single permission
      /// </summary>
      private const string SelectSQL = "EXEC [LormeNix].[Get_SecurityPermissionsById] @SecurityPermissionsID";

      /// <summary>
      /// select statement for getting all permissions
      /// </summary>
      private const string SelectAllSQL = "EXEC [LormeNix].[Get_SecurityPermissions]";

      /// <summary>
      /// select statement for getting the list of ids
      /// </summary>
      private const string SelectIdsSQL = @"
            SELECT [SecurityPermissionsID]
            FROM [Common].[SecurityPermissions]";

      /// <summary>
      /// Statement to perform an insert against a permission
      /// </summary>
      private const string InsertPermissionSql = @"[LormeNix].[Insert_SecurityPermissions]";

      /// <summary>
      /// Gets the SQL needed to select a single permission
      /// </summary>
      /// <returns>the sql text</returns>
      protected override string GetEntityQueryStatement()
      {
         // The EXEC text references @SecurityPermissionsID, which FillEntityQueryCommandParams
         // must add under the same name.
         return SelectSQL;
      }

      /// <summary>
      /// Gets the SQL needed to select a single permission
      /// </summary>
      /// <param name="parentType">The type of the parent</param>
      /// <returns>the sql text</returns>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         // The parent type is ignored; every permission id is returned.
         return SelectIdsSQL;
      }

      /// <summary>
      /// Gets the name of the column which is the PK
      /// </summary>
      /// <returns>the column name</returns>
      protected override string GetIdColumnName()
      {
         return IdColumn;
      }

      /// <summary>
      /// This dao is only created internally
      /// </summary>
      /// <returns>Raises an exception</returns>
      protected override string GetUpdateStatement()
      {
         // Permissions are added only through RegisterPermission, so the generic update path
         // throws NotSupportedException.
         throw new NotSupportedException();
      }

      /// <summary>
      /// This dao is only created internally
      /// </summary>
      /// <returns>Raises an exception</returns>
      protected override string GetInsertStatement()
      {
         // The generic insert path also throws NotSupportedException; RegisterPermission issues
         // its own procedure call instead.
         throw new NotSupportedException();
      }

      /// <summary>
      /// Get the entity query comand parameters
      /// </summary>
      /// <param name="db">Any way to communicate to the data source</param>
      /// <param name="dbCommand">The command in which the parameters are to be filled</param>
      /// <param name="id">unique permission id</param>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@SecurityPermissionsID", DbType.Guid, id);
      }

      /// <summary>
      /// Get the Ids query comand parameters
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
      /// This dao is only created internally
      /// </summary>
      /// <returns>Raises an exception</returns>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PermissionEntity entity)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// This dao is only created internally
      /// </summary>
      /// <returns>Raises an exception</returns>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PermissionEntity entity)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Get the All items comand text
      /// </summary>
      /// <param name="parentType">The type of the parent</param>
      /// <returns>the sql text</returns>
      public override string GetAllItemsStatement(Type parentType)
      {
         return SelectAllSQL;
      }

      /// <summary>
      /// Acts as glue between database fields that exist in a data reader and an entity object
      /// </summary>
      /// <param name="dataReader">A datareader that can read off information that exist in the data source</param>
      /// <returns>The filled entity</returns>
      protected override PermissionEntity CreateEntity(TypedDataReader dataReader)
      {
         // The entity is built from id, version and DynamicObjectName only; resource keys are not
         // read back.
         return new PermissionEntity(dataReader.GetGuid(IdColumn), dataReader.GetTimeStamp("RecordVersion"), dataReader.GetString("DynamicObjectName"));
      }

      /// <summary>
      /// permission entity to be identified and added
      /// if it does not already exist in the database
      /// </summary>
      /// <param name="permissionEntity">available permission entity</param>
      internal void RegisterPermission(
         PermissionEntity permissionEntity)
      {
         try
         {
            // Registration is check-then-insert in two commands, so it adds a row only when the id
            // is not already present.
            var db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(
                db,
                PermissionDAC.DoesPermissionIDExistSql))
            {
               DACHelper.AddCommandParameter(
                   dbCommand,
                   "@p_SecurityPermissionsID",
                   DbType.Guid,
                   permissionEntity.Id);

               // The existence query selects 1 when the row is found; a null scalar means no row,
               // and only then is the insert run.
               if (base.ExecuteScalar(db, dbCommand) == null)
               {
                  // Add permission to database
                  using (DbCommand dbCommand2 = DACHelper.CreateCommand(
                      db,
                      PermissionDAC.InsertPermissionSql,
                      true)) // use run always due to permissions setup
                  {
                     DACHelper.AddCommandParameter(
                         dbCommand2,
                         "@SecurityPermissionsID",
                         DbType.Guid,
                         permissionEntity.Id);

                     // Names are resolved from resources at registration time, so the stored text
                     // reflects the resource values current at that moment.
                     DACHelper.AddCommandParameter(
                         dbCommand2,
                         "@PermissionName",
                         DbType.String,
                         GlobalResources.GetString(permissionEntity.PermissionResourceKey));

                     DACHelper.AddCommandParameter(
                         dbCommand2,
                         "@FunctionalAreaDescription",
                         DbType.String,
                         GlobalResources.GetString(permissionEntity.FunctionalAreaResourceKey));

                     DACHelper.AddCommandParameter(
                         dbCommand2,
                         "@DynamicObjectName",
                         DbType.String,
                         permissionEntity.EntityTypeName);

                     base.ExecuteNonQuery(db, dbCommand2);
                  }
               }
            }
         }
         catch (Exception exception)
         {
            // Failures go to the shared handler and are rethrown unchanged.
            ExceptionHelper.Instance.ProcessException(exception);

            throw;
         }
      }
   }
}
