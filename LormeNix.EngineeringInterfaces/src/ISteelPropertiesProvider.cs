using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the section values of steel members.
    /// </summary>
    public interface ISteelPropertiesProvider : IEngineeringPropertiesProvider<ISteelProperties, ISteel>
    {
    }
}
