namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined rectangular material.
    /// </summary>
    public interface IUserDefinedRectangular : IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IRectangular
    {
    }
}
