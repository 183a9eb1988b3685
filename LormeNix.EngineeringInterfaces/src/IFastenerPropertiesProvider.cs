using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of fasteners.
    /// </summary>
    public interface IFastenerPropertiesProvider : IEngineeringPropertiesProvider<IFastenerProperties, IFastener>
    {
    }
}
