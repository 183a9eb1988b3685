using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of an order transaction's delivery cost calculations.
    /// </summary>
    public partial class DeliveryCostCalculationManagerBC : ChildEntityManagerBC<DeliveryCostCalculation, DeliveryCostCalculationManagerBC>
    {
        protected override bool Realize(DeliveryCostCalculation entity)
        {
            return true;
        }
    }
}
