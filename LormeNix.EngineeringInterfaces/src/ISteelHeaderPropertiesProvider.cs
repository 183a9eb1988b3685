using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of steel headers.
    /// </summary>
    public interface ISteelHeaderPropertiesProvider : IEngineeringPropertiesProvider<ISteelHeaderProperties, ISteelHeader>
    {
    }
}
