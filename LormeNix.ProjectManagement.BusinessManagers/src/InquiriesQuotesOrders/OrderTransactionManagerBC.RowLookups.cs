using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The look-ups the dashboard's grid gadgets (part 144) make of a result row's transaction.
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Whether the transaction (by its database id) is archived: read shallow from the database
        /// (the transaction BC's GetShallowOT); false where there is none.
        /// </summary>
        public bool IsOTArchived(long orderTransactionDbId)
        {
            OrderTransaction orderTransaction = GetShallowOrderTransactionIfNotFromCache(Guid.Empty, orderTransactionDbId);
            return orderTransaction != null && orderTransaction.IsArchived;
        }

        /// <summary>
        /// The database ids of the project's transactions (by its database id), by their ids.
        /// </summary>
        public Dictionary<Guid, long> GetTransactionIdsByProjects_Id(long projectDbId)
        {
            return GetShallowOrderTransactionIfNotFromCache(projectDbId, false)
                .Where(ot => ot.DatabaseId.HasValue)
                .GroupBy(ot => ot.Id)
                .ToDictionary(g => g.Key, g => g.First().DatabaseId.Value);
        }
    }
}
