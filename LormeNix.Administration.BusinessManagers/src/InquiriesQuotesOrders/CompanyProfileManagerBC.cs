using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of company profiles.
    /// </summary>
    public class CompanyProfileManagerBC : RootEntityManagerBC<CompanyProfile, CompanyProfileManagerBC>
    {
        protected override bool Realize(CompanyProfile entity)
        {
            return true;
        }
    }
}
