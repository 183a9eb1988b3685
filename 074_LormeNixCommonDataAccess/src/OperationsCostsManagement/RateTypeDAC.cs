/*
 * Maps rows of the BusinessMgmt.RateTypes table to RateType entities and back. The overridden
 * members hand the inherited RootEntityDAC the SQL text and parameter values for loading one row
 * by ID, listing IDs under a block, inserting, updating and deleting through a stored procedure.
 * CreateEntity turns each reader row into an entity, both for those inherited paths and for the
 * queries declared here. Inserts and updates output the database-generated RecordVersion, and
 * updates and deletes pass the entity's last-read version along with its ID. The remaining methods
 * check name uniqueness and duplicates within a block and selection list, and each sends failures
 * to ExceptionHelper before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.OperationsCostsManagement
{
   /// <summary>
   /// Sealed data-access class for RateType that also implements ICreateBatchLoadEntityDAC, so code
   /// working against that interface can build entities from a reader it already holds.
   /// </summary>
   public sealed class RateTypeDAC : RootEntityDAC<RateType>, ICreateBatchLoadEntityDAC
   {
      #region Private Consts

      private const string _idColumnName = "RateTypesID";

      /// <summary>
      /// The selected column names must match the names CreateEntity reads; the WHERE clause binds
      /// the ID added by FillEntityQueryCommandParams.
      /// </summary>
      private const string _selectSql =
         @"
         SELECT
            [RateTypesID],
            [TypeName],
            [IsActive],
            [SystemSelectionListsID],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[RateTypes]
         WHERE [RateTypesID] = @p_RateTypesID";

      private const string _getIdsSql =
         @"
         SELECT [RateTypesID]
         FROM [BusinessMgmt].[RateTypes]
         WHERE [BlocksID] = @p_BlockID";

      private const string _selectRateTypesByBlocksIdSql =
         @"
         SELECT
            [RateTypesID],
            [TypeName],
            [IsActive],
            [SystemSelectionListsID],
            [BlocksID],
            [RecordVersion]
         FROM [BusinessMgmt].[RateTypes]
         WHERE [BlocksID] = @p_BlockID AND [SystemSelectionListsID] = @p_SystemSelectionListsID";

      private const string _getDuplicateRateTypeIdsSql =
         @"
         SELECT [RateTypesID]
         FROM [BusinessMgmt].[RateTypes]
         WHERE
            [TypeName] = @p_RateTypesName
            AND (@p_RateTypesID IS NULL OR [RateTypesID] != @p_RateTypesID)
            AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
            AND [SystemSelectionListsID] = @p_SystemSelectionListsId";

      /// <summary>
      /// Optimistic concurrency: the row changes only when its RecordVersion still equals the
      /// version the entity was read with. If another writer changed it first, no row matches and
      /// OUTPUT returns no new version.
      /// </summary>
      private const string _updateSql =
         @"
         UPDATE [BusinessMgmt].[RateTypes]
         SET
            [TypeName] = @p_TypeName,
            [IsActive] = @p_IsActive,
            [SystemSelectionListsID] = @p_TypeID,
            [BlocksID] = @p_BlockID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [RateTypesID] = @p_RateTypesID
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// RecordVersion is not supplied; the database generates it and OUTPUT returns it, so the
      /// newly inserted entity can carry its first version.
      /// </summary>
      private const string _insertSql =
         @"
         INSERT [BusinessMgmt].[RateTypes]
         (
            [RateTypesID],
            [TypeName],
            [IsActive],
            [SystemSelectionListsID],
            [BlocksID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_RateTypesID,
            @p_TypeName,
            @p_IsActive,
            @p_TypeID,
            @p_BlockID
         )";

      private const string _deleteStoredProcedureSql =
         @"[LormeNix].[Del_RateTypes]";

      private const string _checkRateTypeNameUniqueSql =
         @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[RateTypes]
            WHERE
               [TypeName] = @p_RateTypesName
               AND (@p_RateTypesID IS NULL OR [RateTypesID] != @p_RateTypesID)
               AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
               AND [SystemSelectionListsID] = @p_SystemSelectionListsId
         )
            SET @p_IsUnique = 0
         ELSE
            SET @p_IsUnique = 1";

      #endregion Private Consts

      #region 'Abstract' Member Implementations
      protected override string DeleteStoredProcedureName { get { return _deleteStoredProcedureSql; } }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override string GetEntityQueryStatement()
      {
         return _selectSql;
      }

      /// <summary>
      /// parentType is not consulted, so every parent ID is treated as a block ID for _getIdsSql.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return _getIdsSql;
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      /// <summary>
      /// Reads the current row by column name, so the reader must already be positioned on a row
      /// that has all six selected columns.
      /// </summary>
      protected override RateType CreateEntity(TypedDataReader dataReader)
      {
         RateType entity = new RateType(
             dataReader.GetGuid(_idColumnName),
             dataReader.GetString("TypeName"),
             dataReader.GetBoolean("IsActive"),
             dataReader.GetGuid("SystemSelectionListsID"),
             dataReader.GetGuid("BlocksID"),
             dataReader.GetTimeStamp("RecordVersion"));

         return entity;
      }

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, parentId);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, RateType entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeID", DbType.Guid, entity.TypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, entity.ConfigurationBlockId);
      }

      /// <summary>
      /// Carries the same values as the insert plus the entity's TimeStamp, which the WHERE clause
      /// compares with RecordVersion.
      /// </summary>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, RateType entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeID", DbType.Guid, entity.TypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, entity.ConfigurationBlockId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// Unlike the inline SQL, the stored-procedure parameter names have no p_ prefix; the
      /// caller's row version is passed alongside the ID.
      /// </summary>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, System.Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@RateTypesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Returns true when no other rate type in the same block and selection list already uses
      /// this name. The entity's own ID is excluded, so keeping its current name still counts as
      /// unique.
      /// </summary>
      public bool IsRateTypeNameUnique(RateType rateType)
      {
         try
         {
            Database db = base.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkRateTypeNameUniqueSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, rateType.Id);
               DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesName", DbType.String, rateType.Name);
               DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, rateType.ConfigurationBlockId);
               DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, rateType.TypeId);
               // The batch always sets @p_IsUnique to 0 or 1, so after execution the output
               // value's string form is True or False, which bool.Parse accepts.
               DbParameter _returnParameter = DACHelper.AddCommandParameter(dbCommand, "@p_IsUnique", DbType.Boolean);
               _returnParameter.Direction = ParameterDirection.Output;

               ExecuteNonQuery(db, dbCommand);
               return bool.Parse(db.GetParameterValue(dbCommand, "@p_IsUnique").ToString());
            }
         }
         catch (Exception ex)
         {
            // Failures go to ExceptionHelper and are then rethrown with throw;, so the caller
            // still sees the original exception and stack.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Lists every rate type in one block whose SystemSelectionListsID equals rateTypeType. With
      /// no matches the list comes back empty, not null.
      /// </summary>
      internal List<RateType> GetRateTypesByConfigurationBlock(Guid blockId, Guid rateTypeType)
      {
         List<RateType> rateTypesImplementationVersions = new List<RateType>();
         try
         {
            Database db = base.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectRateTypesByBlocksIdSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, blockId);
               DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsID", DbType.Guid, rateTypeType);
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  RateType rateType = null;
                  while (dataReader.Read())
                  {
                     rateType = CreateEntity(dataReader);
                     rateTypesImplementationVersions.Add(rateType);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return rateTypesImplementationVersions;
      }

      /// <summary>
      /// Returns the IDs of other rate types that share this entity's name and selection list. The
      /// block comes from the blockId argument rather than the entity, so the search scope can
      /// differ from the entity's own block. A null rateType yields an empty list without touching
      /// the database.
      /// </summary>
      internal List<Guid> GetDuplicateRateTypeNameId(RateType rateType, Guid blockId)
      {
         List<Guid> duplicateNamesId = new List<Guid>();
         try
         {
            if (rateType != null)
            {
               Database db = base.CreateDatabase();
               using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getDuplicateRateTypeIdsSql, false, 1))
               {
                  DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesID", DbType.Guid, rateType.Id);
                  DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesName", DbType.String, rateType.Name);
                  DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);
                  DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsId", DbType.Guid, rateType.TypeId);
                  using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                  {
                     while (dataReader.Read())
                     {
                        duplicateNamesId.Add(dataReader.GetGuid(_idColumnName));
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return duplicateNamesId;
      }

      #endregion

      #region ICreateBatchLoadEntityDAC Members

      /// <summary>
      /// Exposes CreateEntity through the batch interface, returning the RateType typed as
      /// BaseEntity.
      /// </summary>
      public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
      {
         return CreateEntity(dataReader);
      }
      #endregion
   }
}
