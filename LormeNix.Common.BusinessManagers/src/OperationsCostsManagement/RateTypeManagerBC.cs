using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of rate types.
    /// </summary>
    public class RateTypeManagerBC : RootEntityManagerBC<RateType, RateTypeManagerBC>
    {
        protected override bool Realize(RateType entity)
        {
            return true;
        }
    }
}
