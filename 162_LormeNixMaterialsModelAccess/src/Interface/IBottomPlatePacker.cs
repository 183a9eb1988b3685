namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A bottom plate packer.
    /// </summary>
    public interface IBottomPlatePacker : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasThickness
    {
    }
}
