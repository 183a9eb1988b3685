using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.ConfigurationBlockComponent
{
    /// <summary>
    /// Maps the manager controllers of the configuration blocks' assembly (the organizations'), as
    /// the other manager factories do.
    /// </summary>
    public class ConfigurationBlocksManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
