using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC
{
    /// <summary>
    /// Adds no members of its own; every behaviour comes from ManagerBCFactoryBase.
    /// </summary>
    public class BusConfigurationManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
