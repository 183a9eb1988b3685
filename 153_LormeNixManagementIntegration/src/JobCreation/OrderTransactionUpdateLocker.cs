/*
 * Runs order transaction updates one at a time by wrapping the manager's Update call in a lock.
 */
using System.Collections.Generic;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// OrderTransactionUpdateLocker: This class is used for blocking thread while updating OT.
    /// </summary>
    public class OrderTransactionUpdateLocker : IOrderTransactionUpdateLocker
    {
        private readonly OrderTransactionManagerBC _orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC
                                <OrderTransactionManagerBC, OrderTransaction>();
        /// <summary>
        /// Static, so updates are serialized across every instance of this class in the process,
        /// while each instance keeps its own manager.
        /// </summary>
        private static readonly object _syncUpdateOrderTransaction = new object();

        public OrderTransactionUpdateLocker()
        {
        }

        /// <summary>
        /// Blocks until no other update holds the lock, then returns the broken rules that Update
        /// reports for the transaction.
        /// </summary>
        public List<BrokenRule> LockThreadForOrderTransactionUpdate(OrderTransaction orderTransaction, bool needsAutoSetDeliveryArea, bool updateSchedulingUnitsForNewStructureOnly)
        {
            lock (_syncUpdateOrderTransaction)
            {
                return _orderTransactionManagerBC.Update(orderTransaction, needsAutoSetDeliveryArea, updateSchedulingUnitsForNewStructureOnly);
            }
        }
    }
}
