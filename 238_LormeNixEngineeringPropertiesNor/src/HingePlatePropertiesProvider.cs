using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides the IHingePlateProperties
    /// </summary>
    [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.Canada)]
    public class HingePlatePropertiesProvider
        : GenericPropertiesProvider<IHingePlateProperties, HingePlateProperties, IHingePlate>, IHingePlatePropertiesProvider
    {
    }
}
