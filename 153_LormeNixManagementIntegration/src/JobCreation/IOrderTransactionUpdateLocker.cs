namespace LormeNix.Management.Integration.JobCreation
{
    using System.Collections.Generic;
    using LormeNix.Foundation.Validation;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

    /// <summary>
    /// Defines a Thread Helper for updating an order transaction with locking.
    /// </summary>
    public interface IOrderTransactionUpdateLocker
    {
        #region Public Methods

        /// <summary>
        /// Safely updates the specified order transaction.
        /// </summary>
        /// <param name="orderTransaction">The order transaction to update.</param>
        /// <param name="needsAutoSetDeliveryArea">Whether or not ot to auto-set the delivery area.</param>
        /// <param name="updateSchedulingUnitsForNewStructureOnly">Whether or not to update the existing scheduling units of the structures with new structure requested delivery/pickup dates.</param>
        /// <returns>A list of broken rules, if any were found</returns>
        List<BrokenRule> LockThreadForOrderTransactionUpdate(OrderTransaction orderTransaction, bool needsAutoSetDeliveryArea, bool updateSchedulingUnitsForNewStructureOnly);

        #endregion Public Methods
    }
}
