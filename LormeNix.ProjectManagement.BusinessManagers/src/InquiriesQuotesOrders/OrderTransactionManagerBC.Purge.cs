using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Purges the stored transaction's data (part 117's DAC, its purge procedure); true when the
        /// database reports it purged, and the transaction then counts as purged.
        /// </summary>
        public bool PurgeOrderTransactionData(OrderTransaction orderTransaction)
        {
            if (orderTransaction?.DatabaseId == null)
            {
                return false;
            }

            bool purged = OrderTransactionDAC.UpdateForPurge(orderTransaction.DatabaseId.Value);
            if (purged)
            {
                orderTransaction.IsPurged = true;
            }

            return purged;
        }
    }
}
