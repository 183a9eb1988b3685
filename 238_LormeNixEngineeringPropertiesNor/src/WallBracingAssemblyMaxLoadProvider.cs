using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides North American Wall Bracing Assembly properties
    /// </summary>
    [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
    public class WallBracingAssemblyMaxLoadProvider : GenericPropertiesProvider<IWallBracingAssemblyMaxLoad, WallBracingAssemblyMaxLoad, IWallBracingAssembly>, IWallBracingAssemblyMaxLoadProvider
    {
    }
}
