using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Provides the IHingePlateProperties
    /// </summary>
    [SupportsDesignStandards(DesignStandard.ASD, DesignStandard.LRFD)]
    public class HingePlatePropertiesProvider
        : GenericPropertiesProvider<IHingePlateProperties, HingePlateProperties, IHingePlate>, IHingePlatePropertiesProvider
    {
    }
}
