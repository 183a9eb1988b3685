using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of the tax rate groups' assignments.
    /// </summary>
    public class TaxRateGroupAssignmentManagerBC : ChildEntityManagerBC<TaxRateGroupAssignment, TaxRateGroupAssignmentManagerBC>
    {
        protected override bool Realize(TaxRateGroupAssignment entity)
        {
            return true;
        }
    }
}
