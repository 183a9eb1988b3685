namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A steel header.
    /// </summary>
    public interface ISteelHeader : IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWidth, IHasDepth, IHasLength, IHasWeight, IHasGrade, IHasSeries
    {
    }
}
