/*
 * Persists markup and margin settings; each row ties a configuration block to a material
 * margin/markup category and the setting chosen for it. RootEntityDAC drives loads, inserts,
 * updates and deletes through the SQL and parameter overrides. Deletes go through a stored
 * procedure and updates are checked against RecordVersion. Rows for a block come back sorted by
 * category. GetMarginMarkupSettingsByConfigurationBlock reuses the by-block query and CreateEntity
 * to read a whole block's settings in one pass, outside the base class flow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
   /// <summary>
   /// Data access class for <see cref="MarginMarkupSettings"/>.
   /// </summary>
   public sealed class MarginMarkupSettingsDAC : RootEntityDAC<MarginMarkupSettings>
   {
       #region Fields

      /// <summary>
      /// Serves both as the key column name for the base class and as the column CreateEntity reads
      /// the id from.
      /// </summary>
      private const string _idColumnName = "MarkupMarginSettingsID";

      #region sql

      #region select

      /// <summary>
      /// Selects full rows of one block in ascending category order; used both by the base id
      /// lookup and by the block load method.
      /// </summary>
      private const string _selectByParentSql = @"
         SELECT
            [MarkupMarginSettingsID],
            [BlocksID],
            [MaterialMarginMarkupCategory],
            [MarkupMarginSetting],
            [RecordVersion]
         FROM [BusinessMgmt].[MarkupMarginSettings]
         WHERE [BlocksID] = @p_BlocksID
         ORDER BY [MaterialMarginMarkupCategory] ASC";

      /// <summary>
      /// Loads one setting by its id for GetEntityQueryStatement.
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [MarkupMarginSettingsID],
            [BlocksID],
            [MaterialMarginMarkupCategory],
            [MarkupMarginSetting],
            [RecordVersion]
         FROM [BusinessMgmt].[MarkupMarginSettings]
         WHERE [MarkupMarginSettingsID] = @p_MarkupMarginSettingsID
         ORDER BY [MaterialMarginMarkupCategory] ASC";

      #endregion select

      /// <summary>
      /// CreatedDate and LastUpdated are stamped by the server with getdate(), so the entity
      /// supplies neither. OUTPUT returns the new RecordVersion.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[MarkupMarginSettings]
         (
            [BlocksID],
            [MarkupMarginSettingsID],
            [MaterialMarginMarkupCategory],
            [MarkupMarginSetting],
            [CreatedDate],
            [LastUpdated]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_BlocksID,
            @p_MarkupMarginSettingsID,
            @p_MaterialMarginMarkupCategory,
            @p_MarkupMarginSetting,
            getdate(),
            getdate()
         )";

      private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_MarkupMarginSettings]";

      /// <summary>
      /// Only the setting value and LastUpdated change, so block and category cannot be changed
      /// through this statement. The WHERE clause also matches the version read, so a row changed
      /// by another writer is left alone and OUTPUT returns nothing.
      /// </summary>
      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[MarkupMarginSettings]
         SET
            [MarkupMarginSetting] = @p_MarkupMarginSetting,
            [LastUpdated] = getdate()
         OUTPUT INSERTED.RecordVersion
         WHERE
            [MarkupMarginSettingsID] = @p_MarkupMarginSettingsID
            AND [RecordVersion] = @p_TimeStamp";

      #endregion sql

      #endregion Fields

      #region Properties

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      #endregion Properties

      #region Methods

      protected override string GetEntityQueryStatement()
      {
         return _selectSql;
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      /// <summary>
      /// parentType is ignored, so every parent id is treated as a block id, which
      /// FillIdsQueryCommandParams binds.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return _selectByParentSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertSql;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSql;
      }

      #endregion Methods

      #region Implemented Abstract methods of AbstractDac

      protected override MarginMarkupSettings CreateEntity(TypedDataReader dataReader)
      {
         Guid blockId = dataReader.GetGuid("BlocksID");
         Guid id = dataReader.GetGuid(_idColumnName);
         MarginMarkupValueInclusion marginMarkupCategory = dataReader.GetEnum<MarginMarkupValueInclusion>("MaterialMarginMarkupCategory");
         ItemsForMarkupMarginInclusion itemsForMarkupMarginInclusion = dataReader.GetEnum<ItemsForMarkupMarginInclusion>("MarkupMarginSetting");

         MarginMarkupSettings entity = new MarginMarkupSettings(id, blockId, marginMarkupCategory, itemsForMarkupMarginInclusion, dataReader.GetTimeStamp("RecordVersion"));

         return entity;
      }


      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_MarkupMarginSettingsID", DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Both enum values are bound as DbType.Byte without an explicit cast.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, MarginMarkupSettings entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_BlocksID", DbType.Guid, entity.ConfigurationBlockId);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarkupMarginSettingsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_MaterialMarginMarkupCategory", DbType.Byte, entity.MaterialMarginMarkupCategory);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarkupMarginSetting", DbType.Byte, entity.MarkupMarginSetting);
      }

      /// <summary>
      /// Binds only what _updateSql names: the key, the new setting and the version for the
      /// concurrency check.
      /// </summary>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, MarginMarkupSettings entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_MarkupMarginSettingsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarkupMarginSetting", DbType.Byte, entity.MarkupMarginSetting);
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@MarkupMarginSettingsID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      #endregion Implemented Abstract methods of AbstractDac

      #region ConfigurationBlock Load Data functionality data retrieval support routines
      /// <summary>
      /// Loads every setting of one block in category order; a block with no rows yields an empty
      /// list, not null. Any exception goes to ExceptionHelper and is then rethrown with a bare
      /// throw, so the caller still sees the original exception and stack trace.
      /// </summary>
      internal List<MarginMarkupSettings> GetMarginMarkupSettingsByConfigurationBlock(Guid blockId)
      {
          List<MarginMarkupSettings> entities = new List<MarginMarkupSettings>();
          try
          {
              Database database = CreateDatabase();
              // The settings hold one command definition, the configured timeout; the read takes
              // the server's default locking.
              using (DbCommand command = DACHelper.CreateCommand(database, _selectByParentSql, false, CommandTimeout.Default))
              {
                  DACHelper.AddCommandParameter(command, "@p_BlocksID", DbType.Guid, blockId);
                  // Both using blocks close the reader and then the command before the list is
                  // returned.
                  using (TypedDataReader reader = new TypedDataReader(ExecuteReader(database, command), false))
                  {
                      MarginMarkupSettings entity = null;
                      // Each row produces a new entity; the local variable only holds the latest
                      // one until it is added to the list.
                      while (reader.Read())
                      {
                          entity = CreateEntity(reader);
                          entities.Add(entity);
                      }
                  }
              }
          }
          catch (Exception ex)
          {
              ExceptionHelper.Instance.ProcessException(ex);
              throw;
          }

          return entities;
      }
      #endregion
   }
}
