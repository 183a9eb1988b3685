namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined rectangular engineered wood product.
    /// </summary>
    public interface IUserDefinedRectangularEWP : IRectangularEWP, IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IHasManufactureDimensions
    {
    }
}
