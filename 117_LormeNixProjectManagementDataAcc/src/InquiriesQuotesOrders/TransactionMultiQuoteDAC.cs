/*
 * Stores the link between a transaction and one of its multi-quotes, identified by the pair
 * Transactions_Id and MultiQuote_Id rather than by a Guid or a single key. Insert, update and
 * delete go through RootEntitySPDAC overrides. Insert and update share one parameter set, and
 * delete is built from the entity itself. The Guid-based query and delete overloads add nothing,
 * and the generic query statements are empty. Rows are read by two lookups keyed on a transaction
 * id, which follow the same pattern: create a command, read, dispose, and on failure process the
 * exception and rethrow it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.DAC;
using System.Data.Common;
using System.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    public sealed class TransactionMultiQuoteDAC : RootEntitySPDAC<TransactionMultiQuote>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        #region Private Members
        private const string GetTransactionMultiQuoteByTransactionIdSql = "[LormeNix].[Get_TransactionMultiQuoteByTransactionId]";
        private const string GetTransactionMultiQuoteRelatedByTransactionIdSql = "[LormeNix].[Get_TransactionMultiQuoteRelatedByTransactionId]";
        private const string InsertMultiQuoteOrderSql = @"[LormeNix].[Insert_TransactionMultiQuote]";
        private const string UpdateMultiQuoteOrderSql = @"[LormeNix].[Update_TransactionMultiQuote]";
        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_TransactionMultiQuote]";
        #endregion
        protected override string DeleteStoredProcedureName
        {
            get { return TransactionMultiQuoteDAC.DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// No generic listing, ids or single-entity query statement is configured; rows are read
        /// through the two lookup methods below.
        /// </summary>
        public override string GetAllItemsStatement(Type parentType)
        {
            return string.Empty;
        }

        protected override string GetIdsQueryStatement(System.Type parentType)
        {
            return string.Empty;
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, System.Type parentType, Guid parentId)
        {
        }

        protected override string GetEntityQueryStatement()
        {
            return string.Empty;
        }

        public TransactionMultiQuote GetTransactionMultiQuoteByTransactionId(Int64 transactionId)
        {
            // The result stays null when the procedure returns no rows.
            TransactionMultiQuote quoteOrder = null;
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetTransactionMultiQuoteByTransactionIdSql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionId);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        // Every row is read, but each one overwrites quoteOrder, so the last row
                        // is returned. For example, rows for multi-quotes 3 and then 8 yield the
                        // entity for 8.
                        while (dataReader.Read())
                        {
                            quoteOrder = this.CreateEntity(dataReader);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // A bare throw keeps the original stack trace after ExceptionHelper has processed
                // the exception.
                throw;
            }
            return quoteOrder;
        }

        public List<TransactionMultiQuote> GetTransactionMultiQuoteRelatedByTransactionId(Int64 transactionId)
        {
            // Each returned row becomes one entity; no rows gives an empty list, never null.
            List<TransactionMultiQuote> quoteOrder = new List<TransactionMultiQuote>();
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, GetTransactionMultiQuoteRelatedByTransactionIdSql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionId);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            quoteOrder.Add(this.CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return quoteOrder;
        }

        protected override string GetIdColumnName()
        {
            // Returns an empty name. Entities of this type carry the two Int64 ids that
            // CreateEntity reads.
            return string.Empty;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateMultiQuoteOrderSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertMultiQuoteOrderSql;
        }

        #region Fill insert and update SP parameters

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TransactionMultiQuote entity)
        {
            CreateTransactionMultiQuoteParams(dbCommand, entity);
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TransactionMultiQuote entity)
        {
            // Update binds exactly the insert parameters and sends no row version.
            CreateTransactionMultiQuoteParams(dbCommand, entity);
        }

        private static void CreateTransactionMultiQuoteParams(DbCommand dbCommand, TransactionMultiQuote entity)
        {
            // The transaction id and multi-quote id together name the link, and the two flags are
            // the values stored with it.
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, entity.TransactionId);
            DACHelper.AddCommandParameter(dbCommand, "@MultiQuote_Id", DbType.Int64, entity.MultiQuoteId);
            DACHelper.AddCommandParameter(dbCommand, "@IsSelected", DbType.Boolean, entity.IsSelected);
            DACHelper.AddCommandParameter(dbCommand, "@IsPrimary", DbType.Boolean, entity.IsPrimary);
        }
        #endregion

        #region Fill Delete Stored Procedure Parameters

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // The entity must be a TransactionMultiQuote: the as cast yields null for any other
            // type, and the next line then throws NullReferenceException.
            TransactionMultiQuote transactionMultiQuote = entity as TransactionMultiQuote;
            DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionMultiQuote.TransactionId);
            DACHelper.AddCommandParameter(dbCommand, "@MultiQuote_Id", DbType.Int64, transactionMultiQuote.MultiQuoteId);
            // Unlike insert and update, delete sends the entity's row version along with the
            // two-part key.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, transactionMultiQuote.TimeStamp);
        }

        /// <summary>
        /// This overload adds no parameters; deletion binds through the entity overload above.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
        }

        #endregion

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
        }
        protected override TransactionMultiQuote CreateEntity(TypedDataReader dataReader)
        {
            // Builds the entity from the two ids and two flags of the current row without
            // advancing the reader.
            return new TransactionMultiQuote(dataReader.GetInt64("Transactions_Id"), dataReader.GetInt64("MultiQuote_Id"), dataReader.GetBoolean("IsSelected"), dataReader.GetBoolean("IsPrimary"));
        }


        #region IChildrenOfMasterContainerDAC Members

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // A null type is rejected with ArgumentNullException; any other type gets an empty
            // string.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            string returnString = string.Empty;


            return returnString;
        }

        #endregion
    }
}
