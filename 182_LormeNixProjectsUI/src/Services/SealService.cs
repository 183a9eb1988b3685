using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
    // The seal service is a remote service that no part of the suite describes (where seals are
    // sent, what comes back). This is the plainest form its callers (the item tools ribbon group,
    // the job creator's copy settings) imply: seals go out only once the user's seal files are
    // set, so until then the service is not enabled, nothing can be sent, and a send, refresh or
    // download does nothing. A send that can go holds its request (the transactions, the items,
    // the files added to the seals) until the service takes it.
    public partial class SealService
    {
        private static readonly List<string> _sealFiles = new List<string>();

        private readonly List<SealRequest> _pendingRequests = new List<SealRequest>();

        /// <summary>
        /// Whether seals can be sent at all: the user's seal files are set.
        /// </summary>
        public static bool IsEnabled => _sealFiles.Count > 0;

        /// <summary>
        /// Whether the selected items of the transactions can be sent for seals: the service is
        /// enabled and the selection holds at least one item of one of the transactions.
        /// </summary>
        public static bool CanSend(IEnumerable<OrderTransaction> orderTransactions, ApplicationSelectionListItemType? projectCategoryType, IList<Item> items)
        {
            if (!IsEnabled || orderTransactions == null || items == null)
            {
                return false;
            }

            var transactionIds = new HashSet<Guid>(orderTransactions.Where(orderTransaction => orderTransaction != null).Select(orderTransaction => orderTransaction.Id));
            return items.Any(item => item != null && transactionIds.Contains(item.OrderTransactionId));
        }

        /// <summary>
        /// The whole selection, when it is sent structure by structure.
        /// </summary>
        public List<Item> AllItems { get; set; } = new List<Item>();

        /// <summary>
        /// Sends the items of the transactions for seals, with the files added to them; nothing is
        /// sent while the service is not enabled.
        /// </summary>
        public void Send(List<OrderTransaction> orderTransactions, ApplicationSelectionListItemType? projectCategoryType, List<Item> items, string[] addedFiles,
            bool isQuickSend, BaseEntity selectedEntity)
        {
            if (!CanSend(orderTransactions, projectCategoryType, items))
            {
                return;
            }

            _pendingRequests.Add(new SealRequest(orderTransactions.Where(orderTransaction => orderTransaction != null).ToList(), items.ToList(),
                (addedFiles ?? new string[0]).Where(file => !string.IsNullOrEmpty(file)).ToList(), isQuickSend));
        }

        /// <summary>
        /// Refreshes the seal states of the transactions; with the service not enabled there are none.
        /// </summary>
        public void Refresh(IEnumerable<OrderTransaction> orderTransactions)
        {
            if (!IsEnabled || orderTransactions == null)
            {
                return;
            }

            // No seal state changes until the service has taken the requests.
        }

        /// <summary>
        /// Downloads the sealed documents of the transactions; with the service not enabled there
        /// are none.
        /// </summary>
        public void Download(IEnumerable<OrderTransaction> orderTransactions)
        {
            if (!IsEnabled || orderTransactions == null)
            {
                return;
            }

            // No seal comes back until the service has taken the requests.
        }

        private sealed class SealRequest
        {
            public SealRequest(List<OrderTransaction> orderTransactions, List<Item> items, List<string> addedFiles, bool isQuickSend)
            {
                OrderTransactions = orderTransactions;
                Items = items;
                AddedFiles = addedFiles;
                IsQuickSend = isQuickSend;
            }

            public List<OrderTransaction> OrderTransactions { get; }

            public List<Item> Items { get; }

            public List<string> AddedFiles { get; }

            public bool IsQuickSend { get; }
        }
    }
}
