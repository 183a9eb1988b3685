namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// An I-shaped engineered wood product.
    /// </summary>
    public interface IIShapeEWP : IWoodMaterial, IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasNominals, IHasDesignDimensions, IHasFlangeDepth, IHasWebThickness, IHasSeries
    {
    }
}
