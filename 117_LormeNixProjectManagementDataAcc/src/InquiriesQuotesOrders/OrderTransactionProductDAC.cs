/*
 * Reads and writes the product rows that belong to an order transaction in the TransactionProducts
 * table, supplying the SQL text and parameter binding that the ChildEntityDAC base class runs.
 * Rows are keyed by a Guid and guarded by a RecordVersion row version. Insert and update both hand
 * back the new version through OUTPUT INSERTED.RecordVersion, and update and delete must be given
 * the version the entity was read with. The products of one transaction are listed either through
 * the inline query bound by FillQueryCommandParams or through the stored procedure text returned
 * by GetSelectChildrenEntitiesSqlString.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Represents an order transaction product DAC class.
    /// </summary>
    public sealed class OrderTransactionProductDAC : ChildEntityDAC<OrderTransactionProduct>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string _getOTProductsStoredProc = "EXEC [LormeNix].[Get_TransactionProducts] @Transactions_Id";

        private const string _getOrderTransactionProductByOTSql
               = @"
         SELECT
            [TransactionProductsID],
            [CreatedDate],
            [LastUpdated],
            [IsSelected],
            [ProductName],
            [ItemOrder],
				[SystemSelectionListsID],
            [TransactionsID],
            [RecordVersion]
         FROM [BusinessMgmt].[TransactionProducts]
         WHERE [TransactionsID] = @p_TransactionsId";

        /// <summary>
        /// Single-row lookup by the product's own Guid, bound by FillChildEntityQueryCommandParams.
        /// </summary>
        private const string _selectSql
            = @"
         SELECT
            [TransactionProductsID],
            [CreatedDate],
            [LastUpdated],
            [IsSelected],
            [ProductName],
            [ItemOrder],
				[SystemSelectionListsID],
            [TransactionsID],
            [RecordVersion]
         FROM [BusinessMgmt].[TransactionProducts]
         WHERE [TransactionProductsID] = @p_TransactionProductsId";

        private const string _updateOTProductSql
            = @"
         UPDATE [BusinessMgmt].[TransactionProducts]
	      SET
	         [LastUpdated] = getdate(),
            IsSelected = @p_IsSelected,
            ProductName = @p_ProductName,
            ItemOrder = @p_ItemOrder,
				SystemSelectionListsID = @p_SystemSelectionListsID
         OUTPUT INSERTED.RecordVersion
         WHERE
            [TransactionProductsID] = @p_TransactionProductsID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// The caller supplies the Guid key and the parent id; both dates come from the server
        /// clock, and RecordVersion is not written but read back through OUTPUT.
        /// </summary>
        private const string _insertOTProductSql
            = @"
         INSERT [BusinessMgmt].[TransactionProducts]
         (
	         [TransactionProductsID],
            [TransactionsID],
	         [CreatedDate],
	         [LastUpdated],
            IsSelected,
            ProductName,
				SystemSelectionListsID,
            ItemOrder
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_TransactionProductsID,
	         @p_TransactionsID,
	         GETDATE(),
	         GETDATE(),
            @p_IsSelected,
            @p_ProductName,
				@p_SystemSelectionListsID,
            @p_ItemOrder
         )";

        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_TransactionProducts]";

        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// The parent type is ignored; every parent gets the same by-transaction query.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return _getOrderTransactionProductByOTSql;
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TransactionsId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Binds every placeholder of the insert. The parent id comes from the caller rather than
        /// from the entity, so the row is attached to whatever transaction the base class passes
        /// in.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionProduct entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TransactionProductsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_TransactionsID", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsSelected", DbType.Boolean, entity.IsSelected);
            DACHelper.AddCommandParameter(dbCommand, "@p_ProductName", DbType.String, entity.ProductName);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsID", DbType.Guid, entity.SystemSelectionListItemId);
        }

        /// <summary>
        /// The column names read here must be present in the result set. The constructor takes the
        /// selection list id before the transaction id, so swapping those two Guid arguments would
        /// still compile and store them crossed.
        /// </summary>
        protected override OrderTransactionProduct CreateEntity(TypedDataReader dataReader)
        {
            var transactionProductsId = dataReader.GetGuid("TransactionProductsId");
            var isSelected = dataReader.GetBoolean("IsSelected");
            var productName = dataReader.GetString("ProductName");
            var itemOrder = dataReader.GetInt32("ItemOrder");
            var transactionsId = dataReader.GetGuid("TransactionsId");
            var systemSelectionListsID = dataReader.GetGuid("SystemSelectionListsID");
            var timestamp = dataReader.GetTimeStamp("RecordVersion");

            return new OrderTransactionProduct(transactionProductsId, isSelected, productName, itemOrder, systemSelectionListsID, transactionsId, timestamp);
        }

        protected override string GetUpdateStatement()
        {
            return _updateOTProductSql;
        }

        protected override string GetInsertStatement()
        {
            return _insertOTProductSql;
        }

        protected override string ChildEntityQueryStatement
        {
            get { return _selectSql; }
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid TransactionProductsID)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TransactionProductsId", DbType.Guid, TransactionProductsID);
        }

        /// <summary>
        /// TimeStamp is the version read with the entity and feeds the WHERE clause, so an entity
        /// holding a stale version updates nothing.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransactionProduct entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TransactionProductsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsSelected", DbType.Boolean, entity.IsSelected);
            DACHelper.AddCommandParameter(dbCommand, "@p_ProductName", DbType.String, entity.ProductName);
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@p_SystemSelectionListsID", DbType.Guid, entity.SystemSelectionListItemId);
        }

        /// <summary>
        /// Delete goes through a stored procedure keyed by the Guid and the row version rather than
        /// through inline SQL.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TransactionProductID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Throws ArgumentNullException on a null type even though the returned text is the same
        /// for every non-null type.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            return _getOTProductsStoredProc;
        }
    }
}
