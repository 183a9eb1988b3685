namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A user-defined fastener.
    /// </summary>
    public interface IUserDefinedFastener : IFastener, IUserDefinedMaterial, IMaterial, ISimpleProduct, IMaterialProduct
    {
    }
}
