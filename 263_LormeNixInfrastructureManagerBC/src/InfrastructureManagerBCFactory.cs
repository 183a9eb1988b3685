/*
 * A factory derived from ManagerBCFactoryBase that adds nothing beyond a public parameterless
 * constructor.
 */
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Infrastructure.ManagerBC
{
    public class InfrastructureManagerBCFactory : ManagerBCFactoryBase
    {
        public InfrastructureManagerBCFactory()
        {
        }
    }
}
