namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A wall bracing strap.
    /// </summary>
    public interface IWallBracing : IProprietaryMaterial
    {
    }
}
