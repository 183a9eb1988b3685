using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of lumber members.
    /// </summary>
    public interface ILumberPropertiesProvider : IEngineeringPropertiesProvider<ILumberProperties, IMemberMaterial>
    {
    }
}
