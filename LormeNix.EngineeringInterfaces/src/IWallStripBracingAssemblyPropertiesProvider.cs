using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the limits of wall strip bracing assemblies.
    /// </summary>
    public interface IWallStripBracingAssemblyPropertiesProvider : IEngineeringPropertiesProvider<IWallStripBracingAssemblyProperties, IWallBracingAssembly>
    {
    }
}
