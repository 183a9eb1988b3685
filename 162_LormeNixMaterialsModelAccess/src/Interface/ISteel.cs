namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A steel member material.
    /// </summary>
    public interface ISteel : IMemberMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWidth, IHasDepth, IHasGrade, IHasSeries, IHasFlangeDepth, IHasWebThickness, IHasMassPerLength
    {
    }
}
