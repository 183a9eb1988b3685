using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of a company profile's details in a configuration block.
    /// </summary>
    public partial class CompanyProfileBlockDetailsManagerBC : RootEntityManagerBC<CompanyProfileBlockDetails, CompanyProfileBlockDetailsManagerBC>
    {
        protected override bool Realize(CompanyProfileBlockDetails entity)
        {
            return true;
        }
    }
}
