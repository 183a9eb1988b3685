/*
 * Maps the tax lines of an order transaction to stored procedures for read, insert, update and
 * delete, filling parameters for the ChildEntitySPDAC base class. Rows are addressed by their
 * Int64 database ids. The Guid-based query, insert and parent-query overloads throw
 * NotSupportedException, so callers must use the overloads that take a parent database id. Insert
 * and update share one parameter helper, and update and delete also pass the RecordVersion read
 * with the entity.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Represents an order transaction tax DAC class.
    /// </summary>
    public sealed class OrderTransactionTaxDAC : ChildEntitySPDAC<OrderTransactionTax>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Const fields
        /// <summary>
        /// Text returned by GetSelectChildrenEntitiesSqlString; it is the only supported way to
        /// load the tax rows of a transaction, because GetEntitiesQueryStatement throws.
        /// </summary>
        private const string GetTransactionTaxStoredProc = "EXEC [LormeNix].[Get_TransactionTaxDetails] @Transactions_Id";
        /// <summary>
        /// Bare procedure names with no EXEC or parameter list; their parameters come from the Fill
        /// methods below.
        /// </summary>
        private const string UpdateSql = "[LormeNix].[Update_TransactionTaxDetails]";
        private const string InsertSql = "[LormeNix].[Insert_TransactionTaxDetails]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_TransactionTaxDetails]";
        #endregion

        #region Override methods
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }
        #endregion

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        /// <summary>
        /// Reads both the Guid keys and the Int64 database keys of the row and of its parent
        /// transaction. The constructor takes taxingAuthority before timestamp, which differs from
        /// the order of the reads here.
        /// </summary>
        protected override OrderTransactionTax CreateEntity(TypedDataReader dataReader)
        {
            var transactionTaxDetailsId = dataReader.GetGuid("TransactionTaxDetailsId");
            var transactionsDbId = dataReader.GetInt64("Transactions_ID");
            var transactionsId = dataReader.GetGuid("TransactionsID");
            var effectiveDate = dataReader.GetDateTime("EffectiveDate");
            var typeName = dataReader.GetString("TypeName");
            var ratePercent = dataReader.GetDecimal("RatePercent");
            var amount = dataReader.GetDecimal("Amount");
            var timestamp = dataReader.GetTimeStamp("RecordVersion");
            var taxingAuthority = dataReader.GetString("TaxingAuthority");
            var transactionTaxDetailsDbId = dataReader.GetInt64("TransactionTaxDetails_Id");

            return new OrderTransactionTax(transactionTaxDetailsId, transactionsDbId, transactionsId, effectiveDate, typeName, ratePercent, amount, taxingAuthority, timestamp, transactionTaxDetailsDbId);
        }

        #region Populating SqlCommand Input Parameters
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionTax entity, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionTax entity, Type parentType, long parentDatabaseId)
        {
            entity.TransactionDbId = parentDatabaseId;
            FillCommonInsertUpdateParams(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionTax entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionTaxDetails_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);

            FillCommonInsertUpdateParams(dbCommand, entity);
        }

        /// <summary>
        /// Shared by insert and update, so a field added here is sent to both procedures. Every
        /// parameter is added unconditionally, so both procedures must accept all seven names.
        /// </summary>
        private static void FillCommonInsertUpdateParams(DbCommand dbCommand, OrderTransactionTax entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@EffectiveDate", DbType.DateTime, entity.EffectiveDate);
            DACHelper.AddCommandParameter(dbCommand, "@TypeName", DbType.String, entity.TypeName);
            DACHelper.AddCommandParameter(dbCommand, "@RatePercent", DbType.Double, entity.RatePercent);
            DACHelper.AddCommandParameter(dbCommand, "@Amount", DbType.Double, entity.TaxAmount);
            DACHelper.AddCommandParameter(dbCommand, "@TaxingAuthority", DbType.String, entity.TaxingAuthority);

            DACHelper.AddCommandParameter(dbCommand, "@TransactionTaxDetailsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, entity.TransactionDbId);
        }

        /// <summary>
        /// Delete is keyed by the Int64 database id plus RecordVersion; no Guid-based delete
        /// overload is declared in this class.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionTaxDetails_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, timeStamp);
        }
        #endregion Populating SqlCommand Input Parameters

        /// <summary>
        /// Throws on a null type even though the returned text never depends on it.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            return GetTransactionTaxStoredProc;
        }

    }
}
