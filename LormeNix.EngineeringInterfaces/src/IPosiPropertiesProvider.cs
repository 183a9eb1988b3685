using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of metal webs.
    /// </summary>
    public interface IPosiPropertiesProvider : IEngineeringPropertiesProvider<IPosiProperties, IMetalWeb>
    {
    }
}
