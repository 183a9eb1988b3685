namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A bottom plate packer.
    /// </summary>
    public interface IBottomPlatePacker : IProprietaryMaterial
    {
    }
}
