using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Provides the design values of rectangular engineered wood products.
    /// </summary>
    public interface IRectangularShapeEWPProvider : IEngineeringPropertiesProvider<IRectangularShapeEWPProperties, IRectangularEWP>
    {
    }
}
