using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    public partial class ProjectManagerBC
    {
        /// <summary>
        /// The project that holds the order transaction.
        /// </summary>
        public Project GetProjectByOrderTransaction(OrderTransaction orderTransaction)
        {
            return Get(orderTransaction.ProjectId);
        }
    }
}
