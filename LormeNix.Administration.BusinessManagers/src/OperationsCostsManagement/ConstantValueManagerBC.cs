using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of constant values.
    /// </summary>
    public class ConstantValueManagerBC : RootEntityManagerBC<ConstantValue, ConstantValueManagerBC>
    {
        protected override bool Realize(ConstantValue entity)
        {
            return true;
        }
    }
}
