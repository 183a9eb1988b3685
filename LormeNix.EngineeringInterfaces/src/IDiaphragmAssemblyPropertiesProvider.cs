using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of diaphragm assemblies.
    /// </summary>
    public interface IDiaphragmAssemblyPropertiesProvider : IEngineeringPropertiesProvider<IDiaphragmAssemblyProperties, IDiaphragmAssembly>
    {
    }
}
