/*
 * Declares a business-component factory that adds no members and leaves all construction to
 * BaseBCFactory.
 */
using LormeNix.Infrastructure.BC;

namespace LormeNix.Common.BusinessLogic
{
    public class CommonBCFactory : BaseBCFactory
    {
        public CommonBCFactory() : base()
        { }
    }
}
