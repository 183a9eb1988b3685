/*
 * Persists rows of [BusinessMgmt].[RequiredTransactionProperties] as
 * OrderTransactionRequiredProperty child entities. Each row records its parent's id in
 * TransactionStatusBlocksId and points at an available transaction property through
 * AvailableTransactionPropertiesID. Listing children filters on the parent id the caller passes
 * in. Single reads use the row's own key. Insert takes the parent id from the call rather than the
 * entity. Update can change only the linked available property and is guarded by RecordVersion.
 * Delete runs a stored procedure with the id and timestamp.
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
  public sealed class OrderTransactionRequiredPropertyDAC : ChildEntityDAC<OrderTransactionRequiredProperty>
  {
    /// <summary>
    /// SELECT * is safe for CreateEntity because it reads by column name, but the four columns it
    /// names must exist in the table.
    /// </summary>
    private const string _getEntitiesSql =
      @"
         SELECT *
         FROM [BusinessMgmt].[RequiredTransactionProperties]
         WHERE [TransactionStatusBlocksId] = @p_TransactionStatusBlocksId";

    /// <summary>
    /// The parameter name here is singular ("Property"), so FillChildEntityQueryCommandParams must
    /// use exactly this spelling.
    /// </summary>
    private const string _selectSql =
      @"
         SELECT *
         FROM [BusinessMgmt].[RequiredTransactionProperties]
         WHERE [RequiredTransactionPropertiesID] = @p_RequiredTransactionPropertyID";

    /// <summary>
    /// Only the linked available property is updatable; the parent id and CreatedDate keep their
    /// inserted values. A RecordVersion mismatch updates no row and outputs nothing.
    /// </summary>
    private const string _updateEntitySql =
      @"
         UPDATE [BusinessMgmt].[RequiredTransactionProperties]
         SET
            [AvailableTransactionPropertiesID] = @p_AvailableTransactionPropertiesID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [RequiredTransactionPropertiesID] = @p_RequiredTransactionPropertiesID
            AND [RecordVersion] = @p_TimeStamp";

    /// <summary>
    /// Every column inserted here is also read back in CreateEntity. RecordVersion is generated by
    /// the database and returned through OUTPUT.
    /// </summary>
    private const string _insertEntitySql =
      @"
         INSERT INTO [BusinessMgmt].[RequiredTransactionProperties]
         (
            [RequiredTransactionPropertiesID],
            [TransactionStatusBlocksId],
            [AvailableTransactionPropertiesID],
            [CreatedDate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_RequiredTransactionPropertiesID,
            @p_TransactionStatusBlocksId,
            @p_AvailableTransactionPropertiesID,
            @p_CreatedDate
         )";

    private const string _deleteStoredProcedureSql = "[LormeNix].[Del_RequiredTransactionProperties]";

    protected override string ChildEntityQueryStatement
    {
      get { return _selectSql; }
    }

    protected override string DeleteStoredProcedureName
    {
      get { return _deleteStoredProcedureSql; }
    }

    protected override string GetEntitiesQueryStatement(Type parentType)
    {
      return _getEntitiesSql;
    }

    protected override void FillQueryCommandParams(
      ref Database db,
      ref DbCommand dbCommand, Type parentType, Guid parentId)
    {
      // parentType is ignored: whatever parent is named, its id is matched against
      // TransactionStatusBlocksId.
      DACHelper.AddCommandParameter(dbCommand, "@p_TransactionStatusBlocksId", DbType.Guid, parentId);
    }

    protected override void FillChildEntityQueryCommandParams(
      ref Database db,
      ref DbCommand dbCommand, Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_RequiredTransactionPropertyID", DbType.Guid, id);
    }

    protected override void FillInsertCommandParams(
      ref Database db, ref DbCommand dbCommand, OrderTransactionRequiredProperty entity, Type parentType, Guid parentId)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_CreatedDate", DbType.DateTime, entity.CreatedDate);
      DACHelper.AddCommandParameter(dbCommand, "@p_RequiredTransactionPropertiesID", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@p_AvailableTransactionPropertiesID", DbType.Guid, entity.TransactionPropertyID);
      // The parent link comes from the parentId argument, not from the entity, so the same entity
      // object can be inserted under whichever parent the caller names.
      DACHelper.AddCommandParameter(dbCommand, "@p_TransactionStatusBlocksId", DbType.Guid, parentId);
    }

    protected override OrderTransactionRequiredProperty CreateEntity(TypedDataReader dataReader)
    {
      // Constructor order is id, CreatedDate, linked property id, RecordVersion, which differs
      // from the table's column order.
      var orderTransactionRequiredProperty = new OrderTransactionRequiredProperty(
        dataReader.GetGuid("RequiredTransactionPropertiesID"),
        dataReader.GetDateTime("CreatedDate"),
                                      dataReader.GetGuid("AvailableTransactionPropertiesID"),
                                      dataReader.GetTimeStamp("RecordVersion"));
      return orderTransactionRequiredProperty;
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
      ref Database db, ref DbCommand dbCommand, OrderTransactionRequiredProperty entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@p_AvailableTransactionPropertiesID", DbType.Guid, entity.TransactionPropertyID);
      // The version read with the entity must still match, or the update touches no row.
      DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      DACHelper.AddCommandParameter(dbCommand, "@p_RequiredTransactionPropertiesID", DbType.Guid, entity.Id);
    }

    protected override void FillDeleteStoredProcedureParameters(
      Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
    {
      // As in the other DAC classes here, the delete procedure expects the key and
      // @PrimaryKeyTimeStamp without the "@p_" prefix.
      DACHelper.AddCommandParameter(dbCommand, "@RequiredTransactionPropertiesID", DbType.Guid, id);
      DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
    }
  }
}
