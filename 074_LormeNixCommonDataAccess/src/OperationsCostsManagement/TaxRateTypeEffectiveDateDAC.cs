using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Common.DataAccess.OperationsCostsManagement
{
   /// <summary>
   /// Defines the DAC class TaxRateTypeEffectiveDateDAC.
   /// </summary>
   public sealed class TaxRateTypeEffectiveDateDAC : ChildEntityDAC<TaxRateTypeEffectiveDate>
   {
      #region Private Stored Procs

      #region Select
      /// <summary>
      /// Rows come back oldest first, so callers walking the list see rates in the order they took
      /// effect.
      /// </summary>
      private const String _selectByParentSql =
         @"
         SELECT
            [TaxRateTypesID],
            [TaxRateTypeEffectiveDatesID],
            [EffectiveDate],
            [RatePercent],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateTypeEffectiveDates]
         WHERE [TaxRateTypesID] = @p_TaxRateTypesID
         ORDER BY [EffectiveDate] ASC";

      private const String _selectSql =
         @"
         SELECT
            [TaxRateTypesID],
            [TaxRateTypeEffectiveDatesID],
            [EffectiveDate],
            [RatePercent],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateTypeEffectiveDates]
         WHERE [TaxRateTypeEffectiveDatesID] = @p_TaxRateTypeEffectiveDatesID
         ORDER BY [EffectiveDate] ASC";
      #endregion

      #region Insert
      /// <summary>
      /// OUTPUT returns the new row version in the same round trip, so the entity can take part in
      /// the next concurrency-checked update or delete without a re-read.
      /// </summary>
      private const String _insertSql =
         @"
         INSERT [BusinessMgmt].[TaxRateTypeEffectiveDates]
         (
            [TaxRateTypesID],
            [TaxRateTypeEffectiveDatesID],
            [EffectiveDate],
            [RatePercent]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TaxRateTypesID,
            @p_TaxRateTypeEffectiveDatesID,
            @p_EffectiveDate,
            @p_RatePercent
         )";
      #endregion

      #region Update
      /// <summary>
      /// The RecordVersion match is an optimistic concurrency check: if another writer changed the
      /// row since it was read, no row matches and the new version is not returned.
      /// </summary>
      private const String _updateSql =
         @"
         UPDATE [BusinessMgmt].[TaxRateTypeEffectiveDates]
         SET
            [EffectiveDate] = @p_EffectiveDate,
            [RatePercent] = @p_RatePercent
         OUTPUT INSERTED.RecordVersion
         WHERE
            [TaxRateTypeEffectiveDatesID] = @p_TaxRateTypeEffectiveDatesID
            AND [RecordVersion] = @p_TimeStamp";
      #endregion

      #region Delete
      /// <summary>
      /// Unlike the other statements, delete goes through a stored procedure whose parameter names
      /// have no "p_" prefix.
      /// </summary>
      private const String _deleteStoredProcedureSql = @"[LormeNix].[Del_TaxRateTypeEffectiveDates]";
      #endregion

      #endregion Private Stored Procs

      #region ChildEntityDAC Members

      /// <summary>
      /// Gets the query statement used to query child entity identified by ID.
      /// </summary>
      protected override String ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      /// <summary>
      /// Gets the stored procedure name used to delete an entity.
      /// </summary>
      protected override String DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Gets the query statements used to create entities.
      /// </summary>
      /// <param name="parentType">Type of the parent.</param>
      /// <returns>String: returning string value.</returns>
      protected override String GetEntitiesQueryStatement(Type parentType)
      {
         return _selectByParentSql;
      }

      /// <summary>
      /// Gets the SQL statement used to insert the entity.
      /// </summary>
      /// <returns>String: returning string value.</returns>
      protected override String GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// Gets the SQL statment used to update the entity.
      /// </summary>
      /// <returns>String: returning string value.</returns>
      protected override String GetUpdateStatement()
      {
         return _updateSql;
      }

      /// <summary>
      /// Creates the entity using the input data reader.
      /// </summary>
      /// <param name="dataReader">The data reader.</param>
      /// <returns>TaxRateTypeEffectiveDate: returning a object.</returns>
      protected override TaxRateTypeEffectiveDate CreateEntity(TypedDataReader dataReader)
      {
         // Column names must match the select lists above; both queries return the same five
         // columns.
         Guid parentId = dataReader.GetGuid("TaxRateTypesID");
         Guid id = dataReader.GetGuid("TaxRateTypeEffectiveDatesID");
         DateTime effectiveDate = dataReader.GetDateTime("EffectiveDate");
         decimal ratePercent = dataReader.GetDecimal("RatePercent");
         // The row version is kept with the entity so that later update and delete calls can send
         // it back for the concurrency check.
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new TaxRateTypeEffectiveDate(id, parentId, effectiveDate,
                                                   ratePercent, timeStamp);
      }

      /// <summary>
      /// Fills in the command parameters for the query statement for a child entity.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="id">The id.</param>
      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypeEffectiveDatesID", DbType.Guid, id);
      }

      /// <summary>
      /// Fills in the command parameters for the select statements.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="parentType">Type of the parent.</param>
      /// <param name="parentId">The parent id.</param>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand,
                                                     Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, parentId);
      }

      /// <summary>
      /// Fills in the command parameters for the insert statement.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="entity">The entity.</param>
      /// <param name="parentType">Type of the parent.</param>
      /// <param name="parentId">The parent id.</param>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
                                                      TaxRateTypeEffectiveDate entity,
                                                      Type parentType, Guid parentId)
      {
         // The parent key comes from the caller rather than the entity, so the row is filed under
         // whichever tax rate type the caller is saving.
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypeEffectiveDatesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_EffectiveDate", DbType.DateTime, entity.EffectiveDate);
         DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
      }

      /// <summary>
      /// Fills in the command parameters for the update statement.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="entity">The entity.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
                                                      TaxRateTypeEffectiveDate entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypeEffectiveDatesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_EffectiveDate", DbType.DateTime, entity.EffectiveDate);
         DACHelper.AddCommandParameter(dbCommand, "@p_RatePercent", DbType.Double, entity.RatePercent);
         // Must be the version read with the entity; a stale value makes the UPDATE match no row.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      /// <summary>
      /// Fills the delete stored procedure parameters.
      /// </summary>
      /// <param name="db">The database.</param>
      /// <param name="dbCommand">The db command.</param>
      /// <param name="id">The id.</param>
      /// <param name="timeStamp">The time stamp.</param>
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@TaxRateTypeEffectiveDatesID", DbType.Guid, id);
         // The delete procedure receives the same row version, so it can refuse a row changed
         // since it was read.
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }
      #endregion
   }
}
