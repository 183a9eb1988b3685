/*
 * Empty subclass of NonEntityBCFactoryBase; all of its behavior comes from that base.
 */
using LormeNix.Infrastructure.BC;

namespace LormeNix.Administration.BusinessLogic
{
    public class AdministrationNonEntityBCFactory : NonEntityBCFactoryBase
    {
    }
}
