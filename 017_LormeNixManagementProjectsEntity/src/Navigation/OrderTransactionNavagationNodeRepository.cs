/*
 * Lists the order transactions that no other transaction supersedes, and reads a transaction's
 * attachment path. The active listing loads every order-transaction node with its linked
 * transactions and structures, without filtering. SetIsHistory then flags each node whose id
 * appears as a link target, and only the unflagged nodes are returned.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation
{
    public sealed class OrderTransactionNavagationNodeRepository : BaseRepository<NavigationDataContext>, IOrderTransactionNavagationNodeRepository
    {
        public OrderTransactionNavagationNodeRepository(NavigationDataContext context) : base(context)
        {
        }

        public IEnumerable<IOrderTransactionNavigationNode> GetAllActiveOrderTransactions()
        {
            List<OrderTransactionModel> orderTransactions = DataContext.OrderTransactionNavigationNodes
                                                                       .Include(x => x.LinkedOrderTransactions)
                                                                       .Include(x => x.Structures)
                                                                       .ToList();
            SetIsHistory(orderTransactions);

            return orderTransactions.Where(x => !x.IsHistory).ToList();
        }
        public string GetAttachmentsPath(long databaseId)
        {
            // Returns null when no transaction has that id or it has no attachment path.
            OrderTransactionModel result = DataContext.OrderTransactionNavigationNodes.FirstOrDefault(x => x.DatabaseId == databaseId);
            return result?.AttachmentPath?.FullPath;
        }

        /// <summary>
        /// Marks a transaction as history when any transaction in the sequence links to its id.
        /// </summary>
        internal static void SetIsHistory(IEnumerable<OrderTransactionModel> orderTransactions)
        {
            // Collects every id that any transaction in the sequence names as a link target. For
            // example, if A links to 7 and B has DatabaseId 7, B becomes history and A stays
            // active. Link ids with no matching transaction in the sequence change nothing.
            HashSet<long> hashSet = new HashSet<long>();
            foreach (OrderTransactionModel orderTransaction in orderTransactions)
            {
                foreach (LinkedTransactionsModel linkedOrderTransaction in orderTransaction.LinkedOrderTransactions)
                {
                    if (!hashSet.Contains(linkedOrderTransaction.TransactionsDatabaseId))
                    {
                        hashSet.Add(linkedOrderTransaction.TransactionsDatabaseId);
                    }
                }
            }

            // This pass enumerates the sequence a second time; for the list built above, that
            // stays in memory and sends no new query.
            foreach (OrderTransactionModel orderTransaction in orderTransactions)
            {
                orderTransaction.IsHistory = hashSet.Contains(orderTransaction.DatabaseId);
            }
        }
    }
}
