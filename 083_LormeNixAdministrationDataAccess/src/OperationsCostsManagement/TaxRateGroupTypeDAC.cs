/*
 * Maps TaxRateGroupType entities to rows of BusinessMgmt.TaxRateGroupTypes for the ChildEntityDAC
 * base class, supplying SQL text, parameters and a reader-to-entity step through overrides. A row
 * is fetched singly by TaxRateGroupTypesID or as a set belonging to one tax rate group by
 * TaxRateGroupsID. Inserts write every column and get the new RecordVersion back. Updates change
 * only the tier and tax-on-tax flags, the amounts and the order, guarded by the entity's last
 * known RecordVersion, so the owning group and rate type stay fixed after insert. Deletes go
 * through a stored procedure that is given the id and version.
 */
using System;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
   public sealed class TaxRateGroupTypeDAC : ChildEntityDAC<TaxRateGroupType>
   {
      /// <summary>
      /// Loads all types of one tax rate group, with the group id bound by FillQueryCommandParams.
      /// </summary>
      private const string _selectByParentSql = @"
         SELECT
            [TaxRateGroupTypesID],
            [TaxRateGroupsID],
            [TaxRateTypesID],
            [IsTieredTax],
            [IsTaxOnTax],
            [FromTaxableAmount],
            [ToTaxableAmount],
            [AdditionalTaxAmount],
            [ListOrder],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroupTypes]
         WHERE [TaxRateGroupsID] = @p_TaxRateGroupsID";

      /// <summary>
      /// Loads one row by its own id, bound by FillChildEntityQueryCommandParams.
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [TaxRateGroupTypesID],
            [TaxRateGroupsID],
            [TaxRateTypesID],
            [IsTieredTax],
            [IsTaxOnTax],
            [FromTaxableAmount],
            [ToTaxableAmount],
            [AdditionalTaxAmount],
            [ListOrder],
            [RecordVersion]
         FROM [BusinessMgmt].[TaxRateGroupTypes]
         WHERE [TaxRateGroupTypesID] = @p_TaxRateGroupTypesID";

      /// <summary>
      /// RecordVersion is not listed, so the database creates it and OUTPUT returns it for the
      /// entity.
      /// </summary>
      private const string _insertSql = @"
         INSERT [BusinessMgmt].[TaxRateGroupTypes]
         (
            [TaxRateGroupTypesID],
            [TaxRateGroupsID],
            [TaxRateTypesID],
            [IsTieredTax],
            [IsTaxOnTax],
            [FromTaxableAmount],
            [ToTaxableAmount],
            [AdditionalTaxAmount],
            [ListOrder]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TaxRateGroupTypesID,
            @p_TaxRateGroupsID,
            @p_TaxRateTypesID,
            @p_IsTieredTax,
            @p_IsTaxOnTax,
            @p_FromTaxableAmount,
            @p_ToTaxableAmount,
            @p_AdditionalTaxAmount,
            @p_ListOrder
         )";

      private const string _updateSql = @"
         UPDATE [BusinessMgmt].[TaxRateGroupTypes]
         SET
            [IsTieredTax] = @p_IsTieredTax,
            [IsTaxOnTax] = @p_IsTaxOnTax,
            [FromTaxableAmount] = @p_FromTaxableAmount,
            [ToTaxableAmount] = @p_ToTaxableAmount,
            [AdditionalTaxAmount] = @p_AdditionalTaxAmount,
            [ListOrder] = @p_ListOrder
         OUTPUT INSERTED.RecordVersion
         WHERE
            [TaxRateGroupTypesID] = @p_TaxRateGroupTypesID
            AND [RecordVersion] = @p_TimeStamp";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_TaxRateGroupTypes]";


      #region DAC Pattern implementation
      protected override string ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// parentType is ignored. Every parent query filters on TaxRateGroupsID, so the parent id
      /// given must be a tax rate group id.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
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

      /// <summary>
      /// The three taxable amounts may be NULL in the row and come through as null decimals.
      /// ListOrder supplies the entity's position within its group.
      /// </summary>
      protected override TaxRateGroupType CreateEntity(TypedDataReader dataReader)
      {
         var TaxRateGroupTypesId = dataReader.GetGuid("TaxRateGroupTypesID");
         var taxRateGroupId = dataReader.GetGuid("TaxRateGroupsID");
         var taxRateTypeId = dataReader.GetGuid("TaxRateTypesID");
         var IsTieredTax = dataReader.GetBoolean("IsTieredTax");
         var IsTaxOnTax = dataReader.GetBoolean("IsTaxOnTax");
         decimal? FromTaxableAmount = dataReader.GetNullableDecimal("FromTaxableAmount");
         decimal? ToTaxableAmount = dataReader.GetNullableDecimal("ToTaxableAmount");
         decimal? AdditionalTaxAmount = dataReader.GetNullableDecimal("AdditionalTaxAmount");
         var listOrder = dataReader.GetInt32("ListOrder");
         var timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new TaxRateGroupType(TaxRateGroupTypesId, taxRateGroupId, taxRateTypeId, IsTieredTax, IsTaxOnTax, FromTaxableAmount, ToTaxableAmount, AdditionalTaxAmount, listOrder, timeStamp);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupTypesID", System.Data.DbType.Guid, id);
      }

      /// <summary>
      /// Binds parentId as the group id whatever parentType is, matching the single query returned
      /// above.
      /// </summary>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", System.Data.DbType.Guid, parentId);
      }

      /// <summary>
      /// The group id is taken from entity.TaxRateGroupId, not from the parentId argument, so the
      /// entity must already carry its group id when it is inserted.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroupType entity, System.Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupTypesID", System.Data.DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupsID", System.Data.DbType.Guid, entity.TaxRateGroupId);
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateTypesID", System.Data.DbType.Guid, entity.TaxRateTypeId);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsTieredTax", System.Data.DbType.Boolean, entity.IsTieredTax);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsTaxOnTax", System.Data.DbType.Boolean, entity.IsTaxOnTax);
         DACHelper.AddCommandParameter(dbCommand, "@p_FromTaxableAmount", System.Data.DbType.Double, entity.FromTaxableAmount);
         DACHelper.AddCommandParameter(dbCommand, "@p_ToTaxableAmount", System.Data.DbType.Double, entity.ToTaxableAmount);
         DACHelper.AddCommandParameter(dbCommand, "@p_AdditionalTaxAmount", System.Data.DbType.Double, entity.AdditionalTaxAmount);
         // SequenceOrder is stored in ListOrder, the column CreateEntity reads back into the
         // entity.
         DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", System.Data.DbType.Int32, entity.SequenceOrder);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TaxRateGroupType entity)
      {
         // Only the id and the changeable columns are bound here, because the UPDATE never sets
         // the group or rate type ids.
         DACHelper.AddCommandParameter(dbCommand, "@p_TaxRateGroupTypesID", System.Data.DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsTieredTax", System.Data.DbType.Boolean, entity.IsTieredTax);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsTaxOnTax", System.Data.DbType.Boolean, entity.IsTaxOnTax);
         DACHelper.AddCommandParameter(dbCommand, "@p_FromTaxableAmount", System.Data.DbType.Double, entity.FromTaxableAmount);
         DACHelper.AddCommandParameter(dbCommand, "@p_ToTaxableAmount", System.Data.DbType.Double, entity.ToTaxableAmount);
         DACHelper.AddCommandParameter(dbCommand, "@p_AdditionalTaxAmount", System.Data.DbType.Double, entity.AdditionalTaxAmount);
         DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", System.Data.DbType.Int32, entity.SequenceOrder);
         // Must equal the stored RecordVersion, or the WHERE clause of the update finds no row.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@TaxRateGroupTypesID", System.Data.DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);    
      }
      #endregion
   }
}
