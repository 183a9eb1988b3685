using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of rate groups.
    /// </summary>
    public class RateGroupManagerBC : RootEntityManagerBC<RateGroup, RateGroupManagerBC>
    {
        protected override bool Realize(RateGroup entity)
        {
            return true;
        }
    }
}
