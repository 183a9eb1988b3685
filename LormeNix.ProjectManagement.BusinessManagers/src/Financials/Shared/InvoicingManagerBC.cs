using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The manager controller of the invoicing records of order transactions, structures and
    /// invoice groups.
    /// </summary>
    public partial class InvoicingManagerBC : ChildEntityManagerBC<Invoicing, InvoicingManagerBC>
    {
        protected override bool Realize(Invoicing entity)
        {
            return true;
        }
    }
}
