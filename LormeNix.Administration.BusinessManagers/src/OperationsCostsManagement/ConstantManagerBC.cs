using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of constants.
    /// </summary>
    public class ConstantManagerBC : RootEntityManagerBC<Constant, ConstantManagerBC>
    {
        protected override bool Realize(Constant entity)
        {
            return true;
        }
    }
}
