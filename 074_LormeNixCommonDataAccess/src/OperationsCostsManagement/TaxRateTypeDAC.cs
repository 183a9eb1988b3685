/*
 * Persists TaxRateType entities in BusinessMgmt.TaxRateTypes. It supplies the inherited
 * RootEntityDAC with the SQL and parameters for loading by ID, listing by block, inserting,
 * updating and deleting through a stored procedure. CreateEntity converts each reader row,
 * including the TaxRateOptions enum, and the block query below reuses it. Inserts and updates
 * output the database-generated RecordVersion, and updates apply only while the stored version
 * still matches the entity's. The public checks report whether a type is referenced from
 * TaxRateGroupTypes and whether its name is unique within a block, while the internal queries list
 * a block's types and the IDs of same-named ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.DataAccess.OperationsCostsManagement
{
   /// <summary>
   /// Unlike RateTypeDAC, this class does not implement the batch-load interface, and its name
   /// checks do not filter by a selection list.
   /// </summary>
   public sealed class TaxRateTypeDAC : RootEntityDAC<TaxRateType>
   {
      #region Private Consts

      private const string _idColumnName = "TaxRateTypesID";

      private const string _selectSql =
         @"
         SELECT
            [TaxRateTypesID],
            [TypeName],
            [IsActive],
            [TaxingAuthority],
            [BlocksID],
            [TaxRateOptions],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateTypes]
         WHERE [TaxRateTypesID] = @p_TaxRateTypesID";

      /// <summary>
      /// Returns full rows for one block; it serves both as the inherited ID query and as the query
      /// for GetTaxRateTypesByConfigurationBlock.
      /// </summary>
      private const string _selectByConfigurationBlockSql =
         @"
         SELECT
            [TaxRateTypesID],
            [TypeName],
            [IsActive],
            [TaxingAuthority],
            [BlocksID],
            [TaxRateOptions],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateTypes]
         WHERE [BlocksID] = @p_BlockID";

      private const string _insertSql =
         @"
         INSERT [BusinessMgmt].[TaxRateTypes]
         (
            [TaxRateTypesID],
            [TypeName],
            [IsActive],
            [TaxingAuthority],
            [BlocksID],
            [TaxRateOptions]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TaxRateTypesID,
            @p_TypeName,
            @p_IsActive,
            @p_TaxingAuthority,
            @p_BlockID,
            @p_TaxRateOptions
         )";

      /// <summary>
      /// The RecordVersion test in the WHERE clause makes this an optimistic-concurrency update. If
      /// the row was changed after the entity was read, nothing is updated and no version is
      /// output.
      /// </summary>
      private const string _updateSql =
         @"
         UPDATE [BusinessMgmt].[TaxRateTypes] 
         SET
            [TypeName] = @p_TypeName,
            [IsActive] = @p_IsActive,
            [TaxingAuthority] = @p_TaxingAuthority,
            [BlocksID] = @p_BlockID,
            [TaxRateOptions] = @p_TaxRateOptions
         OUTPUT INSERTED.RecordVersion
         WHERE
            [TaxRateTypesID] = @p_TaxRateTypesID
            AND [RecordVersion] = @p_TimeStamp";

      private const string _deleteStoredProcedureSql =
         @"[LormeNix].[Del_TaxRateTypes]";

      /// <summary>
      /// Treats a tax rate type as in use as soon as one TaxRateGroupTypes row references it; the
      /// number of references is not computed.
      /// </summary>
      private const string _checkTaxRateTypeInUsedSql =
         @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[TaxRateGroupTypes]
            WHERE [TaxRateTypesID] = @p_TaxRateTypesID
         )
            SET @p_IsInUse = 1
         ELSE 
            SET @p_IsInUse = 0";

      private const string _checkTaxRateTypeNameUniqueSql =
          @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[TaxRateTypes]
            WHERE
               [TypeName] = @p_RateTypesName
               AND (@p_TaxRateTypesID IS NULL OR [TaxRateTypesID] != @p_TaxRateTypesID)
               AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)
         )
            SET @p_IsUnique = 0
         ELSE
            SET @p_IsUnique = 1";

      private const string _getDuplicateTaxRateTypeIdsSql =
      @"
         SELECT [TaxRateTypesID]
         FROM [BusinessMgmt].[TaxRateTypes]
         WHERE
            [TypeName] = @p_TaxRateTypesName
            AND (@p_TaxRateTypesID IS NULL OR [TaxRateTypesID] != @p_TaxRateTypesID)
            AND (@p_BlocksID IS NULL OR [BlocksID] = @p_BlocksID)";

      #endregion  Private Consts

      #region 'Abstract' Implementations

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

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         return _selectByConfigurationBlockSql;
      }

      /// <summary>
      /// Values are read by column name, so the order of the reads is free. GetEnum converts the
      /// TaxRateOptions column into the enum, and the constructor receives the block ID after the
      /// taxing authority.
      /// </summary>
      protected override TaxRateType CreateEntity(TypedDataReader dataReader)
      {
         Guid taxRateTypeBlockId = dataReader.GetGuid("BlocksID");
         Guid taxRateTypeId = dataReader.GetGuid(_idColumnName);
         string taxRateTypeName = dataReader.GetString("TypeName");
         bool taxRateTypeIsActive = dataReader.GetBoolean("IsActive");
         string taxRateTypeTaxingAuthority = dataReader.GetString("TaxingAuthority");
         System.Data.SqlTypes.SqlBinary taxRateTypeTimeStamp = dataReader.GetTimeStamp("RecordVersion");
         TaxRateOptions recordType = dataReader.GetEnum<TaxRateOptions> ("TaxRateOptions");
         return new TaxRateType(taxRateTypeId, taxRateTypeName, taxRateTypeIsActive, taxRateTypeTaxingAuthority, taxRateTypeBlockId, taxRateTypeTimeStamp, recordType);
      }

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, parentId);
      }

      /// <summary>
      /// TaxRateOptions is bound as DbType.Int16, the numeric form that CreateEntity converts back
      /// into the enum when reading.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateType entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxingAuthority", DbType.String, entity.TaxingAuthority);
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, entity.ConfigurationBlockId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateOptions", DbType.Int16, entity.TaxRateOptions);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateType entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_TypeName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxingAuthority", DbType.String, entity.TaxingAuthority);
         DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, entity.ConfigurationBlockId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateOptions", DbType.Int16, entity.TaxRateOptions);
      }

      /// <summary>
      /// Binds the ID and the caller's row version under the stored procedure's unprefixed
      /// parameter names.
      /// </summary>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand,System.Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@TaxRateTypesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      #endregion 'Abstract' Implementations

      #region Public Methods

      public bool IsTaxRateTypeInUsed(Guid taxRateTypeId)
      {
         bool taxRateTypeInUsed = false;
         try
         {
            Database db = base.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkTaxRateTypeInUsedSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, taxRateTypeId);
               DbParameter _returnParameter = DACHelper.AddCommandParameter(dbCommand, "@p_IsInUse", DbType.Boolean);
               _returnParameter.Direction = ParameterDirection.Output;

               ExecuteNonQuery(db, dbCommand);
               // The batch always sets the output to 0 or 1, so its string form is True or False
               // and parses with bool.Parse.
               taxRateTypeInUsed = bool.Parse(db.GetParameterValue(dbCommand, "@p_IsInUse").ToString());
            }
         }
         catch (Exception ex)
         {
            // The exception is sent to ExceptionHelper and rethrown with its original stack, so
            // the false default is never returned on failure.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return taxRateTypeInUsed;
      }

      /// <summary>
      /// Returns true when no other tax rate type in the entity's block has the same name. The
      /// entity's own ID is excluded, so an unchanged name stays unique.
      /// </summary>
      public bool IsRateTypeNameUnique(TaxRateType taxRateType)
      {
        try
        {
            Database db = base.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _checkTaxRateTypeNameUniqueSql, false, 1))
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, taxRateType.Id);
                DACHelper.AddCommandParameter(dbCommand, "@p_RateTypesName", DbType.String, taxRateType.Name);
                DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, taxRateType.ConfigurationBlockId);
                DbParameter _returnParameter = DACHelper.AddCommandParameter(dbCommand, "@p_IsUnique", DbType.Boolean);
                _returnParameter.Direction = ParameterDirection.Output;

                ExecuteNonQuery(db, dbCommand);
                return bool.Parse(db.GetParameterValue(dbCommand, "@p_IsUnique").ToString());
            }
        }
        catch (Exception ex)
        {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
        }
    }
      
    /// <summary>
    /// Loads every tax rate type in the block whatever its IsActive value; a block with no rows
    /// gives an empty list.
    /// </summary>
    internal List<TaxRateType> GetTaxRateTypesByConfigurationBlock(Guid blockId)
      {
         List<TaxRateType> taxRateTypesImplementationVersions = new List<TaxRateType>();
         try
         {
            Database db = base.CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, _selectByConfigurationBlockSql, false, 1))
            {
               DACHelper.AddCommandParameter(dbCommand, "@p_BlockID", DbType.Guid, blockId);
               using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  TaxRateType taxRateType = null;
                  while (dataReader.Read())
                  {
                     taxRateType = CreateEntity(dataReader);
                     taxRateTypesImplementationVersions.Add(taxRateType);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return taxRateTypesImplementationVersions;
      }

      /// <summary>
      /// Returns the IDs of other tax rate types with this name in blockId, which comes from the
      /// argument and not the entity's own block. A null taxRateType returns an empty list without
      /// querying.
      /// </summary>
      internal List<Guid> GetDuplicateTaxRateTypeNameId(TaxRateType taxRateType, Guid blockId)
      {
         List<Guid> duplicateNamesId = new List<Guid>();
         try
         {
            if (taxRateType != null)
            {
               Database db = base.CreateDatabase();
               using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getDuplicateTaxRateTypeIdsSql, false, 1))
               {
                  DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, taxRateType.Id);
                  DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesName", DbType.String, taxRateType.Name);
                  DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, blockId);
                  using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                  {
                     while (dataReader.Read())
                     {
                        // Only the ID column is selected, so no entity is built here.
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
   }
}
