namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// User-defined lumber.
    /// </summary>
    public interface IUserDefinedLumber : ILumber, IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct
    {
    }
}
