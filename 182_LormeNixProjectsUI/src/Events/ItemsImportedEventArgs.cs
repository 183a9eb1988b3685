/*
 * Immutable payload holding the order transaction and parent id of imported items, scoped to a
 * shell.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ItemsImportedEventArgs : ShellAwareEventArgs
    {
        private readonly OrderTransaction _orderTransaction;
        private readonly Guid _parentId;

        /// <summary>
        /// Parameter order is transaction, shellId, parentId; shellId goes to ShellAwareEventArgs,
        /// so swapping the two Guid arguments still compiles and sends the wrong ids.
        /// </summary>
        public ItemsImportedEventArgs(OrderTransaction orderTransaction, Guid shellId, Guid parentId)
            : base(shellId)
        {
            _orderTransaction = orderTransaction;
            _parentId = parentId;
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public Guid ParentId
        {
            get { return _parentId; }
        }
    }
}
