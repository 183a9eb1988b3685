using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Database = Microsoft.Practices.EnterpriseLibrary.Data.Database;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Reads and writes the structure categories of an order transaction (a tract master's
    /// transactions keep the categories their structures may take) through stored procedures, in
    /// the form of the group activities DAC.
    /// </summary>
    public class TransactionStructureCategoryDAC : ISupportsDataContext
    {
        private const string GetStructureCategoriesSql = "[LormeNix].[Get_TransactionStructureCategories]";
        private const string UpdateStructureCategoriesSql = "[LormeNix].[Update_TransactionStructureCategories]";

        private IDataContext _context = DataContextBuilder.DefaultContext;

        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("DataContext");
                }

                _context = value;
            }
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// The ids of the structure categories of the transaction (by its database id).
        /// </summary>
        public List<Guid> GetStructureCategoryIds(long transactionDbId)
        {
            var result = new List<Guid>();
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetStructureCategoriesSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionDbId);
                    using (var dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            result.Add(dataReader.GetGuid("StructureCategoryId"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Makes the categories given the transaction's structure categories (those it had before
        /// and not given are removed).
        /// </summary>
        public void SetStructureCategoryIds(long transactionDbId, IEnumerable<Guid> structureCategoryIds)
        {
            try
            {
                Database db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateStructureCategoriesSql, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionDbId);
                    var categoryIdsParameter = new SqlParameter("@tvpStructureCategoryIds", DACHelper.CreateDataTableForIdList(structureCategoryIds))
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    dbCommand.Parameters.Add(categoryIdsParameter);
                    DACHelper.ExecuteScalar(DataContext, db, dbCommand);
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
        }
    }
}
