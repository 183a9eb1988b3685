/*
 * Declares a factory for non-entity business components that adds nothing beyond
 * NonEntityBCFactoryBase.
 */
using LormeNix.Infrastructure.BC;

namespace LormeNix.Common.BusinessLogic
{
    public class CommonNonEntityBCFactory : NonEntityBCFactoryBase
    {
        public CommonNonEntityBCFactory() : base()
        { }
    }
}
