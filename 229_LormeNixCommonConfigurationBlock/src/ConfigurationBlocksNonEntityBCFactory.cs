using LormeNix.Infrastructure.BC;

namespace LormeNix.Common.ConfigurationBlockComponent
{
    /// <summary>
    /// 	Configuration block factory
    /// </summary>
    public class ConfigurationBlocksNonEntityBCFactory : NonEntityBCFactoryBase
    {
    }
}
