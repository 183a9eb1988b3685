using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of eliminators.
    /// </summary>
    public interface IEliminatorPropertiesProvider : IEngineeringPropertiesProvider<IEliminatorProperties, IEliminator>
    {
    }
}
