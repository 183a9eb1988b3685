using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of tract quotes.
    /// </summary>
    public partial class TractQuoteManagerBC : RootEntityManagerBC<TractQuote, TractQuoteManagerBC>, ITractQuoteManagerBC
    {
        protected override bool Realize(TractQuote entity)
        {
            return true;
        }
    }
}
