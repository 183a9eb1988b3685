namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A rectangular engineered wood product.
    /// </summary>
    public interface IRectangularEWP : IWoodMaterial
    {
    }
}
