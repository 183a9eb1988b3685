using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the maximum loads of wall bracing assemblies.
    /// </summary>
    public interface IWallBracingAssemblyMaxLoadProvider : IEngineeringPropertiesProvider<IWallBracingAssemblyMaxLoad, IWallBracingAssembly>
    {
    }
}
