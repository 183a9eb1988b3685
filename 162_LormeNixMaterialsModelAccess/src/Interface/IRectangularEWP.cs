namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A rectangular engineered wood product.
    /// </summary>
    public interface IRectangularEWP : IWoodMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IRectangular, IHasDesignDimensions, IHasSpecies, IHasSeries
    {
    }
}
