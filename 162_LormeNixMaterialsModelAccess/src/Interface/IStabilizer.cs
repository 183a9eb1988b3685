namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A stabilizer.
    /// </summary>
    public interface IStabilizer : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasDepth, IHasThickness, IHasWeight
    {
    }
}
