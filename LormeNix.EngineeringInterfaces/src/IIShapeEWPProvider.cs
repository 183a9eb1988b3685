using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of I-shaped engineered wood products.
    /// </summary>
    public interface IIShapeEWPProvider : IEngineeringPropertiesProvider<IIShapeEWPProperties, IIShapeEWP>
    {
    }
}
