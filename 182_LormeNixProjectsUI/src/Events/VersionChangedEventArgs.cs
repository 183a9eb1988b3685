/*
 * Shell-scoped payload for a version change, holding the affected order transaction and a
 * ChangedStatus value, both read-only once set.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Events
{
    public sealed class VersionChangedEventArgs : ShellAwareEventArgs
    {

        private readonly OrderTransaction _orderTransaction;
        private readonly ChangedStatus _changeStatus;

        /// <summary>
        /// Parameter order is transaction, shellId, status; shellId is passed to
        /// ShellAwareEventArgs and not stored here.
        /// </summary>
        public VersionChangedEventArgs(OrderTransaction orderTransaction, Guid shellId, ChangedStatus changeStatus)
            : base(shellId)
        {
            _orderTransaction = orderTransaction;
            _changeStatus = changeStatus;
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public ChangedStatus ChangeStatus
        {
            get { return _changeStatus; }
        }
    }
}
