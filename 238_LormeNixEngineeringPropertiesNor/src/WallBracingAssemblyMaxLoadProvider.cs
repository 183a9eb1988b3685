using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides North American Wall Bracing Assembly properties
    /// </summary>
    [SupportsDesignStandards(DesignStandard.ASD, DesignStandard.LSD)]
    public class WallBracingAssemblyMaxLoadProvider : GenericPropertiesProvider<IWallBracingAssemblyMaxLoad, WallBracingAssemblyMaxLoad, IWallBracingAssembly>, IWallBracingAssemblyMaxLoadProvider
    {
    }
}
