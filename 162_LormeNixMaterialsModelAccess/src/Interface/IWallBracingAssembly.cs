namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A wall bracing assembly: a strip bracing with its fixings.
    /// </summary>
    public interface IWallBracingAssembly : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        System.Guid WallBracingID { get; }
    }
}
