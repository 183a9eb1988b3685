using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the TransactionMultiQuote entities.
    /// </summary>
    public partial class TransactionMultiQuoteManagerBC : RootEntityManagerBC<TransactionMultiQuote, TransactionMultiQuoteManagerBC>, ITransactionMultiQuoteManagerBC
    {
        protected override bool Realize(TransactionMultiQuote entity)
        {
            return true;
        }
    }
}
