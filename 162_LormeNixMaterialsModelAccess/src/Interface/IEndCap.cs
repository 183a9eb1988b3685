namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// An end cap.
    /// </summary>
    public interface IEndCap : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasSeries, IHasHeight
    {
    }
}
