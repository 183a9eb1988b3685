/*
 * Maps rows of the [BusinessMgmt].[AvailableTransactionProperties] table to
 * OrderTransactionPropertyInfo entities by supplying the SQL text, command parameters and row
 * mapping that the RootEntityDAC<T> overrides ask for. Reads fetch one row by id or every id with
 * no filter. Insert and update return the row's new RecordVersion through an OUTPUT clause. Update
 * only applies while the stored RecordVersion still equals the entity's timestamp. Delete goes
 * through a stored procedure that takes the id and that timestamp.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
  public sealed class OrderTransactionPropertyInfoDAC : RootEntityDAC<OrderTransactionPropertyInfo>
  {
    #region SqlStatements

    /// <summary>
    /// Shared by CreateEntity, which reads the key from this column, and GetIdColumnName, so both
    /// stay in step if the column is renamed.
    /// </summary>
    private const string _idColumnName = "AvailableTransactionPropertiesID";

    /// <summary>
    /// GetAllItemsStatement builds the unfiltered list query by cutting this text at its WHERE, so
    /// a column added here shows up in both the single-row and the all-rows reads.
    /// </summary>
    private const string _selectEntitySql =
      @"
         SELECT
            [AvailableTransactionPropertiesID],
            [BusinessName],
            [SystemName],
            [RecordVersion]
         FROM [BusinessMgmt].[AvailableTransactionProperties]
         WHERE [AvailableTransactionPropertiesID] = @p_AvailableTransactionPropertiesID";

    private const string _selectAllEntitySql =
      @"
         SELECT [AvailableTransactionPropertiesID]
         FROM [BusinessMgmt].[AvailableTransactionProperties]";

    /// <summary>
    /// The RecordVersion check means a row changed by someone else since it was read matches
    /// nothing: no row is updated and OUTPUT returns no version. On success OUTPUT returns the
    /// version the database assigned.
    /// </summary>
    private const string _updateEntitySql =
      @"
         UPDATE [BusinessMgmt].[AvailableTransactionProperties]
         SET
            [BusinessName] = @p_BusinessName,
            [SystemName] = @p_SystemName
         OUTPUT INSERTED.RecordVersion
         WHERE
            [AvailableTransactionPropertiesID] = @p_AvailableTransactionPropertiesID
            AND [RecordVersion] = @p_TimeStamp";

    /// <summary>
    /// RecordVersion is not written here; OUTPUT hands back the value the database generated for
    /// the new row.
    /// </summary>
    private const string _insertEntitySql =
      @"
         INSERT INTO [BusinessMgmt].[AvailableTransactionProperties]
         (
            [AvailableTransactionPropertiesID],
            [BusinessName],
            [SystemName]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_AvailableTransactionPropertiesID,
            @p_BusinessName,
            @p_SystemName
         )";

    private const string _deleteStoredProcedureSql = "[LormeNix].[Del_AvailableTransactionProperties]";

    #endregion

    protected override string DeleteStoredProcedureName
    {
      get { return _deleteStoredProcedureSql; }
    }

    public override string GetAllItemsStatement(Type parentType)
    {
      // IndexOf finds the first "WHERE", the one that starts the filter line, and the -1 also
      // drops the character before it. The result is the SELECT ... FROM text with trailing
      // whitespace and no filter. The constant must keep a WHERE and no earlier "WHERE" text.
      // Without one, IndexOf returns -1 and Substring(0, -2) throws.
      return _selectEntitySql.Substring(0, _selectEntitySql.IndexOf("WHERE") - 1);
    }

    protected override string GetEntityQueryStatement()
    {
      return _selectEntitySql;
    }

    protected override string GetIdsQueryStatement(Type parentType)
    {
      return _selectAllEntitySql;
    }

    protected override string GetIdColumnName()
    {
      return _idColumnName;
    }

    protected override void FillEntityQueryCommandParams(
      ref Database db,
      ref DbCommand dbCommand, Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_AvailableTransactionPropertiesID", DbType.Guid, id);
    }

    /// <summary>
    /// The id list query has no filter, so no parameters are added and parentType and parentId are
    /// ignored.
    /// </summary>
    protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
    {
    }

    protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionPropertyInfo entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_AvailableTransactionPropertiesID", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@p_BusinessName", DbType.String, entity.BusinessName);
      DACHelper.AddCommandParameter(dbCommand, "@p_SystemName", DbType.String, entity.SystemName);
      DACHelper.AddCommandParameter(dbCommand, "@p_CreatedDate", DbType.DateTime, entity.CreatedDate);
      DACHelper.AddCommandParameter(dbCommand, "@p_LastUpdated", DbType.DateTime, entity.LastUpdated);
    }

    protected override OrderTransactionPropertyInfo CreateEntity(
      TypedDataReader dataReader)
    {
      // Columns are read by name, so their order in the SELECT does not matter. The constructor,
      // though, takes SystemName before BusinessName.
      var orderTransactionPropertyInfo = new OrderTransactionPropertyInfo(
        dataReader.GetGuid(_idColumnName),
        dataReader.GetString("SystemName"),
                                       dataReader.GetString("BusinessName"),
                                       dataReader.GetTimeStamp("RecordVersion"));
      return orderTransactionPropertyInfo;
    }

    protected override string GetUpdateStatement()
    {
      return _updateEntitySql;
    }

    protected override string GetInsertStatement()
    {
      return _insertEntitySql;
    }

    protected override void FillUpdateCommandParams(
      ref Database db, ref DbCommand dbCommand, OrderTransactionPropertyInfo entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_BusinessName", DbType.String, entity.BusinessName);
      DACHelper.AddCommandParameter(dbCommand, "@p_SystemName", DbType.String, entity.SystemName);
      // LastUpdated is taken from the database's UTC clock rather than from the entity.
      DACHelper.AddCommandParameter(dbCommand, "@p_LastUpdated", DbType.DateTime, BaseDAC.GetUTCDateTimeFromDatabase());
      DACHelper.AddCommandParameter(dbCommand, "@p_AvailableTransactionPropertiesID", DbType.Guid, entity.Id);
      // This is the version read with the entity. It must still match RecordVersion in the WHERE
      // clause, or the update touches no row.
      DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
    }

    protected override void FillDeleteStoredProcedureParameters(
      Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
    {
      // The delete procedure's parameter names carry no "@p_" prefix, unlike the inline SQL above.
      DACHelper.AddCommandParameter(dbCommand, "@AvailableTransactionPropertiesID", DbType.Guid, id);
      DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
    }
  }
}
