using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of tax rate groups.
    /// </summary>
    public class TaxRateGroupManagerBC : RootEntityManagerBC<TaxRateGroup, TaxRateGroupManagerBC>
    {
        protected override bool Realize(TaxRateGroup entity)
        {
            return true;
        }
    }
}
