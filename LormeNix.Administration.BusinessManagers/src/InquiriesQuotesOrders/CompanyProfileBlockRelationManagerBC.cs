using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of company profiles' relations to configuration blocks.
    /// </summary>
    public class CompanyProfileBlockRelationManagerBC : RootEntityManagerBC<CompanyProfileBlockRelation, CompanyProfileBlockRelationManagerBC>
    {
        protected override bool Realize(CompanyProfileBlockRelation entity)
        {
            return true;
        }
    }
}
