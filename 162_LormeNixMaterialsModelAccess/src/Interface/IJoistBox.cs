namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A joist box.
    /// </summary>
    public interface IJoistBox : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasSeries, IHasHeight
    {
    }
}
