using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessLogic.Methods;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.Methods
{
    /// <summary>
    /// The manager controller of methods.
    /// </summary>
    public class MethodManagerBC : RootEntityManagerBC<Method, MethodManagerBC>
    {
        protected override bool Realize(Method entity)
        {
            return true;
        }

        public IEnumerable<CalculationUsageInformation> GetMethodUsageInformation(Method method)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<CalculationUsageInformation>, Method>(MethodBC.CustomFunction.GetMethodUsageInformation, method);
        }
    }
}
