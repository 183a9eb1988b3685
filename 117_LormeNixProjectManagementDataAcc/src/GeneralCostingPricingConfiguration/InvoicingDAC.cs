/*
 * Maps invoicing rows to and from stored procedures for two kinds of invoicing: one attached to an
 * order transaction and one attached to an invoice group. The class supplies the overrides of
 * ChildEntitySPDAC. Each override picks a procedure name or fills command parameters by branching
 * on the runtime invoicing type or on the parent type, pairing TransactionInvoicing with
 * OrderTransaction and GroupInvoicing with InvoiceGroup. Reading goes the other way: CreateEntity
 * chooses the concrete class from the row's InvoicingType column. Insert and update add the
 * type-specific keys first, then share FillInsertOrUpdateParams for the amounts, and any unmatched
 * type throws NotImplementedException.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.GeneralCostingPricingConfiguration
{
  /// <summary>
  /// Besides the base-class overrides, it implements IChildrenOfMasterContainerDAC through
  /// GetSelectChildrenEntitiesSqlString, which hands out the same read text the base uses.
  /// </summary>
  public sealed class InvoicingDAC : ChildEntitySPDAC<Invoicing>, IChildrenOfMasterContainerDAC
  {
    private const string _getTransactionInvoicingByParentIdStoredProcedure = "EXEC [LormeNix].[Get_TransactionInvoicingByTransactionId] @Transactions_Id";
    private const string _insertTransactionInvoicingStoredProcedure = "[LormeNix].[Insert_TransactionInvoicing]";
    private const string _updateTransactionInvoicingStoredProcedure = "[LormeNix].[Update_TransactionInvoicing]";
    private const string _deleteTransactionInvoicingStoredProcedure = "[LormeNix].[Del_TransactionInvoicing]";

    /// <summary>
    /// These four are chosen whenever the entity is a GroupInvoicing or the parent type is
    /// InvoiceGroup.
    /// </summary>
    private const string _getGroupInvoicingByParentIdStoredProcedure = "[LormeNix].[Get_TransactionGroupInvoicingByTransactionGroupId]";
    private const string _insertGroupInvoicingStoredProcedure = "[LormeNix].[Insert_TransactionGroupInvoicing]";
    private const string _updateGroupInvoicingStoredProcedure = "[LormeNix].[Update_TransactionGroupInvoicing]";
    private const string _deleteGroupInvoicingStoredProcedure = "[LormeNix].[Del_TransactionGroupInvoicing]";

    protected override Invoicing CreateEntity(TypedDataReader dataReader)
    {
      Invoicing newInvoicing;
      // The InvoicingType column decides the concrete class. The two branches read different key
      // column names but the same five amount columns and RecordVersion. For example, a row whose
      // InvoicingType equals (int)InvoicingType.GroupInvoicing is read through
      // TransactionGroupInvoicingId and TransactionGroups_Id.
      int invoicingType = dataReader.GetInt32("InvoicingType");
      if (invoicingType == (int)InvoicingType.TransactionInvoicing)
      {
        newInvoicing = new TransactionInvoicing(dataReader.GetGuid("TransactionInvoicingId"),
                                                dataReader.GetInt64("TransactionInvoicing_Id"),
                                                dataReader.GetGuid("TransactionsId"),
                                                dataReader.GetInt64("Transactions_Id"),
                                                dataReader.GetDecimal("PaidAmount"),
                                                dataReader.GetDecimal("DepositAmount"),
                                                dataReader.GetDecimal("BackChargeAmount"),
                                                dataReader.GetDecimal("NetDueAmount"),
                                                dataReader.GetDecimal("TaxAmount"),
                                                dataReader.GetTimeStamp("RecordVersion"));
      }
      else if (invoicingType == (int)InvoicingType.GroupInvoicing)
      {
        newInvoicing = new GroupInvoicing(dataReader.GetGuid("TransactionGroupInvoicingId"),
                                          dataReader.GetInt64("TransactionGroupInvoicing_Id"),
                                          dataReader.GetGuid("TransactionGroupsId"),
                                          dataReader.GetInt64("TransactionGroups_Id"),
                                          dataReader.GetDecimal("PaidAmount"),
                                          dataReader.GetDecimal("DepositAmount"),
                                          dataReader.GetDecimal("BackChargeAmount"),
                                          dataReader.GetDecimal("NetDueAmount"),
                                          dataReader.GetDecimal("TaxAmount"),
                                          dataReader.GetTimeStamp("RecordVersion"));

      }
      else
      {
        // A row carrying any other InvoicingType value stops materialisation with an exception
        // instead of being skipped.
        throw new NotImplementedException();
      }
      return newInvoicing;
    }

    protected override string GetDeleteStoredProcedureName(BaseEntity entity)
    {
      string invoicingDeleteStoredProcedureName;

      // The checks use "is", so an instance of a class derived from TransactionInvoicing or
      // GroupInvoicing takes the matching branch.
      if (entity is TransactionInvoicing)
      {
        invoicingDeleteStoredProcedureName = _deleteTransactionInvoicingStoredProcedure;
      }
      else if (entity is GroupInvoicing)
      {
        invoicingDeleteStoredProcedureName = _deleteGroupInvoicingStoredProcedure;
      }
      else
      {
        throw new NotImplementedException();
      }
      return invoicingDeleteStoredProcedureName;
    }    

    protected override string GetInsertStatement()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// This entity-aware overload is where the insert procedure is chosen, by the same runtime type
    /// test used for delete and update.
    /// </summary>
    protected override string GetInsertStatement(Invoicing entity)
    {
      string insertStatement;
      if (entity is TransactionInvoicing)
      {
        insertStatement = _insertTransactionInvoicingStoredProcedure;
      }
      else if (entity is GroupInvoicing)
      {
        insertStatement = _insertGroupInvoicingStoredProcedure;
      }
      else
      {
        throw new NotImplementedException();
      }

      return insertStatement;
    }

    protected override string GetUpdateStatement()
    {
      throw new NotImplementedException();
    }

    protected override string GetUpdateStatement(BaseEntity entity)
    {
      string updateStatement;
      // The update procedure is selected by the same type test, so the procedure name and the
      // parameters filled in FillUpdateCommandParams follow one branch for a given entity.
      if (entity is TransactionInvoicing)
      {
        updateStatement = _updateTransactionInvoicingStoredProcedure;
      }
      else if (entity is GroupInvoicing)
      {
        updateStatement = _updateGroupInvoicingStoredProcedure;
      }
      else
      {
        throw new NotImplementedException();
      }
      return updateStatement;
    }

    protected override void FillUpdateCommandParams(ref Database db, 
                                                    ref DbCommand dbCommand, 
                                                    Invoicing entity)
    {
      // The entity's TimeStamp value is bound first and for both kinds, as binary data.
      DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);

      if (entity is TransactionInvoicing)
      {
        // A transaction update binds its numeric key, its Guid and its owner's numeric key. A
        // group update binds only its numeric key before the shared amounts.
        DACHelper.AddCommandParameter(dbCommand, "@TransactionInvoicing_Id", DbType.Int64, entity.DatabaseId);        
        DACHelper.AddCommandParameter(dbCommand, "@TransactionInvoicingId", DbType.Guid, entity.Id);
        DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, entity.OwnerDbId);
      }
      else if (entity is GroupInvoicing)
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupInvoicing_Id", DbType.Int64, entity.DatabaseId);
      }
      else
      {
        throw new NotImplementedException();
      }

      // The amounts are appended only after the keys, so both kinds end with the same five decimal
      // parameters.
      FillInsertOrUpdateParams(dbCommand, entity);                       
    }

    protected override string GetEntitiesQueryStatement(Type parentType)
    {
      string entitiesQueryStatement;
      // The parent type is compared with ==, so only these exact types match; a subclass of
      // OrderTransaction or InvoiceGroup reaches the exception.
      if (parentType == typeof(OrderTransaction))
      {
        entitiesQueryStatement = _getTransactionInvoicingByParentIdStoredProcedure;
      }
      else if (parentType == typeof(InvoiceGroup))
      {
        entitiesQueryStatement = _getGroupInvoicingByParentIdStoredProcedure;
      }
      else
      {
        throw new NotImplementedException();
      }
      return entitiesQueryStatement;
    }

    protected override void FillQueryCommandParams(ref Database db, 
                                                   ref DbCommand dbCommand, 
                                                   Type parentType, long parentId)
    {
      // The parent's numeric key is bound under the parameter name that the chosen read statement
      // expects: @Transactions_Id for a transaction, @TransactionGroups_Id for a group.
      if (parentType == typeof(OrderTransaction))
      {
        DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, parentId);
      }
      else if (parentType == typeof(InvoiceGroup))
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, parentId);
      }
      else
      {
        throw new NotImplementedException();
      }  
    }

    protected override void FillQueryCommandParams(ref Database db, 
                                                   ref DbCommand dbCommand, 
                                                   Type parentType, Guid parentId)
    {
      // In the Guid overload, the value is bound under @TransactionInvoicingId or
      // @TransactionGroupInvoicingId, depending on the parent type.
      if (parentType == typeof(OrderTransaction))
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionInvoicingId", DbType.Guid, parentId);
      }
      else if (parentType == typeof(InvoiceGroup))
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupInvoicingId", DbType.Guid, parentId);
      }
      else
      {
        throw new NotImplementedException();
      }  
    }

    protected override void FillInsertCommandParams(ref Database db, 
                                                    ref DbCommand dbCommand, 
                                                    Invoicing invoicing, 
                                                    Type parentType, long parentId)
    {
      // On insert, the invoicing's own runtime type chooses the parameter names and parentType is
      // not consulted. The entity's Guid and the parent's numeric key are bound, and no numeric
      // key of the invoicing itself is sent.
      if (invoicing is TransactionInvoicing)
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionInvoicingId", DbType.Guid, invoicing.Id);        
        DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, parentId);
      }
      else if (invoicing is GroupInvoicing)
      {
        DACHelper.AddCommandParameter(dbCommand, "@TransactionGroupInvoicingId", DbType.Guid, invoicing.Id);
        DACHelper.AddCommandParameter(dbCommand, "@TransactionGroups_Id", DbType.Int64, parentId);
      }
      else
      {
        throw new NotImplementedException();
      } 
      FillInsertOrUpdateParams(dbCommand, invoicing);
    }   

    protected override void FillInsertCommandParams(ref Database db, 
                                                    ref DbCommand dbCommand, 
                                                    Invoicing invoicing, 
                                                    Type parentType, Guid parentId)
    {
      throw new NotImplementedException();
    }


    /// <summary>
    /// The parameter names are identical for both kinds, so both insert paths and both update paths
    /// bind PaidAmount, DepositAmount, BackChargeAmount, NetDueAmount and TaxAmount as decimals in
    /// this order.
    /// </summary>
    private void FillInsertOrUpdateParams(DbCommand dbCommand, Invoicing entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@PaidAmount", DbType.Decimal, entity.PaidAmount);
      DACHelper.AddCommandParameter(dbCommand, "@DepositAmount", DbType.Decimal, entity.DepositAmount);
      DACHelper.AddCommandParameter(dbCommand, "@BackChargeAmount", DbType.Decimal, entity.BackChargeAmount);
      DACHelper.AddCommandParameter(dbCommand, "@NetDueAmount", DbType.Decimal, entity.NetDueAmount);
      DACHelper.AddCommandParameter(dbCommand, "@TaxAmount", DbType.Decimal, entity.TaxAmount);
    }

    /// <summary>
    /// The call goes straight through to GetEntitiesQueryStatement, so an OrderTransaction yields
    /// the EXEC text, an InvoiceGroup yields the bare procedure name, and any other type throws.
    /// </summary>
    public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
    {
      return GetEntitiesQueryStatement(masterContainerType);
    }
  }
}
