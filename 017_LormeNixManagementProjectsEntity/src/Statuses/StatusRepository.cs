/*
 * Reads statuses for the status unit of work. One method returns every status row. The other looks
 * up an order transaction by database id and returns its status id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models;
using StatusModel = LormeNix.Management.Projects.EntityFramework.Models.Transactions.StatusModel;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Statuses
{
    public sealed class StatusRepository : BaseRepository<StatusDataContext>, IStatusRepository
    {
        #region Constructors

        public StatusRepository(StatusDataContext context) : base(context) { }

        #endregion Constructors

        #region Public Methods

        public IEnumerable<StatusModel> GetAllStatuses()
        {
            // Loads the whole table into a list, with default change tracking.
            return DataContext.Statuses.ToList();
        }

        public Guid? GetStatusIdFromOrderTransactionDatabaseId(long orderTransactionDatabaseId)
        {
            OrderTransactionModel orderTransaction = DataContext.OrderTransactions
                .FirstOrDefault(x => x.DatabaseId == orderTransactionDatabaseId);

            // Null-conditional access returns null when no order transaction matches, instead of
            // throwing.
            return orderTransaction?.StatusId;
        }

        #endregion Public Methods
    }
}
