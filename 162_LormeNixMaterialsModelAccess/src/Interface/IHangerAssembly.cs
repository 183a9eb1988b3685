namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A hanger assembly: a hanger with its connector pieces.
    /// </summary>
    public interface IHangerAssembly : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
    }
}
