namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined fastener.
    /// </summary>
    public interface IUserdefinedFastener : IUserdefinedMaterial, IProprietaryMaterial
    {
    }
}
