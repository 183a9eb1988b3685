using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of connector plates.
    /// </summary>
    public interface IPlatePropertiesProvider : IEngineeringPropertiesProvider<IPlateProperties, IPlate>
    {
    }
}
