using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of the MultiQuote entities.
    /// </summary>
    public partial class MultiQuoteManagerBC : RootEntityManagerBC<MultiQuote, MultiQuoteManagerBC>, IMultiQuoteManagerBC
    {
        protected override bool Realize(MultiQuote entity)
        {
            return true;
        }
    }
}
