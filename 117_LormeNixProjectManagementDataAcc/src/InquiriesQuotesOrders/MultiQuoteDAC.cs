using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Data Access for <see cref="MultiQuote"/> class.
    /// </summary>
    public sealed class MultiQuoteDAC : RootEntitySPDAC<MultiQuote>
    {
        #region Constant data members

        /// <summary>
        /// Multi quotes have insert and update procedures but no delete or single-entity query;
        /// both of those names are empty.
        /// </summary>
        private const string InsertMultiQuoteOrderSql =
            "[LormeNix].[Insert_MultiQuote]";
        private const string UpdateMultiQuoteOrderSql =
            "[LormeNix].[Update_MultiQuote]";
        private const string GetMultiQuoteByTransactionIdSql =
            "[LormeNix].[Get_MultiQuoteByTransactionId]";

        #endregion

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        /// <value>
        /// The delete stored procedure name.
        /// </value>
        protected override string DeleteStoredProcedureName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the query that will retrieve all items for an entity.
        /// </summary>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <returns>
        /// The query that will retrieve all items for an entity.
        /// </returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the ids query statement.
        /// </summary>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <returns>
        /// The get ids query statement.
        /// </returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Fills the ids query command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">The type of the parent entity.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns>
        /// The entity query statement.
        /// </returns>
        protected override string GetEntityQueryStatement()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the <see cref="MultiQuote"/> associated with the transactionId.
        /// </summary>
        /// <param name="transactionId">
        /// The <see cref="MultiQuote"/> transaction id.
        /// </param>
        /// <returns>
        /// The <see cref="MultiQuote"/> associated with the transactionId.
        /// </returns>
        public MultiQuote GetMultiQuoteByTransactionId(long transactionId)
        {
            // Starts as null, unlike the other classes here, so a transaction with no multi quote
            // yields null and callers must check for it.
            MultiQuote multiQuoteEntity = null;

            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, GetMultiQuoteByTransactionIdSql, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(
                        dbCommand, "@Transactions_Id", DbType.Int64, transactionId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand), false))
                    {

                        // If several rows come back, the last one read is returned.
                        while (dataReader.Read())
                        {
                            multiQuoteEntity = CreateEntity(dataReader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handled by the shared helper, then rethrown.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return multiQuoteEntity;
        }

        /// <summary>
        /// Gets the name of the id column.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        protected override string GetUpdateStatement()
        {
            return UpdateMultiQuoteOrderSql;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        protected override string GetInsertStatement()
        {
            return InsertMultiQuoteOrderSql;
        }

        /// <summary>
        /// Fills the insert command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiQuote entity)
        {
            // Insert sends only the description as @Reference; no id or transaction id goes with
            // it.
            DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.MultiQuoteDescription);
        }

        /// <summary>
        /// Fills the update command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, MultiQuote entity)
        {
            // Update keys on MultiQuoteId and sends no timestamp.
            DACHelper.AddCommandParameter(dbCommand, "@MultiQuote_Id", DbType.Int64, entity.MultiQuoteId);
            DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.MultiQuoteDescription);           
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {           
        }

        /// <summary>
        /// Fills the entity query command parameters.
        /// </summary>
        /// <param name="db">The Database object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        protected override void FillEntityQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        protected override MultiQuote CreateEntity(TypedDataReader dataReader)
        {
            // Only the id and Reference are read, so other fields of MultiQuote are not filled
            // from this result.
            return new MultiQuote(                
                dataReader.GetInt64("MultiQuote_Id"),
                dataReader.GetString("Reference"));               
        }
    }
}
