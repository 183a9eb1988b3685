using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the capacities of hinge plates.
    /// </summary>
    public interface IHingePlatePropertiesProvider : IEngineeringPropertiesProvider<IHingePlateProperties, IHingePlate>
    {
    }
}
