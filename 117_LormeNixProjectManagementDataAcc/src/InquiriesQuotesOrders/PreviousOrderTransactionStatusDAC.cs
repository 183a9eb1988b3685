/*
 * Stores the status history of an order transaction through stored procedures, one row per earlier
 * status. Only inserting and deleting are supported. The update statement, its parameter method
 * and every Guid-keyed query, insert and delete throw NotSupportedException, so a history row once
 * written is never changed, only removed. On insert, rows are tied to their transaction by its
 * Int64 database id. They are loaded through the stored procedure text returned by
 * GetSelectChildrenEntitiesSqlString.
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
    /// Represents an order transaction status DAC class.
    /// </summary>
    public sealed class PreviousOrderTransactionStatusDAC : ChildEntitySPDAC<PreviousOrderTransactionStatus>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Const fields
        private const string GetPreviousOTStatusStoredProc = "EXEC [LormeNix].[Get_PreviousTransactionStatuses] @Transactions_Id";
        private const string InsertPreviousOrderTransactionStatusSql = "[LormeNix].[Insert_PreviousStatuses]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_PreviousStatuses]";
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

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Binds the parent transaction by the Int64 database id passed in by the caller rather
        /// than taking it from the entity. The row's own Guid is sent but no version, since the row
        /// is new. InsertedOrder is sent as a 16-bit value.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PreviousOrderTransactionStatus entity, Type parentType, long parentDatabaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PreviousStatusesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.Reference);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesId", DbType.Guid, entity.TransactionStatusesId);
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, parentDatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@SequenceNumber", DbType.String, entity.SequenceNumber);
            DACHelper.AddCommandParameter(dbCommand, "@InsertedOrder", DbType.Int16, entity.InsertedOrder);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@UserId", DbType.String, entity.UserId);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PreviousOrderTransactionStatus entity, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// InsertedOrder is read as a nullable Int16, so a row without a value yields null. Both
        /// the Guid and the Int64 id of the parent transaction are read and passed to the
        /// constructor.
        /// </summary>
        protected override PreviousOrderTransactionStatus CreateEntity(TypedDataReader dataReader)
        {
            var id = dataReader.GetGuid("PreviousStatusesID");
            var reference = dataReader.GetString("Reference");
            var statusId = dataReader.GetGuid("TransactionStatusesID");
            var sequence = dataReader.GetString("SequenceNumber");
            var insertsOrders = dataReader.GetNullableInt16("InsertedOrder");
            var facilityId = dataReader.GetGuid("FacilitiesID");
            var userId = dataReader.GetString("UserID");
            var transactionsId = dataReader.GetGuid("TransactionsId");
            var timestamp = dataReader.GetTimeStamp("RecordVersion");
            var Transactions_IDTransactionsId = dataReader.GetInt64("Transactions_ID");
            var databaseId = dataReader.GetInt64("PreviousStatuses_ID");

            return new PreviousOrderTransactionStatus(id, reference, statusId, sequence, insertsOrders, facilityId, userId, transactionsId, timestamp, Transactions_IDTransactionsId, databaseId);
        }

        /// <summary>
        /// Update is unsupported, which makes history rows write-once.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            return InsertPreviousOrderTransactionStatusSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PreviousOrderTransactionStatus entity)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete needs the Int64 database id and the RecordVersion the row was read with.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PreviousStatuses_ID", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, timeStamp);

        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Throws on a null type even though the returned text never depends on it.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            return GetPreviousOTStatusStoredProc;
        }
    }
}
