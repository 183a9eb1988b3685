/*
 * Declares no members of its own, so every behaviour of this factory is inherited from
 * BaseBCFactory.
 */
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;


namespace LormeNix.Infrastructure.SecurityFramework.BC
{
    public class SecurityBCFactory : BaseBCFactory
    {

    }
}
